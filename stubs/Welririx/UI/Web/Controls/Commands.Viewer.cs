// Stand-in for the Welririx host framework (see README.md): the commands the viewers queue
// for their views; the page applies the ones that hide, show, enable or disable a control.
using System;

namespace Welririx.UI.Web.Controls
{
	public partial class CmdSetInternalButtonDisabled : Command
	{
		public CmdSetInternalButtonDisabled(string barId, string buttonId, bool disabled) : base(buttonId, "disabled", disabled) { }
	}

	public partial class CmdSetActionButtonCommandsVisibility : Command
	{
		public CmdSetActionButtonCommandsVisibility(string buttonId, bool menu, string commandId, bool visible) : base(commandId, "Visible", visible) { }
	}

	public partial class CmdSetGroupTitle : Command
	{
		public CmdSetGroupTitle(string groupId, string title) : base(groupId, "Title", title) { }
	}

	public partial class CmdSetControlValue : Command
	{
		public CmdSetControlValue(string controlId, object value) : base(controlId, "Value", value) { }
	}

	public partial class CmdRenderScript : Command
	{
		public CmdRenderScript(string script) : base("", "Script", script) { }
	}

	public static partial class ControlUtils
	{
		public static string GetFindControlScript(string variable, string controlId) { return "var " + variable + " = document.getElementById('" + controlId + "');"; }
	}
}
