// Stand-in for the Welririx host framework (see README.md): client commands of the change
// applicants and change site screens. The stand-in's page applies the ones that change a
// control (a disabled button); the others only stand for client script that is not rebuilt.
using System;
using Welririx.Core;

namespace Welririx.UI.Web.Controls
{
	public partial class CmdShowMessageBox : Command
	{
		public enum MessageBoxType { OKOnly, OKCancel, YesNo, Critical, Warning, Exclamation, AdvisoryFatal }
		public enum MessageBoxButton { OK, Ok = OK, Cancel, OkCancel, Yes, No }
		public CmdShowMessageBox(string text) : base(null, "message", text) { }
	}

	/// <summary>Takes the empty choice ("---") out of a drop-down list.</summary>
	public partial class CmdRemoveDropDownSelection : Command
	{
		public CmdRemoveDropDownSelection(string controlId, string text) : base(controlId, "removeitem", text) { }
	}

	/// <summary>Disables (true) or enables a button.</summary>
	public partial class CmdSetInternalButtonDisabled : Command
	{
		public CmdSetInternalButtonDisabled(string controlId, bool disabled) : base(controlId, "disabled", disabled) { }
	}

	/// <summary>Fills a tab of the host's screen with a view of the applet.</summary>
	public partial class CmdFillTab : Command
	{
		public string Path;
		public CmdFillTab(string sourceId, string tabId, string path, bool reload, string title) : base(tabId, "filltab", path) { Path = path; }
		public Result PreloadChildControls() { return Result.Success; }
	}
}
