// Stand-in for the Welririx host framework (see README.md): creates applets by type name,
// keeps the applets of a session on a stack, runs their events by name and closes children.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web.Events
{
	public delegate Result EventProc(params object[] args);

	/// <summary>The parent's method that a child applet calls back when it closes.</summary>
	public partial class EventDelegate
	{
		private readonly EventProc proc;
		public EventDelegate(EventProc proc) { this.proc = proc; }
		public object Target { get { return proc == null ? null : proc.Target; } }
		public string Moniker { get { return Target == null ? "" : Target.GetType().FullName; } }
		/// <summary>The number of the target applet's instance id.</summary>
		public int AppletID { get { VisualApplet a = Target as VisualApplet; return a == null ? 0 : int.Parse(a.InstanceId.Substring(1)); } }
		public Result Invoke(params object[] args) { return proc == null ? Result.Success : proc(args) ?? Result.Success; }
	}
}

namespace Welririx.UI.Web
{
	/// <summary>The components of an applet, by id.</summary>
	public partial class ComponentList : IEnumerable<object>
	{
		private readonly Dictionary<string, object> items = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		public Result Add(object component, string id) { items[id] = component; return Result.Success; }
		public object GetByID(string id) { object o; return id != null && items.TryGetValue(id, out o) ? o : null; }
		public object GetById(string id) { return GetByID(id); }
		public Result RemoveByID(string id) { return items.Remove(id) ? Result.Success : Result.NoDataFound; }
		public Result Remove(string id) { return RemoveByID(id); }
		public Result Clear() { items.Clear(); return Result.Success; }
		public int Count { get { return items.Count; } }
		IEnumerator<object> IEnumerable<object>.GetEnumerator() { return items.Values.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return items.Values.GetEnumerator(); }
	}

	/// <summary>A user's applets: the stack of open screens and every applet by instance id.</summary>
	public partial class AppletSession : Hashtable
	{
		public readonly List<VisualApplet> Stack = new List<VisualApplet>();
		public readonly Dictionary<string, VisualApplet> Applets = new Dictionary<string, VisualApplet>();
		public readonly UserContext User = new UserContext();
		private int next;
		internal string NewId() { return "A" + (++next); }
		public VisualApplet Top { get { return Stack.Count == 0 ? null : Stack[Stack.Count - 1]; } }
	}

	public static partial class AppletHost
	{
		public static string NotInstalled(string typeName) { return typeName + " is not installed"; }

		private static VisualApplet Create(AppletSession session, string typeName)
		{
			Type t = ServerApplication.FindType(typeName);
			if (t == null || t.IsAbstract || !typeof(VisualApplet).IsAssignableFrom(t)) return null;
			VisualApplet a = (VisualApplet)Activator.CreateInstance(t);
			a.VContext.Session = session;
			a.VContext.CurrentUser = session.User;
			a.VContext.InstanceId = session.NewId();
			a.VContext.Applet = a;
			session.Applets[a.InstanceId] = a;
			return a;
		}

		/// <summary>Starts an applet at the top of the session (a start of the start page).</summary>
		public static Result Start(AppletSession session, string typeName, out VisualApplet applet, params object[] args)
		{
			applet = Create(session, typeName);
			if (applet == null) return new Result(404, ResultSeverity.Error, NotInstalled(typeName));
			session.Stack.Add(applet);
			Result r = Open(applet, args);
			if (!r.IsSuccess && session.Stack.Contains(applet) && applet.ViewPage == null) session.Stack.Remove(applet);
			return r;
		}

		private static Result Open(VisualApplet applet, object[] args)
		{
			Result r = applet.RunSetDefaultValues();
			if (r.IsSuccess) r += Invoke(applet, "InitView", args ?? new object[0]);
			if (r.IsSuccess && applet.VContext.Session.Stack.Contains(applet)) r += applet.RunInitialLoad(null);
			applet.LoadedView = applet.ViewPage;
			return r;
		}

