// Stand-in for the Welririx host framework (see README.md): the applet classes. An applet is
// one screen; it keeps state, components and control values, shows views and opens children.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web
{
	/// <summary>The applet's side of a request: its id, the control that raised the event, control values and session.</summary>
	public partial class AppletContext
	{
		public string InstanceId;
		public string SourceID = "";
		public Hashtable ControlValues = new Hashtable(StringComparer.OrdinalIgnoreCase);
		public Hashtable Data = new Hashtable();
		public AppletSession Session;
		public UserContext CurrentUser;
		public VisualApplet Applet;
	}

	/// <summary>A reference to an applet: its type name (Moniker), its instance id and the method to call back.</summary>
	public partial class VisualDelegate
	{
		public string Moniker;
		public string AppletID;
		public string Bind;
		public VisualApplet Target;
	}

	/// <summary>The applet's page as the applet sees it: commands queued for its view.</summary>
	public partial interface IPageCommands
	{
		CommandList Commands { get; }
		Result AddCommand(Command cmd);
	}

	/// <summary>Queues client-side commands for the applet's current view.</summary>
	public partial class PageCommands : IPageCommands
	{
		private readonly CommandList commands = new CommandList();
		public CommandList Commands { get { return commands; } }
		public Result AddCommand(Command cmd)
		{
			// a validation message is shown with the applet's messages
			if (cmd.Attribute == "validation" && Owner != null) return Owner.SetValidationMessage(cmd.ControlID, Convert.ToString(cmd.Value));
			Commands.Add(cmd);
			return Result.Success;
		}
	}

	public abstract partial class VisualApplet
	{
		public AppletContext VContext = new AppletContext();
		public ComponentList CompList = new ComponentList();
		public EventDelegate ParentDelegate;
		public readonly List<VisualDelegate> ChildDelegates = new List<VisualDelegate>();
		public readonly IPageCommands Page = new PageCommands();
		public string DefaultTitle = "";
		public string ViewPage;
		public bool IsModal;
		/// <summary>The views shown in the UserControlContainers of this applet's view, by container id.</summary>
		public readonly Dictionary<string, string> SwappedViews = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		/// <summary>Messages to show with the view: (control id or null, text).</summary>
		public readonly List<KeyValuePair<string, string>> Messages = new List<KeyValuePair<string, string>>();
		/// <summary>Required controls of the current view, as the view declares them.</summary>
		public readonly HashSet<string> RequiredControls = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		/// <summary>The controls the applet's views declare, by id.</summary>
		public readonly Dictionary<string, ControlInfo> Declared = new Dictionary<string, ControlInfo>(StringComparer.OrdinalIgnoreCase);
		/// <summary>The live view of the current request, when there is one.</summary>
		public System.Web.UI.Control LiveView;
		internal VisualApplet Parent;
		internal string ContainerID;
		private readonly Hashtable state = new Hashtable();

		public AppletContext Context { get { return VContext; } }
		public UserContext CurrentUser { get { return VContext.CurrentUser; } }
		public string InstanceId { get { return VContext.InstanceId; } }
		public string Moniker { get { return GetType().FullName; } }

		/// <summary>The folder of the applet's views: its namespace below Welririx, as a path.</summary>
		public virtual string PagePath
		{
			get { string ns = GetType().Namespace ?? ""; return "/" + (ns.StartsWith("Welririx.") ? ns.Substring(9) : ns).Replace('.', '/'); }
		}

		// ---- lifecycle, overridden by applets ----
		protected virtual Result SetDefaultValues() { return Result.Success; }
		protected virtual Result InitialLoad() { return Result.Success; }
		protected virtual Result InitialLoad(string id) { return id != null && id == swapLoading ? Result.Success : InitialLoad(); }
		private string swapLoading;
		public virtual Result InitView() { return Result.Success; }
		public virtual Result InitView(object key) { return InitView(); }
		protected virtual void CleanUpStateSettings() { }
		protected virtual void SaveStateSettings(bool final) { }
		protected virtual Result RetrieveStateSettings() { return Result.Success; }
		public virtual Result CleanUp() { CleanUpStateSettings(); return Result.Success; }
		/// <summary>Validates the embedded child applets.</summary>
		protected Result ValidateChildApplets()
		{
			Result r = Result.Success;
			foreach (VisualDelegate d in ChildDelegates.ToArray())
			{
				Result c = CallChildApplet(d, "OnValidate");
				if (!c.IsSuccess) r += c;
			}
			return r;
		}

		/// <summary>Valid page controls answer Information ("validated"), else an error.</summary>
		public virtual Result OnValidate() { return ValidatePageControls() ? new Result(0, ResultSeverity.Information, "") : new Result(1, ResultSeverity.Error, "Invalid page controls"); }

		internal Result RunSetDefaultValues() { return SetDefaultValues(); }
		internal Result RunInitialLoad(string id) { return id == null ? InitialLoad() : InitialLoad(id); }

		// ---- state ----
		public void SaveStateValue(string name, object value) { state[name] = value; }
		public object GetStateValue(string name) { return state[name]; }
		public void ClearStateValue(string name) { state.Remove(name); }

		// ---- components ----
		public object NewComponent(string typeName) { return ServerApplication.NewComponent(typeName, null, CurrentUser); }
		public object NewComponent(string typeName, object user) { return ServerApplication.NewComponent(typeName, null, user ?? CurrentUser); }

		// ---- control values ----
		public string GetDecoratedName(string id) { return id; }

		private string FindKey(string id)
		{
			if (id == null) return null;
			if (VContext.ControlValues.ContainsKey(id)) return id;
			foreach (string k in VContext.ControlValues.Keys)
				if (k.EndsWith("_" + id, StringComparison.OrdinalIgnoreCase) || id.EndsWith("_" + k, StringComparison.OrdinalIgnoreCase)) return k;
			return null;
		}

		/// <summary>The value of a control of the view; "" for a control that has none.</summary>
		public object GetControlValue(string id)
		{
			if (id == "") return null; // names no control (a grid looked up by a name the view lacks)
			string k = FindKey(id);
			if (k != null) return VContext.ControlValues[k];
			ControlInfo c;
			return Declared.TryGetValue(id ?? "", out c) && c["Bind"] != null ? AppletHost.BoundValue(this, c["Bind"]) : "";
		}

		public object GetControlValueContaining(string part)
		{
			foreach (DictionaryEntry e in VContext.ControlValues)
				if (((string)e.Key).IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0) return e.Value;
			return null;
		}

		public Result SetControlValue(string id, object value)
		{
			VContext.ControlValues[FindKey(id) ?? id] = value;
			return Result.Success;
		}

		public Result SetControlValueContaining(string part, object value)
		{
			// the controls that have a value, else the declared ones (a bound control has none until it is posted)
			List<string> keys = VContext.ControlValues.Keys.Cast<string>().Where(k => k.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
			if (keys.Count == 0) keys = Declared.Keys.Where(k => k.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
			foreach (string k in keys) VContext.ControlValues[k] = value;
			return Result.Success;
		}

		public Result SetControlAttribute(string id, string attribute, object value)
		{
			return Page.AddCommand(new CmdSetControlAttribute(id, attribute, value));
		}

		public System.Web.UI.Control FindControl(string id)
		{
			System.Web.UI.Control c = LiveView == null ? null : Welririx.UI.Web.Controls.Page.FindDeep(LiveView, id);
			Controls.Grid g = c as Controls.Grid; // a grid found on the page holds its applet's grid state, as one found in the view does
			if (g != null && g.State == null) { g.Owner = this; g.State = GetControlValue(id) as Controls.GridState; }
			if (c is Controls.Label) ((Controls.Label)c).Owner = this; // its text is kept, as a label's found in the view is
			return c ?? DeclaredControl(id);
		}

		/// <summary>True when every required control of the view has a value; marks the empty ones.</summary>
		public bool ValidatePageControls()
		{
			bool ok = true;
			foreach (string id in RequiredControls)
			{
				object v = GetControlValue(id);
				if (v == null || v.ToString().Trim().Length == 0)
				{
					SetValidationMessage(id, "A value is required.");
					ok = false;
				}
			}
			return ok;
		}

		public Result SetValidationMessage(string id, string message)
		{
			Messages.Add(new KeyValuePair<string, string>(id, message));
			return Result.Success;
		}

		// ---- messages and strings ----
		public Result OpenMessageBox(string text) { Messages.Add(new KeyValuePair<string, string>(null, text)); return Result.Success; }
		public Result OpenMessageBox(string text, string title) { return OpenMessageBox(text); }
		public Result OpenErrorBox(System.Exception e) { return OpenMessageBox(e.Message); }
		public Result OpenErrorBox(Result r) { return OpenMessageBox(r.Description); }

		public Result LoadLocalString(ref string text, string id)
		{
			string s;
			if (ServerApplication.Strings.TryGetValue(id, out s)) { text = s; return Result.Success; }
			text = id;
			return Result.NoDataFound;
		}

		// ---- views ----
		public Result SetViewPage(string path) { ModalViews.Clear(); return ShowView(path, false); }
		public Result OpenWindow(string path, int width, int height) { return SetViewPage(path); }
		/// <summary>Shows the view as a modal window over the applet's current view, which comes back when it closes.</summary>
		public Result OpenModalWindow(string path, int width, int height) { if (ViewPage != null) ModalViews.Push(ViewPage); return ShowView(path, true); }
		internal Result ShowView(string path, bool modal)
		{
			if (ViewPage != null && ViewPage != path) ForgetRequired(ViewPage);
			ViewPage = path; IsModal = modal; AppletHost.Register(this, path); return Result.Success;
		}

		/// <summary>The required controls a view declares are required no more once another view takes its place.</summary>
		private void ForgetRequired(string path)
		{
			foreach (ControlInfo c in ViewInfo.Controls(path))
				if (string.Equals(c["Required"], "true", StringComparison.OrdinalIgnoreCase)) RequiredControls.Remove(c.ID);
		}
		/// <summary>The applet's views under its open modal windows; the view InitialLoad last ran for.</summary>
		public readonly Stack<string> ModalViews = new Stack<string>();
		internal string LoadedView;
		public Result OpenModalWindow(string path, int width, int height, string title) { return OpenModalWindow(path, width, height); }

		/// <summary>Shows a fresh view in the container; an applet that loads its containers (InitialLoad(id)) loads it at once.</summary>
		public Result SwapView(string containerId, string path)
		{
			string old;
			if (SwappedViews.TryGetValue(containerId, out old) && old != path) ForgetRequired(old);
			SwappedViews[containerId] = path;
			bool loads = GetType().GetMethod("InitialLoad", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(string) }, null).DeclaringType != typeof(VisualApplet);
			if (loads) foreach (ControlInfo c in ViewInfo.Controls(path)) { GridState g = VContext.ControlValues[c.ID] as GridState; if (g != null) g.ClearData(); }
			AppletHost.Register(this, path);
			if (!loads) return Result.Success;
			swapLoading = containerId;
			try { return RunInitialLoad(containerId); }
			finally { swapLoading = null; }
		}

		// ---- children ----
		/// <summary>Opens a child applet by type name; the delegate is called when it closes.</summary>
		public Result CallChildApplet(string typeName, EventDelegate onClose, params object[] args)
		{
			return AppletHost.CallChild(this, typeName, onClose, args);
		}

		/// <summary>Calls a method of an embedded child applet by name.</summary>
		public Result CallChildApplet(VisualDelegate child, string method, params object[] args)
		{
			return child == null || child.Target == null ? Result.NoDataFound : AppletHost.Invoke(child.Target, method, args);
		}

		/// <summary>Embeds a child applet in a UserControlContainer of this applet's view.</summary>
		public Result AddChildAppletEx(object key, string typeName, string containerId, params object[] args)
		{
			return AppletHost.Embed(this, key, typeName, containerId, args);
		}

		public VisualDelegate FindChild(string typeNameOrId)
		{
			return ChildDelegates.FirstOrDefault(d => d.Moniker == typeNameOrId || d.AppletID == typeNameOrId);
		}

		public Result RemoveChild(string typeNameOrId)
		{
			VisualDelegate d = FindChild(typeNameOrId);
			if (d == null) return Result.NoDataFound;
			ChildDelegates.Remove(d);
			d.Target.CleanUp();
			return Result.Success;
		}

		public object GetDelegateProperty(object target, string name)
		{
			object applet = target is VisualDelegate ? ((VisualDelegate)target).Target : target is EventDelegate ? ((EventDelegate)target).Target : target;
			return Core.Data.Store.GetValue(applet, name);
		}

		public Result SetDelegateProperty(object target, string name, object value)
		{
			object applet = target is VisualDelegate ? ((VisualDelegate)target).Target : target is EventDelegate ? ((EventDelegate)target).Target : target;
			return Core.Data.Store.SetValue(applet, name, value) ? Result.Success : Result.NoDataFound;
		}

		/// <summary>Calls a method of the parent applet by name.</summary>
		public Result CallParentDelegate(string method, params object[] args)
		{
			return Parent == null ? Result.NoDataFound : AppletHost.Invoke(Parent, method, args);
		}

		public Result CloseView(params object[] returned) { return AppletHost.Close(this, returned, false); }
		/// <summary>Closes a modal window; a leading flag before the returned values is not one of them.</summary>
		public Result CloseModalView(params object[] returned) { return AppletHost.Close(this, returned, true); }

		/// <summary>Calls an event method of the applet of the given context by name.</summary>
		public static Result CallEventProc(AppletContext context, string eventName, object source, params object[] args)
		{
			return AppletHost.Invoke(context.Applet, eventName, args);
		}
	}

	/// <summary>An applet with a page of its own.</summary>
	public abstract partial class ChildVisualApplet : VisualApplet
	{
		protected virtual string PageUrl { get { return ViewPage; } }
	}

	/// <summary>An applet whose view is embedded in a UserControlContainer of another view.</summary>
	public abstract partial class ContainedVisualApplet : VisualApplet
	{
		protected virtual string PageUrl { get { return ViewPage; } }

		public virtual Result InitViewEx(object key, UserControlContainer ucc)
		{
			ContainerID = ucc.ID;
			SetViewPage(PageUrl);
			return Result.Success;
		}

		public virtual Result InitViewEx(object key, string id) { return InitViewEx(key, new UserControlContainer { ID = id }); }
	}
}
