// Stand-in for the Welririx host framework (see README.md): what the group add calls on its
// applet and view: a swap that hands back its command, a question with an array of answers,
// the items of a drop-down list, and local strings looked up for an applet.
using System.Collections.Generic;
using System.Web.UI;
using Welririx.Core;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web
{
	/// <summary>The swap of a container's view.</summary>
	public partial class CmdSwapView : Command
	{
		public CmdSwapView(string containerId, string path) : base(containerId, "swap", path) { }
	}

	public abstract partial class VisualApplet
	{
		public Result SwapView(string containerId, string path, out CmdSwapView command)
		{
			command = new CmdSwapView(containerId, path);
			return SwapView(containerId, path);
		}

		public Result OpenMessageBox(string text, CmdShowMessageBox.MessageBoxType type, EventDelegate onAnswer, CmdShowMessageBox.MessageBoxButton[] buttons)
		{
			Question = onAnswer;
			QuestionButtons = buttons;
			return OpenMessageBox(text);
		}
	}

	public static partial class LocalStrings
	{
		/// <summary>The local string of that id (for the applet); the id itself when there is none.</summary>
		public static Result LoadLocalString(this Dictionary<string, string> strings, ref string text, VisualApplet applet, string id)
		{
			return applet.LoadLocalString(ref text, id);
		}
	}
}

namespace Welririx.UI.Web.Controls
{
	public partial class DropDownBox
	{
		public ControlCollection Items { get { return Controls; } }
	}
}
