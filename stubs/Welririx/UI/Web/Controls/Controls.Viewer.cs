// Stand-in for the Welririx host framework (see README.md): the controls of the viewers: a tab
// pane whose tab pages raise their applet method when chosen (the view of the chosen tab is
// shown in the UserControlContainer named after the pane with "_tab"), and small members the
// viewers set on group boxes, text templates, attachments and containers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using WC = System.Web.UI.WebControls;

namespace Welririx.UI.Web.Controls
{
	[ParseChildren(false)]
	public partial class TabPane : IAppletControl
	{
		public string Bind { get; set; }
		public string Event { get; set; }
		public string OwnerId { get; set; }
		private string current;

		public object Posted(HttpRequest request) { return null; }
		public void Show(object value) { if (value is string && ((string)value).Length > 0) current = (string)value; }

		/// <summary>The tab pages: the ones the view declares and the ones an applet adds (one per id).</summary>
		public TabPageCollection Pages { get { return new TabPageCollection(this); } }

		public TabPage Current { get { return Pages.FirstOrDefault(p => p.Title == current); } set { current = value == null ? null : value.Title; } }

		protected override void Render(HtmlTextWriter w)
		{
			w.Write("<div class=\"wx-tabs\" id=\"" + ClientID + "\">");
			foreach (TabPage p in Pages.Where(p => p.Visible))
			{
				if (p.Title == current) w.Write("<b class=\"wx-tab\">" + HttpUtility.HtmlEncode(p.Title) + "</b> ");
				else { Html.EventButton(w, OwnerId, p.Method, ID, p.ID, p.Title, "wx-tab"); w.Write(" "); }
			}
			w.Write("</div>");
		}
	}

	public partial class TabPageCollection : IEnumerable<TabPage>
	{
		private readonly TabPane pane;
		public TabPageCollection(TabPane pane) { this.pane = pane; }
		public int Count { get { return this.Count(); } }

		public void Add(TabPage page)
		{
			TabPage old = this.FirstOrDefault(p => p.ID == page.ID);
			if (old == null) { pane.Controls.Add(page); return; }
			old.Title = page.Title ?? old.Title;
			old.Method = page.Method ?? old.Method;
			old.Icon = page.Icon;
		}

		public IEnumerator<TabPage> GetEnumerator() { return pane.Controls.OfType<TabPage>().ToList().GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public partial class TabPage
	{
		public TabPage() { }
		public TabPage(string id) { ID = id; }
		public string TabId { get; set; }
		public string Icon { get; set; }
		public string AppletId { get; set; }
		/// <summary>The applet method that fills the tab; it gets the page's id.</summary>
		public string Method { get; set; }
		public string Moniker { get; set; }
	}

	public partial class GroupBox
	{
		public string GroupBoxTitle { get { return Title; } set { Title = value; } }
	}

	public partial class TextTemplate
	{
		public partial class TemplateLabel
		{
			public string InfoViewer { get; set; }
			public string CssClass { get; set; }
		}

		private List<TemplateLabel> labels;
		public List<TemplateLabel> Labels { get { return labels ?? (labels = new List<TemplateLabel> { new TemplateLabel() }); } }
	}

	public partial class AttachmentsCtl
	{
		public int ViewAccessId { get; set; }
		public int DeleteAccessId { get; set; }
		public int AddAccessId { get; set; }
	}

	public partial class UserControlContainer : IAttributeAccessor
	{
		private WC.WebControl attributes;
		public string AppletId { get; set; }
		public string AppletMoniker { get; set; }
		public AttributeCollection Attributes { get { return (attributes ?? (attributes = new WC.WebControl(HtmlTextWriterTag.Span))).Attributes; } }
		string IAttributeAccessor.GetAttribute(string key) { return Attributes[key]; }
		void IAttributeAccessor.SetAttribute(string key, string value) { Attributes[key] = value; }
	}
}

namespace Welririx.UI.Web.Controls
{
	public partial class SearchRange
	{
		public IEnumerable<Control> Items { get { return Controls.Cast<Control>(); } }
	}

	/// <summary>A panel that shows a block of text (the standard operating procedure of an application type).</summary>
	public partial class ScrollPanel : WC.Panel
	{
		public string Inner { get; set; }
		protected override void RenderContents(HtmlTextWriter w) { w.Write(HttpUtility.HtmlEncode(Inner ?? "").Replace("\n", "<br>")); base.RenderContents(w); }
	}

	public partial class GridState
	{
		/// <summary>The position of the key column.</summary>
		public int PrimaryColumn { get { return Math.Max(0, Columns.IndexOf(KeyColumn)); } }

		public Welririx.Core.Result ClearSelections() { SelectedRows.Clear(); return Welririx.Core.Result.Success; }

		public partial class GridRowCollection
		{
			public static implicit operator ArrayList(GridRowCollection rows) { return new ArrayList(rows); }
		}
	}
}
