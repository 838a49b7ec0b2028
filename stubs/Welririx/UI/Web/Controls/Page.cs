// Stand-in for the Welririx host framework (see README.md): the page that joins an applet to
// its view on each request. On a postback it hands the posted values to the applets that own
// the controls and raises the event by name; before rendering it shows their values and messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using Welririx.Core;

namespace Welririx.UI.Web.Controls
{
	public partial class Page : System.Web.UI.Page
	{
		/// <summary>The type name of the applet the page belongs to.</summary>
		public string Applet { get; set; }
		public string HeaderTitle { get; set; }
		public bool HasHeader { get; set; }
		protected VisualApplet CurrentApplet;
		private readonly Dictionary<Control, VisualApplet> owners = new Dictionary<Control, VisualApplet>();

		public Page() { HasHeader = true; }

		// the header is in the tree from the start, so that the view state saved after it was filled loads back onto the same controls
		private readonly LiteralControl header = new LiteralControl();
		protected override void OnInit(EventArgs e) { base.OnInit(e); (Form ?? (Control)this).Controls.AddAt(0, header); }

		public static AppletSession SessionOf(HttpContext context)
		{
			AppletSession s = context.Session["Welririx"] as AppletSession;
			if (s == null) context.Session["Welririx"] = s = new AppletSession();
			return s;
		}

		public static Control FindDeep(Control root, string id)
		{
			foreach (Control c in root.Controls)
			{
				if (c.ID != null && (string.Equals(c.ID, id, StringComparison.OrdinalIgnoreCase) || id.EndsWith("_" + c.ID, StringComparison.OrdinalIgnoreCase))) return c;
				Control found = FindDeep(c, id);
				if (found != null) return found;
			}
			return null;
		}

		protected override void OnLoad(EventArgs e)
		{
			AppletSession session = SessionOf(Context);
			VisualApplet applet;
			string aid = Request.QueryString["aid"];
			if (aid == null || !session.Applets.TryGetValue(aid, out applet))
			{
				Response.Redirect("~/Default.aspx", false);
				Context.ApplicationInstance.CompleteRequest();
				return;
			}
			foreach (VisualApplet a in session.Applets.Values) a.LiveView = null; // a view of an earlier request is not live
			CurrentApplet = applet;
			applet.LiveView = this;
			LoadContainers(this, applet);
			if (Request.Form["__wxpost"] != null)
			{
				if (!HandlePost(session)) return;
				LoadContainers(this, applet);
			}
			base.OnLoad(e);
		}

		private bool HandlePost(AppletSession session)
		{
			Dictionary<VisualApplet, Hashtable> posted = new Dictionary<VisualApplet, Hashtable>();
			Walk(this, CurrentApplet, (c, owner) =>
			{
				object v = c.Posted(Request);
				if (v == null || string.IsNullOrEmpty(c.ID)) return;
				if (!posted.ContainsKey(owner)) posted[owner] = new Hashtable();
				posted[owner][c.ID] = v;
			});
			string[] evt = (Request.Form["__wxevt"] ?? "").Split('|');
			VisualApplet target;
			if (evt.Length < 4 || !session.Applets.TryGetValue(evt[0], out target)) target = null;
			bool unread = false; // a value typed in an embedded applet that could not be read stops the event too
			foreach (KeyValuePair<VisualApplet, Hashtable> p in posted)
				if (p.Key != target) unread |= !AppletHost.Post(p.Key, p.Value, null).IsSuccess;
			if (target != null)
				AppletHost.Post(target, posted.ContainsKey(target) ? posted[target] : null, unread ? null : evt[1], evt[2], evt[3].Length == 0 ? new object[0] : new object[] { evt[3] });
			string url = AppletHost.Url(session);
			if (!string.Equals(url, AppRelativeVirtualPath + "?aid=" + CurrentApplet.InstanceId, StringComparison.OrdinalIgnoreCase))
			{
				Response.Redirect(url, false);
				Context.ApplicationInstance.CompleteRequest();
				return false;
			}
			return true;
		}