		internal static Result CallChild(VisualApplet parent, string typeName, EventDelegate onClose, object[] args)
		{
			VisualApplet child = Create(parent.VContext.Session, typeName);
			// the screen says so, whether or not its applet hands the result on
			if (child == null) { parent.OpenMessageBox(NotInstalled(typeName)); return new Result(404, ResultSeverity.Error, NotInstalled(typeName)); }
			child.Parent = parent;
			child.ParentDelegate = onClose ?? new EventDelegate(null);
			// the child sees the control that opened it, with its value
			child.VContext.SourceID = parent.VContext.SourceID;
			object source = parent.VContext.SourceID.Length == 0 ? null : parent.VContext.ControlValues[parent.VContext.SourceID];
			if (source != null && !(source is GridState)) child.VContext.ControlValues[parent.VContext.SourceID] = source;
			// an info viewer sees the grids of the screen it was opened from (to page through their rows)
			if (child is InfoViewerApplet)
				foreach (DictionaryEntry e in parent.VContext.ControlValues) if (e.Value is GridState) child.VContext.ControlValues[e.Key] = e.Value;
			parent.VContext.Session.Stack.Add(child);
			Result r = Open(child, args);
			if (!r.IsSuccess && child.ViewPage == null) parent.VContext.Session.Stack.Remove(child);
			return r;
		}

		internal static Result Embed(VisualApplet parent, object key, string typeName, string containerId, object[] args)
		{
			VisualApplet child = Create(parent.VContext.Session, typeName);
			if (child == null) return new Result(404, ResultSeverity.Error, NotInstalled(typeName));
			child.Parent = parent;
			child.ContainerID = containerId;
			child.ParentDelegate = new EventDelegate(parent.EmbeddedChildEvent);
			parent.ChildDelegates.RemoveAll(d => d.Target.ContainerID == containerId);
			parent.ChildDelegates.Add(new VisualDelegate { Moniker = typeName, AppletID = child.InstanceId, Target = child, Bind = args != null && args.Length > 0 ? args[0] as string : null });
			Result r = child.RunSetDefaultValues();
			object[] initArgs = new object[] { key, containerId }.Concat(args ?? new object[0]).ToArray();
			if (r.IsSuccess) r += FindMethod(child, "InitViewEx", initArgs) != null ? Invoke(child, "InitViewEx", initArgs) : Invoke(child, "InitViewEx", key, containerId);
			if (r.IsSuccess) r += child.RunInitialLoad(containerId);
			return r;
		}

		/// <summary>Closes an applet: takes it off the stack, cleans it up and calls its parent's delegate with what it returns.</summary>
		internal static Result Close(VisualApplet applet, object[] returned, bool modal)
		{
			returned = returned ?? new object[0];
			if (applet.ModalViews.Count > 0)
			{
				// closes the modal window: the view under it comes back and the named method of the applet is called
				applet.ShowView(applet.ModalViews.Pop(), applet.ModalViews.Count > 0);
				object[] rest = returned.Skip(1).ToArray();
				string method = returned.Length > 0 ? returned[0] as string : null;
				return method != null && FindMethod(applet, method, rest) != null ? Invoke(applet, method, rest) : Result.Success;
			}
			// a leading flag before the returned values is not one of them
			if (modal && returned.Length > 1 && returned[0] is bool && returned.Skip(1).Any(x => x != null)) returned = returned.Skip(1).ToArray();
			AppletSession s = applet.VContext.Session;
			s.Stack.Remove(applet);
			s.Applets.Remove(applet.InstanceId);
			Result r = applet.CleanUp();
			if (applet.Parent != null) applet.Parent.Messages.AddRange(applet.Messages); // a message box outlives the window that opened it
			if (applet.ParentDelegate != null)
				r += applet.ParentDelegate.Invoke(returned ?? new object[0]);
			return r;
		}

