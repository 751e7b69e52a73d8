/*
 * Lists a firewall rule action: none, add or remove.
 */
using System.Windows.Forms;
using DORLATIX.Diagnostics;
using DORLATIX.Utils;
using DevExpress.XtraEditors;
using NetFwTypeLib;

namespace DORLATIX.Suite.Firewall
{
	enum eFirewallRuleExec
	{
		None,
		Add,
		Remove
	}
}
