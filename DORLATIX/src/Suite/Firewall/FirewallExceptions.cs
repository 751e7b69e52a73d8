/*
 * Manages Windows Firewall rules for the application through the HNetCfg COM objects.
 * AddFirewallExceptions first deletes every rule under the names it manages, then adds five allow
 * rules under two names. It finishes by checking the per-name counts with CheckDwrtRules. Removal
 * and counting both work by rule name only, so several rules can share one name. Each helper
 * creates its own policy object on every call, so no COM state is shared between calls.
 */
using Microsoft.Win32;
using NetFwTypeLib;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;

using DORLATIX.Diagnostics;

namespace DORLATIX.Suite.Firewall
{
    public static class FirewallExceptions
    {
        /// <summary>
        /// Each loop repeats removal until a fresh count finds no rule left with that name, so it
        /// works however many duplicates exist. The last two names are only removed here;
        /// AddFirewallExceptions does not add rules back under them.
        /// </summary>
        public static void RemoveDwrtRules()
        {
            // remove any existing rules... they will be rebuilt correctly afterwards...
            while (FirewallRuleCount("Brirolio DWRT") > 0)
            {
                AddRemoveFirewallRule(new clsFireWallRuleParams("Brirolio DWRT", eFirewallRuleExec.Remove));
            }

            while (FirewallRuleCount("Brirolio JetDrive") > 0)
            {
                AddRemoveFirewallRule(new clsFireWallRuleParams("Brirolio JetDrive", eFirewallRuleExec.Remove));
            }


            while (FirewallRuleCount("DORLATIX.Suite") > 0)
            {
                AddRemoveFirewallRule(new clsFireWallRuleParams("DORLATIX.Suite", eFirewallRuleExec.Remove));
            }
            while (FirewallRuleCount("DORLATIX.Loader") > 0)
            {
                AddRemoveFirewallRule(new clsFireWallRuleParams("DORLATIX.Loader", eFirewallRuleExec.Remove));
            }
        }

        public static bool CheckDwrtRules()
        {
            // The thresholds match what AddFirewallExceptions adds: three rules under the first
            // name and two under the second. Right after a clean rebuild, 3 >= 3 and 2 >= 2 gives
            // true; if any add is missing, the check fails.
            return FirewallRuleCount("Brirolio DWRT") >= 3 && FirewallRuleCount("Brirolio JetDrive") >= 2;
        }

        /// <summary>
        /// Counts rules across the whole policy, not just the current profile. Names are compared
        /// without regard to case, so "brirolio dwrt" also matches.
        /// </summary>
        public static int FirewallRuleCount(string ruleName)
        {
            int rv = 0;

            // A new policy object is created on every call, so the count reflects the firewall's
            // state at the moment of the call, including removals just made.
            Type objPolicy = Type.GetTypeFromProgID("HNetCfg.FwPolicy2");
            // Retrieve the firewall policy currently in effect.
            INetFwPolicy2 fwPolicy2 = (INetFwPolicy2)Activator.CreateInstance(objPolicy);

            // Retrieve the firewall profile currently in effect.
            var fwCurrentProfiles = fwPolicy2.CurrentProfileTypes;

            List<INetFwRule> rules = new List<INetFwRule>();

            string fullPath = Path.GetFullPath(new Uri(Assembly.GetEntryAssembly().CodeBase).LocalPath);

            // count the firewall rules on this system with the given name
            foreach (var rule in fwPolicy2.Rules)
            {
                if (((INetFwRule)rule).Name.ToLower() == ruleName.ToLower())
                {
                    rv++;
                }
            }

            return rv;
        }