		internal static MethodInfo FindMethod(object target, string name, object[] args)
		{
			args = args ?? new object[0];
			foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(x => x.Name == name).OrderByDescending(x => x.DeclaringType == target.GetType()).ThenBy(x => x.GetParameters().Count(p => p.ParameterType == typeof(object) || p.ParameterType == typeof(object[]))))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && ps[0].ParameterType == typeof(object[])) return m;
				if (ps.Length != args.Length) continue;
				bool ok = true;
				for (int i = 0; i < ps.Length && ok; i++)
					ok = args[i] == null ? !ps[i].ParameterType.IsValueType : ps[i].ParameterType.IsInstanceOfType(args[i]);
				if (ok) return m;
			}
			return null;
		}

		/// <summary>Calls a method of the applet by name with the arguments; a method taking params object[] gets them all.</summary>
		public static Result Invoke(VisualApplet applet, string name, params object[] args)
		{
			if (applet == null) return Result.NoDataFound;
			args = args ?? new object[0];
			MethodInfo m = FindMethod(applet, name, args);
			if (m == null) return new Result(405, ResultSeverity.Error, applet.Moniker + " has no event " + name);
			object[] callArgs = m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(object[])
				&& !(args.Length == 1 && args[0] is object[]) ? new object[] { args } : args;
			try
			{
				object r = m.Invoke(applet, callArgs);
				return r as Result ?? Result.Success;
			}
			catch (TargetInvocationException e)
			{
				return new Result(500, ResultSeverity.Error, e.InnerException.Message, e.InnerException);
			}
		}

		/// <summary>
		/// A user's action on the applet's view: the posted control values are kept, bound ones
		/// copied into the components, and the event method is called by name.
		/// </summary>
		public static Result Post(VisualApplet applet, IDictionary values, string eventName, string sourceId = null, params object[] args)
		{
			applet.Messages.Clear();
			// a control with a Change event raises it when the user changed its value
			Dictionary<string, string> before = new Dictionary<string, string>();
			if (values != null)
				foreach (string id in values.Keys)
				{
					ControlInfo ci;
					if (applet.Declared.TryGetValue(id, out ci) && ci["Change"] != null) before[id] = Convert.ToString(applet.GetControlValue(id));
				}
			Dictionary<string, object> checks = applet.Declared.Values.Where(c => c.Tag == "CheckBox" && (c["Event"] ?? c["DeselectEvent"]) != null).ToDictionary(c => c.ID, c => applet.GetControlValue(c.ID));
			bool unread;
			Dictionary<string, object> posted = Apply(applet, values, out unread);
			// a check box the user ticked raises its Event, one cleared its DeselectEvent
			foreach (KeyValuePair<string, object> c in checks)
			{
				object now = applet.GetControlValue(c.Key);
				string e = now is bool && !now.Equals(c.Value) ? applet.Declared[c.Key][(bool)now ? "Event" : "DeselectEvent"] : null;
				if (e == null) continue;
				applet.VContext.SourceID = c.Key;
				Invoke(applet, e);
			}
			foreach (KeyValuePair<string, string> b in before)
				if (!unread && Convert.ToString(applet.VContext.ControlValues[b.Key]) != b.Value) Invoke(applet, applet.Declared[b.Key]["Change"]);
			applet.VContext.SourceID = sourceId ?? "";
			Result r = unread ? new Result(1, ResultSeverity.Error, "") : Result.Success;
			if (!string.IsNullOrEmpty(eventName) && !unread)
			{
				GridState grid = applet.VContext.ControlValues[sourceId ?? ""] as GridState;
				int row;
				string arg = args.Length == 1 ? Convert.ToString(args[0]) : "";
				bool delete = arg.StartsWith("d");
				if (grid != null && args.Length == 1 && int.TryParse(delete ? arg.Substring(1) : arg, out row) && row >= 0 && row < grid.Rows.Count)
				{
					grid.SelectedRows.Clear();
					grid.SelectedRows.Add(grid.Rows[row]);
					grid.DeletedKeys.Clear();
					if (delete) grid.DeletedKeys.Add(grid.Rows[row].Key);
					// a method that takes the row's key gets it
					MethodInfo m = delete ? null : FindMethod(applet, eventName, new[] { grid.Rows[row].Key });
					args = m != null && m.GetParameters().Length == 1 ? new[] { grid.Rows[row].Key } : new object[0];
				}
				r = Invoke(applet, eventName, args);
				if (!r.IsSuccess && r.Description.Length > 0 && !applet.Messages.Any(x => x.Value == r.Description)) applet.OpenMessageBox(r.Description); // once, where the applet showed it already
				// a new view of the screen's applet is loaded: its InitialLoad runs for it
				VisualApplet top = applet.VContext.Session.Top;
				if (top != null && top.ViewPage != null && top.LoadedView != top.ViewPage)
				{
					top.LoadedView = top.ViewPage;
					r += top.RunInitialLoad(null);
				}
			}
			// a bound control shows its component's value again, unless the event set the control
			foreach (KeyValuePair<string, object> p in posted)
				if (ReferenceEquals(applet.VContext.ControlValues[p.Key], p.Value)) applet.VContext.ControlValues.Remove(p.Key);
			return r;
		}

		/// <summary>
		/// Keeps the values a user entered (text as typed, or typed values) as the applet's control
		/// values, converted to what the view declares, and copies the bound ones into the components.
		/// Returns the bound ones; unread tells that a typed value could not be read.
		/// </summary>
		public static Dictionary<string, object> Apply(VisualApplet applet, IDictionary values, out bool unread)
		{
			Dictionary<string, object> bound = new Dictionary<string, object>();
			unread = false;
			if (values == null) return bound;
			foreach (DictionaryEntry e in values)
			{
				string id = (string)e.Key;
				ControlInfo c;
				applet.Declared.TryGetValue(id, out c);
				object v = e.Value;
				string tag = c == null ? "" : c.Tag;
				if (tag == "Grid" && v is string)
				{
					GridState g = applet.GetControlValue(id) as GridState;
					if (g == null) continue;
					g.SelectedRows.Clear();
					foreach (string i in ((string)v).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
						g.SelectedRows.Add(g.Rows[int.Parse(i)]);
					continue;
				}
				if (v is string && c != null)
				{
					string type = (c["DataType"] ?? "").ToLowerInvariant();
					string text = ((string)v).Trim();
					if (tag == "CheckBox") v = Store.ConvertTo(text, typeof(bool));
					else if (type == "number" || type == "integer" || type == "decimal" || type == "money" || type == "date" || type == "datetime")
					{
						bool whole = type == "number" || type == "integer", date = type.StartsWith("date");
						System.Globalization.CultureInfo inv = System.Globalization.CultureInfo.InvariantCulture;
						object read = null; int n; decimal m; DateTime d;
						if (whole) { if (int.TryParse(text, out n)) read = n; }
						else if (date) { if (DateTime.TryParse(text, inv, System.Globalization.DateTimeStyles.None, out d)) read = d; }
						else if (decimal.TryParse(text, System.Globalization.NumberStyles.Number, inv, out m)) read = m;
						// a value that can't be read is refused and stays in its box as typed; the event does not run
						if (text.Length > 0 && read == null) { applet.SetValidationMessage(id, whole ? "A whole number is required." : date ? "A date is required." : "A number is required."); applet.VContext.ControlValues[id] = v; unread = true; continue; }
						// an empty required box stays empty, for the page's required check
						v = read ?? (string.Equals(c["Required"], "true", StringComparison.OrdinalIgnoreCase) ? "" : whole ? 0 : date ? (object)DateTime.MinValue : 0m);
					}
				}
				applet.VContext.ControlValues[id] = v;
				if (c != null && c["Bind"] != null)
				{
					int dot = c["Bind"].IndexOf('.');
					object comp = dot < 0 ? null : applet.CompList.GetByID(c["Bind"].Substring(0, dot));
					if (comp != null) { Store.SetPath(comp, c["Bind"].Substring(dot + 1), v); bound[id] = v; }
				}
			}
			return bound;
		}

		/// <summary>Sets the value a binding "ComponentId.Path" names in the applet's component list.</summary>
		public static bool SetBound(VisualApplet applet, string bind, object value)
		{
			int dot = bind == null ? -1 : bind.IndexOf('.');
			object comp = dot < 0 || applet == null ? null : applet.CompList.GetByID(bind.Substring(0, dot));
			return comp != null && Store.SetPath(comp, bind.Substring(dot + 1), value);
		}

		/// <summary>The value a binding "ComponentId.Path" names in the applet's component list.</summary>
		public static object BoundValue(VisualApplet applet, string bind)
		{
			int dot = bind.IndexOf('.');
			if (dot < 0) return applet.CompList.GetByID(bind); // the component itself (a collection a grid shows)
			object comp = applet.CompList.GetByID(bind.Substring(0, dot));
			return comp == null ? null : Store.GetPath(comp, bind.Substring(dot + 1));
		}

		/// <summary>Learns the controls a view declares: their bindings, required ones, and a first value for grids and check boxes.</summary>
		public static void Register(VisualApplet applet, string path)
		{
			foreach (ControlInfo c in ViewInfo.Controls(path))
			{
				applet.Declared[c.ID] = c;
				if (string.Equals(c["Required"], "true", StringComparison.OrdinalIgnoreCase)) applet.RequiredControls.Add(c.ID);
				// a grid of its own view is the applet's, not the one of the same id it saw of its parent (an info viewer)
				bool parents = applet.Parent != null && c.Tag == "Grid" && ReferenceEquals(applet.Parent.VContext.ControlValues[c.ID], applet.VContext.ControlValues[c.ID]);
				if (applet.VContext.ControlValues.ContainsKey(c.ID) && !parents || c["Bind"] != null && c.Tag != "Grid") continue;
				if (c.Tag == "Grid")
					applet.VContext.ControlValues[c.ID] = new GridState(c.ID, c.Columns.Select(x => new GridColumn(x.ID, x["Header"], x["DataField"])
						{ Bind = x["Bind"], Key = x["Key"] == "true", HideAlways = x["HideAlways"] == "true", Zoom = x["Zoom"], ZoomColumn = x["ZoomColumn"], DataType = x["DataType"] == null ? DataType.String : (DataType)Enum.Parse(typeof(DataType), x["DataType"], true) }));
				else if (c.Tag == "CheckBox") applet.VContext.ControlValues[c.ID] = c["Checked"] == "true";
				else if (c.Tag == "EditBox" || c.Tag == "HTMLComments" || c.Tag == "DropDownBox" || c.Tag == "SearchRange")
					applet.VContext.ControlValues[c.ID] = c["Text"] ?? c["SelectedValue"] ?? "";
			}
			// a container that names an applet shows that applet, embedded
			foreach (ControlInfo c in ViewInfo.Controls(path).Where(x => x.Tag == "UserControlContainer" && x["Applet"] != null))
				if (!applet.ChildDelegates.Any(d => d.Target.ContainerID == c.ID)) Embed(applet, null, c["Applet"], c.ID, c["Bind"] == null ? null : new object[] { c["Bind"] });
		}

		/// <summary>What a control shows: its control value, else its binding's value; a bound grid is filled from its collection.</summary>
		public static object DisplayValue(VisualApplet applet, string id)
		{
			object v = applet.GetControlValue(id);
			GridState g = v as GridState;
			ControlInfo c;
			if (g != null && applet.Declared.TryGetValue(id, out c) && c["Bind"] != null)
			{
				IEnumerable items = BoundValue(applet, c["Bind"]) as IEnumerable;
				List<object> selected = g.SelectedRows.Select(r => r.Key).ToList();
				g.ClearData();
				if (items != null) g.AddItems(items);
				foreach (GridState.GridRow r in g.Rows) if (selected.Any(k => Store.ValuesEqual(k, r.Key))) g.SelectedRows.Add(r);
			}
			return v;
		}

		/// <summary>The address of the session's current screen: the top applet's view, or the start page.</summary>
		public static string Url(AppletSession session)
		{
			VisualApplet top = session.Top;
			while (top != null && top.ViewPage == null) { session.Stack.Remove(top); top = session.Top; }
			if (top == null) return "~/Default.aspx";
			string page = top.ViewPage.Split('?')[0].EndsWith(".ascx", StringComparison.OrdinalIgnoreCase) ? "~/Host/View.aspx" : "~" + top.ViewPage;
			return page + (page.Contains("?") ? "&" : "?") + "aid=" + top.InstanceId;
		}
	}
}