		/// <summary>Loads into each UserControlContainer the view its applet gives it.</summary>
		private void LoadContainers(Control root, VisualApplet owner)
		{
			foreach (Control c in root.Controls.Cast<Control>().ToList())
			{
				UserControlContainer ucc = c as UserControlContainer;
				if (ucc == null) { LoadContainers(c, owner); continue; }
				VisualApplet inner = owner;
				string path = ucc.Src;
				if (ucc.ID == "wxView") path = owner.ViewPage;
				TabPage tab = ucc as TabPage;
				if (tab != null && !owner.SwappedViews.ContainsKey(ucc.ID)) tab.Show(owner);
				VisualDelegate child = owner.ChildDelegates.FirstOrDefault(d => d.Target.ContainerID != null && (d.Target.ContainerID == ucc.ID || d.Target.ContainerID.EndsWith(ucc.ID)));
				string swapped = owner.SwappedViews.Keys.FirstOrDefault(k => k == ucc.ID || k.EndsWith(ucc.ID));
				if (child != null) { inner = child.Target; path = inner.ViewPage; }
				else if (swapped != null) path = owner.SwappedViews[swapped];
				owners[ucc] = inner;
				if (path != ucc.LoadedPath)
				{
					ucc.Controls.Clear();
					ucc.LoadedPath = path;
					if (!string.IsNullOrEmpty(path) && ViewInfo.FindFile(path) != null)
					{
						Control view = LoadControl("~" + path);
						view.ID = ucc.ID == "wxView" ? "v" : "v" + ucc.ID; // unique beside the views of other containers
						ucc.Controls.Add(view);
					}
				}
				inner.LiveView = ucc;
				LoadContainers(ucc, inner);
			}
		}

		private void Walk(Control root, VisualApplet owner, Action<IAppletControl, VisualApplet> action)
		{
			foreach (Control c in root.Controls)
			{
				IAppletControl ac = c as IAppletControl;
				if (ac != null) action(ac, owner);
				VisualApplet inner;
				Walk(c, owners.TryGetValue(c, out inner) ? inner : owner, action);
			}
		}

		/// <summary>What a message names a control by: its caption, else its id.</summary>
		private static string Caption(VisualApplet a, string id)
		{
			ControlInfo c;
			return a.Declared.TryGetValue(id, out c) && !string.IsNullOrEmpty(c["Caption"]) ? c["Caption"] : id;
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			if (CurrentApplet == null) return;
			CurrentApplet.LiveView = this;
			HashSet<VisualApplet> shown = new HashSet<VisualApplet>();
			Walk(this, CurrentApplet, (c, owner) =>
			{
				shown.Add(owner);
				c.OwnerId = owner.InstanceId;
				if (!string.IsNullOrEmpty(c.ID)) c.Show(AppletHost.DisplayValue(owner, c.ID));
			});
			shown.Add(CurrentApplet);
			foreach (VisualApplet a in shown)
				foreach (Command cmd in ((PageCommands)a.Page).Commands)
				{
					Control target = FindDeep(a == CurrentApplet ? this : owners.FirstOrDefault(o => o.Value == a).Key ?? this, cmd.ControlID);
					bool on = !(cmd.Value is bool ? !(bool)cmd.Value : string.Equals(Convert.ToString(cmd.Value), "false", StringComparison.OrdinalIgnoreCase));
					if (target == null) continue;
					if (cmd.Attribute.Equals("Visible", StringComparison.OrdinalIgnoreCase)) target.Visible = on;
					else if (target is System.Web.UI.WebControls.WebControl && cmd.Attribute.Equals("enabled", StringComparison.OrdinalIgnoreCase)) ((System.Web.UI.WebControls.WebControl)target).Enabled = on;
					else if (target is System.Web.UI.WebControls.WebControl && cmd.Attribute.Equals("disabled", StringComparison.OrdinalIgnoreCase)) ((System.Web.UI.WebControls.WebControl)target).Enabled = !on;
				}
			foreach (VisualApplet a in shown)
				foreach (KeyValuePair<string, Control> d in a.Detached)
				{
					Control target = FindDeep(owners.FirstOrDefault(o => o.Value == a).Key ?? this, d.Key);
					if (target == null || target.GetType() != d.Value.GetType()) continue;
					if (!d.Value.Visible) target.Visible = false;
					if (d.Value is System.Web.UI.WebControls.WebControl && !((System.Web.UI.WebControls.WebControl)d.Value).Enabled) ((System.Web.UI.WebControls.WebControl)target).Enabled = false;
				}
			string messages = string.Join("", shown.SelectMany(a => a.Messages.Select(m => "<li>" + (m.Key == null ? "" : "<b>" + HttpUtility.HtmlEncode(Caption(a, m.Key)) + "</b>: ") + HttpUtility.HtmlEncode(m.Value) + "</li>")).Concat(shown.Select(a => a.QuestionHtml())));
			header.Text = ((HasHeader && !string.IsNullOrEmpty(HeaderTitle) ? "<h1>" + HttpUtility.HtmlEncode(HeaderTitle) + "</h1>" : "")
				+ "<p class=\"wx-nav\"><a href=\"" + ResolveUrl("~/Default.aspx") + "\">Start page</a></p>"
				+ (messages.Length > 0 ? "<ul class=\"wx-messages\">" + messages + "</ul>" : "")
				+ "<input type=\"hidden\" name=\"__wxpost\" value=\"1\">");
		}
	}

	public partial class InfoViewerPage : Page { }
}
