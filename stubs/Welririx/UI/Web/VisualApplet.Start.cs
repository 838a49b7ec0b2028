// Stand-in for the Welririx host framework (see README.md): what the CDR starts call on their
// applet: children found by part of their name, controls enabled, strings, windows, events by name.
using System;
using System.Collections.Generic;
using System.Linq;
using Welririx.Core;
using Welririx.UI.Web.Events;

namespace Welririx.Core
{
	/// <summary>The values the host takes for "no value".</summary>
	public static partial class NullDefault
	{
		public const int IntDefault = 0;
	}
}

namespace Welririx.UI.Web.Events
{
	public partial class EventDelegate
	{
		public static implicit operator EventDelegate(EventProc proc) { return new EventDelegate(proc); }
	}
}

namespace Welririx.UI.Web
{
	/// <summary>The commands queued for the view, in order.</summary>
	public partial class CommandList : List<Command>
	{
		public List<Command> Items { get { return this; } }
	}

	public abstract partial class VisualApplet
	{
		/// <summary>Opens a child applet by type name; the method is called when it closes.</summary>
		public Result CallChildApplet(string typeName, EventProc onClose, params object[] args)
		{
			return CallChildApplet(typeName, new EventDelegate(onClose), args);
		}

		/// <summary>The embedded child whose type name or id contains the text.</summary>
		public VisualDelegate FindChildContaining(string part)
		{
			return ChildDelegates.FirstOrDefault(d => (d.Moniker ?? "").Contains(part) || (d.AppletID ?? "").Contains(part));
		}

		public object GetControlValContaining(string part) { return GetControlValueContaining(part); }

		public Result EnableControl(string id, bool enabled) { return SetControlAttribute(id, "enabled", enabled); }

		/// <summary>The local string of the id; the default text when there is none.</summary>
		public string LoadLocalString(string id, string defaultText)
		{
			string text = defaultText;
			return LoadLocalString(ref text, id).IsNoDataFound ? defaultText : text;
		}

		/// <summary>The local string of the id for the type's strings (one table in the stand-in).</summary>
		public string LoadLocalString(string id, Type owner) { return LoadLocalString(id); }

		/// <summary>Shows the view; a new one gets its InitialLoad.</summary>
		public Result SetViewPage(string path, bool newWindow) { return SetViewPage(path); }

		/// <summary>Closes the applet's modal window (its view under it comes back), else the applet.</summary>
		public Result CloseWindow() { return CloseModalView(); }

		public static Result CallEventProc(AppletContext context, string eventName) { return AppletHost.Invoke(context.Applet, eventName); }
	}
}

namespace Welririx.UI.Web.Controls
{
	/// <summary>Shows (true) or hides a tab page of a tab pane, by its id or title.</summary>
	public partial class CmdShowTab : Command
	{
		public CmdShowTab(string tabPaneId, string tabPage, bool show) : base(tabPage, "Visible", show) { }
	}

	/// <summary>Enables or disables an action button of the page.</summary>
	public partial class CmdSetActionButtonAttribute : Command
	{
		public CmdSetActionButtonAttribute(string buttonId, bool isAction, string attribute, string value) : base(buttonId, attribute, value) { }
	}

	/// <summary>A validation message on a control; FieldLevel shows it by the field only.</summary>
	public partial class CmdSetValidationMsg : Command
	{
		public string ControlId { get { return ControlID; } }
		public bool FieldLevel;
		public CmdSetValidationMsg(string controlId, string message) : base(controlId, "validation", message) { }
	}

	/// <summary>Names the map drawer's settings for a control; the map is not rebuilt.</summary>
	public partial class CmdSetMapDrawerID : Command
	{
		public CmdSetMapDrawerID(string controlId, string drawerId, object user) : base(controlId, "mapdrawer", drawerId) { }
	}

	/// <summary>Swaps agency pages into a container; no agency pages are registered in the stand-in.</summary>
	public partial class CmdSwapAgencyView : Command
	{
		public CmdSwapAgencyView(string controlId) : base(controlId, "agencyview", null) { }
	}
}
