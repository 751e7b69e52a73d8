using NetFwTypeLib;


namespace DORLATIX.Suite.Firewall
{
    /// <summary>
    /// Carries one rule definition. For a removal only Name and ExecAction are read.
    /// </summary>
    class clsFireWallRuleParams
    {
        public clsFireWallRuleParams() { }
        /// <summary>
        /// Used for removals, where the name alone selects the rule.
        /// </summary>
        public clsFireWallRuleParams(string name, eFirewallRuleExec execAction)
        {
            Name = name;
            ExecAction = execAction;
        }

        public string Path { get; set; } // Application Name
        public string Name { get; set; } // This is the display name of the rule
        public string Description { get; set; }
        public NET_FW_RULE_DIRECTION_ Direction { get; set; } // INBOUND or OUTBOUND
        public NET_FW_IP_PROTOCOL_ IP_Protocol { get; set; } // TCP or UDP
        public NET_FW_ACTION_ FwRuleAction { get; set; } //Allow or Deny
        public eFirewallRuleExec ExecAction { get; set; } //Add or Remove

        /// <summary>
        /// A comma list or a dash range, for example "65000,65001" or "63390-63395".
        /// </summary>
        public string RemotePorts { get; set; }
        public string LocalPorts { get; set; }
    }
}