        public static bool AddFirewallExceptions()
        {
            RemoveDwrtRules();

            // The first rule never sets Path, so its ApplicationName is left null and it is not
            // bound to the executable the later rules use.
            clsFireWallRuleParams tmpRuleDef = new clsFireWallRuleParams();

            // The executable path is built from the directory of the entry assembly, so rules two
            // to five point at the executable beside the running program.
            string fullPath = Path.GetDirectoryName(new Uri(Assembly.GetEntryAssembly().CodeBase).LocalPath);
            fullPath = Path.Combine(fullPath, "Power Core.exe");

            // Later rules each get a new parameter object, so no property leaks from one rule into
            // the next.
            tmpRuleDef.ExecAction = eFirewallRuleExec.Add;
            
            Logger.Info("Adding firewall rules...", "");
            // add rules to local firewall via COM object usage
            #region Add incoming udp for port 65000

            tmpRuleDef.Name = "Brirolio DWRT";
            tmpRuleDef.Description = "Rule to allow DynoWare RT beacons to be heard. Added by Brirolio Research.";
            //the rest of these are defaults for this rule
            tmpRuleDef.FwRuleAction = NET_FW_ACTION_.NET_FW_ACTION_ALLOW;
            tmpRuleDef.IP_Protocol = NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_UDP;
            // Remote ports take a comma list and local ports take a range, passed to the firewall
            // as text.
            tmpRuleDef.RemotePorts = "65000,65001";
            tmpRuleDef.LocalPorts = "63390-63395";

            tmpRuleDef.Direction = NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_IN;

            AddRemoveFirewallRule(tmpRuleDef);

            #endregion

            #region Add incoming udp for port 7171
            // A fresh object is needed because otherwise this rule would inherit RemotePorts
            // "65000,65001" from the previous rule, even though it sets only LocalPorts "7171".
            tmpRuleDef = new clsFireWallRuleParams();

            tmpRuleDef.ExecAction = eFirewallRuleExec.Add;
            tmpRuleDef.Path = fullPath;
            tmpRuleDef.Name = "Brirolio DWRT";
            tmpRuleDef.Description = "Rule to allow UDP connection to DynoWare RT. Added by Brirolio Research.";
            //the rest of these are defaults for this rule
            tmpRuleDef.FwRuleAction = NET_FW_ACTION_.NET_FW_ACTION_ALLOW;
            tmpRuleDef.IP_Protocol = NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_UDP;
            tmpRuleDef.LocalPorts = "7171";

            tmpRuleDef.Direction = NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_IN;

            AddRemoveFirewallRule(tmpRuleDef);


            tmpRuleDef = new clsFireWallRuleParams();

            tmpRuleDef.ExecAction = eFirewallRuleExec.Add;
            tmpRuleDef.Path = fullPath;
            tmpRuleDef.Name = "Brirolio DWRT";
            tmpRuleDef.Description = "Rule to allow TCP connection to DynoWare RT (usually not required). Added by Brirolio Research.";
            //the rest of these are defaults for this rule
            tmpRuleDef.FwRuleAction = NET_FW_ACTION_.NET_FW_ACTION_ALLOW;
            tmpRuleDef.IP_Protocol = NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_TCP;
            tmpRuleDef.RemotePorts = "63391";

            // Unlike its name suggests, this TCP rule is outbound and restricts only the remote
            // port 63391.
            tmpRuleDef.Direction = NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_OUT;
            
            AddRemoveFirewallRule(tmpRuleDef);

            #endregion

            #region Add incoming udp for port 22344

            tmpRuleDef = new clsFireWallRuleParams();

            tmpRuleDef.ExecAction = eFirewallRuleExec.Add;
            tmpRuleDef.Path = fullPath;
            tmpRuleDef.Name = "Brirolio JetDrive";
            tmpRuleDef.Description = "Rule to allow JetDrive outbound channels. Added by Brirolio Research.";
            //the rest of these are defaults for this rule
            tmpRuleDef.FwRuleAction = NET_FW_ACTION_.NET_FW_ACTION_ALLOW;
            tmpRuleDef.IP_Protocol = NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_UDP;
            tmpRuleDef.RemotePorts = "22344";

            // The two rules under the second name differ only in Direction and Description, so
            // together they allow UDP with remote port 22344 both ways.
            tmpRuleDef.Direction = NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_OUT;

            AddRemoveFirewallRule(tmpRuleDef);

            tmpRuleDef = new clsFireWallRuleParams();

            tmpRuleDef.ExecAction = eFirewallRuleExec.Add;
            tmpRuleDef.Path = fullPath;
            tmpRuleDef.Name = "Brirolio JetDrive";
            tmpRuleDef.Description = "Rule to allow JetDrive inbound channels. Added by Brirolio Research.";
            //the rest of these are defaults for this rule
            tmpRuleDef.FwRuleAction = NET_FW_ACTION_.NET_FW_ACTION_ALLOW;
            tmpRuleDef.IP_Protocol = NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_UDP;
            tmpRuleDef.RemotePorts = "22344";

            tmpRuleDef.Direction = NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_IN;

            AddRemoveFirewallRule(tmpRuleDef);

            #endregion

            Logger.Info("Finished adding firewall rules.", "");
            // The result comes from recounting the live policy, not from the add calls themselves.
            return CheckDwrtRules();
        }

        /// <summary>
        /// Creates a new rule object on every call. For Add, every parameter field is copied,
        /// including null ports or path. For Remove, only Name is used. Any other ExecAction value
        /// does nothing.
        /// </summary>
        private static void AddRemoveFirewallRule(clsFireWallRuleParams fireWallRuleParams)
        {
            Type objPolicy = Type.GetTypeFromProgID("HNetCfg.FwPolicy2");
            // Retrieve the firewall policy currently in effect.
            INetFwPolicy2 fwPolicy2 = (INetFwPolicy2)Activator.CreateInstance(objPolicy);

            Type tNetFwRule = Type.GetTypeFromProgID("HNetCfg.FWRule");

            INetFwRule FwRules = (INetFwRule)Activator.CreateInstance(tNetFwRule);

            if (fireWallRuleParams.ExecAction == eFirewallRuleExec.Add)
            {
                FwRules.Enabled = true;
                // "All" applies the rule to every interface type rather than limiting it to one
                // kind of network adapter.
                FwRules.InterfaceTypes = "All";
                FwRules.Action = fireWallRuleParams.FwRuleAction;
                FwRules.ApplicationName = fireWallRuleParams.Path;
                FwRules.Name = fireWallRuleParams.Name;
                FwRules.Description = fireWallRuleParams.Description;
                FwRules.Direction = fireWallRuleParams.Direction;
                FwRules.Protocol = (int)fireWallRuleParams.IP_Protocol;
                FwRules.RemotePorts = fireWallRuleParams.RemotePorts;
                FwRules.LocalPorts = fireWallRuleParams.LocalPorts;
                fwPolicy2.Rules.Add(FwRules);
            }
            else if (fireWallRuleParams.ExecAction == eFirewallRuleExec.Remove)
            {
                // Removal goes by name alone, which is why callers loop on FirewallRuleCount
                // instead of relying on a single call.
                fwPolicy2.Rules.Remove(fireWallRuleParams.Name);
            }
        }
    }
}
