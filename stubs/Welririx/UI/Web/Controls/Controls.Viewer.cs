// Stand-in for the Welririx host framework (see README.md): small members the viewers set on
// tab pages, group boxes, attachments, containers, search ranges and grid states.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using WC = System.Web.UI.WebControls;

namespace Welririx.UI.Web.Controls
{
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

	public partial class Label
	{
		/// <summary>The applet of a label found outside a rendered page: the text set on it is the label's value.</summary>
		internal VisualApplet Owner;

		public override string Text
		{
			get { return base.Text; }
			set { base.Text = value; if (Owner != null && ID != null) Owner.SetControlValue(ID, value); }
		}
	}

	public partial class GroupBox
	{
		public string GroupBoxTitle { get { return Title; } set { Title = value; } }
	}

	public partial class AttachmentsCtl
	{
		public int ViewAccessId { get; set; }
		public int DeleteAccessId { get; set; }
		public int AddAccessId { get; set; }
	}

	public partial class UserControlContainer
	{
		public string AppletId { get; set; }
		public string AppletMoniker { get; set; }
		public AttributeCollection Attributes { get { return attributes; } }
	}
}

namespace Welririx.UI.Web.Controls
{
	public partial class SearchRange
	{
		public IEnumerable<Control> Items { get { return Controls.Cast<Control>(); } }
	}

	public partial class GridState
	{
		public Welririx.Core.Result ClearSelections() { SelectedRows.Clear(); return Welririx.Core.Result.Success; }

		public partial class GridRowCollection
		{
			public static implicit operator ArrayList(GridRowCollection rows) { return new ArrayList(rows); }
		}
	}
}
