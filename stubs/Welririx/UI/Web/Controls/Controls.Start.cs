// Stand-in for the Welririx host framework (see README.md): what the CDR starts use of the
// controls: tab pages filled by their applet's rule, rows added to a grid, text templates.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using Welririx.Core;

namespace Welririx.UI.Web.Controls
{
	public partial class TabPane
	{
		public TabPage Current { get; set; }
		public List<TabPage> Pages { get { return Controls.OfType<TabPage>().ToList(); } }
	}

	public partial class TabPage
	{
		/// <summary>The applet's rule that fills the page (FillTab) when it is shown, with the page's id.</summary>
		public string Rule { get; set; }
		/// <summary>The applet's event raised when the page is shown.</summary>
		public string Event { get; set; }

		/// <summary>The page is shown: its rule fills it and its event runs, once.</summary>
		internal void Show(VisualApplet owner)
		{
			if (!string.IsNullOrEmpty(Rule)) AppletHost.Invoke(owner, Rule, ID);
			if (!string.IsNullOrEmpty(Event)) AppletHost.Invoke(owner, Event);
			if (!owner.SwappedViews.ContainsKey(ID)) owner.SwappedViews[ID] = null;
		}

		protected override void Render(HtmlTextWriter w)
		{
			w.Write("<fieldset class=\"wx-tab\" id=\"" + ClientID + "\"><legend>" + HttpUtility.HtmlEncode(Title ?? ID) + "</legend>");
			base.Render(w);
			w.Write("</fieldset>");
		}
	}

	public partial class UserControlContainer
	{
		/// <summary>The component path ("ComponentId.Path") handed to the applet the container embeds.</summary>
		public string Bind { get; set; }
	}

	public partial class Grid
	{
		private GridState RowState { get { return State ?? (State = (Owner == null ? null : Owner.GetControlValue(ID) as GridState) ?? new GridState(ID, Columns)); } }

		/// <summary>Adds an empty row with the key; returns the row's id.</summary>
		public string AddRow(string key)
		{
			GridState.GridRow row = RowState.NewRow();
			if (RowState.KeyColumn != null) row[RowState.KeyColumn.ID].Value = key;
			RowState.Rows.Add(row);
			return (RowState.Rows.Count - 1).ToString();
		}

		public Result SetCellData(string rowId, string columnId, object value)
		{
			GridState.GridCell c = RowState.Rows[int.Parse(rowId)][columnId];
			if (c != null) c.Value = value;
			return Result.Success;
		}
	}

	public partial class TextTemplate : IAppletControl
	{
		/// <summary>The labels the template is made of.</summary>
		public List<Label> Labels { get { return Controls.OfType<Label>().ToList(); } }

		/// <summary>A template made of controls shows them, not a text.</summary>
		void IAppletControl.Show(object value) { if (!HasControls()) Show(value); }
	}

	public partial class Label
	{
		/// <summary>The viewer a label opens (zoom); the stand-in does not rebuild zooms.</summary>
		public string InfoViewer { get; set; }
		public int ZoomAccessId { get; set; }
	}

	public partial class GridState
	{
		public Result Refresh() { return Refresh(true); }
	}

	/// <summary>A box that shows a text (Inner).</summary>
	public partial class StaticPanelBox : System.Web.UI.WebControls.Panel
	{
		public string Inner { get; set; }
		protected override void RenderContents(HtmlTextWriter w) { w.Write(HttpUtility.HtmlEncode(Inner)); }
	}

}

namespace Welririx.UI.Web
{
	public abstract partial class VisualApplet
	{
		/// <summary>Shows a view in a tab page of a tab pane.</summary>
		public Result FillTab(string tabPaneId, string tabPageId, string path) { return SwapView(tabPageId, path); }

		/// <summary>Makes the tab page the current one: all pages show at once in the stand-in.</summary>
		public Result SetCurrentTab(string tabPaneId, string tabPageId) { SaveStateValue("CurrentTab." + tabPaneId, tabPageId); return Result.Success; }

		/// <summary>The declared controls the applet set before its view was rendered: the page hides or disables its own as they say.</summary>
		internal readonly Dictionary<string, Control> Detached = new Dictionary<string, Control>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// A control the applet's views declare, when no live view has it (the applet's InitialLoad runs
		/// before its new view is rendered): a grid works on the applet's grid state, a text template has its labels.
		/// </summary>
		private Control DeclaredControl(string id)
		{
			ControlInfo info;
			if (id == null || !Declared.TryGetValue(id, out info)) return null;
			Type t = typeof(Controls.Grid).Assembly.GetType("Welririx.UI.Web.Controls." + info.Tag);
			if (t == null || t.GetConstructor(Type.EmptyTypes) == null) return null;
			Control c = (Control)Activator.CreateInstance(t);
			c.ID = id;
			Controls.Grid g = c as Controls.Grid;
			if (g != null) { g.Owner = this; g.State = GetControlValue(id) as Controls.GridState; }
			if (c is Controls.Label) ((Controls.Label)c).Owner = this;
			else if (g == null) Detached[id] = c;
			if (c is Controls.TextButton) ((Controls.TextButton)c).Owner = this;
			if (c is Controls.TextTemplate)
				foreach (ControlInfo l in info.Columns) c.Controls.Add(new Controls.Label { ID = l.ID });
			return c;
		}
	}
}
