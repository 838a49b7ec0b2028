// Stand-in for the Welririx host framework (see README.md): the Welririx controls, thin
// subclasses of System.Web controls that render plain HTML. A control may name a binding
// (Bind="Component.Property") and an event (Event="OnSaveClick", a public method of its applet).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Web;
using System.Web.UI;
using WC = System.Web.UI.WebControls;

namespace Welririx.UI.Web.Controls
{
	public enum DataType { String, Text = String, Number, Integer = Number, Decimal, Money = Decimal, Date, DateTime = Date, Boolean, Html }

	/// <summary>A control whose value the host keeps for its applet.</summary>
	public interface IAppletControl
	{
		string ID { get; }
		string Bind { get; set; }
		string Event { get; set; }
		string OwnerId { get; set; }
		/// <summary>What the browser posted for the control, null when nothing.</summary>
		object Posted(HttpRequest request);
		void Show(object value);
	}

	public static partial class Html
	{
		/// <summary>A submit button that raises an applet event: owner|event|source|argument.</summary>
		public static void EventButton(HtmlTextWriter w, string ownerId, string eventName, string source, string arg, string text, string cssClass)
		{
			w.Write("<button type=\"submit\" name=\"__wxevt\" class=\"" + cssClass + "\" value=\"" + HttpUtility.HtmlAttributeEncode(ownerId + "|" + eventName + "|" + source + "|" + arg) + "\">" + HttpUtility.HtmlEncode(text) + "</button>");
		}

		public static string Text(object v)
		{
			if (v == null || v is DBNull) return "";
			if (v is DateTime) { DateTime d = (DateTime)v; return d == DateTime.MinValue ? "" : d.TimeOfDay == TimeSpan.Zero ? d.ToString("yyyy-MM-dd") : d.ToString("yyyy-MM-dd HH:mm"); }
			// an enum value by the first of its names (not an alias picked at random)
			if (v is Enum) return v.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static).Where(f => f.GetValue(null).Equals(v)).Select(f => f.Name).DefaultIfEmpty(v.ToString()).First();
			return Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
		}
	}

	public partial class EditBox : WC.TextBox, IAppletControl
	{
		public string Bind { get; set; }
		public string Event { get; set; }
		public string OwnerId { get; set; }
		public string Caption { get; set; }
		public DataType DataType { get; set; }
		public bool Required { get; set; }
		public bool Multiline { get { return TextMode == WC.TextBoxMode.MultiLine; } set { TextMode = value ? WC.TextBoxMode.MultiLine : WC.TextBoxMode.SingleLine; } }
		public object Posted(HttpRequest request) { return request.Form[UniqueID]; }
		public void Show(object value) { Text = Html.Text(value); }

		protected override void Render(HtmlTextWriter w)
		{
			if (!string.IsNullOrEmpty(Caption)) w.Write("<label for=\"" + ClientID + "\">" + HttpUtility.HtmlEncode(Caption) + (Required ? " *" : "") + "</label> ");
			// a textarea is written unindented: the writer's indent would go into its value on every post
			if (Multiline) { var sw = new System.IO.StringWriter(); base.Render(new HtmlTextWriter(sw)); w.Write(sw.ToString()); }
			else base.Render(w);
			if (!string.IsNullOrEmpty(Event) && Enabled) Html.EventButton(w, OwnerId, Event, ID, "", "...", "wx-lookup"); // a locked box has no lookup
		}
	}

	public partial class HTMLComments : EditBox
	{
		public HTMLComments() { Multiline = true; Rows = 5; Columns = 60; }
	}

	public partial class Button : WC.Button, IAppletControl
	{
		public string Bind { get; set; }
		public string Event { get; set; }
		public string OwnerId { get; set; }
		public object Posted(HttpRequest request) { return null; }
		public void Show(object value) { }
		protected override void Render(HtmlTextWriter w)
		{
			if (string.IsNullOrEmpty(Event)) base.Render(w);
			else if (Enabled) Html.EventButton(w, OwnerId, Event, Source ?? ID, CommandArgument, Text, "wx-button");
			else w.Write("<button type=\"button\" disabled>" + HttpUtility.HtmlEncode(Text) + "</button>");
		}
	}

	public partial class TextButton : Button { }

	public partial class MenuCommand : Button { }

	public partial class CheckBox : WC.CheckBox, IAppletControl
	{
		public string Bind { get; set; }
		public string Event { get; set; }
		public string OwnerId { get; set; }
		public object Posted(HttpRequest request) { return request.Form["__wxpost"] == null ? null : (object)(request.Form[UniqueID] != null); }
		public void Show(object value) { Checked = value is bool ? (bool)value : Html.Text(value) == "1" || Html.Text(value).ToLower() == "true"; }
	}

	public partial class Label : WC.Label, IAppletControl
	{
		public string Bind { get; set; }
		public string Event { get; set; }
		public string OwnerId { get; set; }
		public object Posted(HttpRequest request) { return null; }
		public void Show(object value) { if (value != null) base.Text = HttpUtility.HtmlEncode(Html.Text(value)); }
	}

	public partial class TextTemplate : Label { }

	public partial class GroupBox : WC.Panel
	{
		public string Title { get { return GroupingText; } set { GroupingText = value; } }
	}

	public partial class GroupArea : GroupBox { }
	public partial class SearchGridLayout : GroupBox { }
	public partial class NavigationBar : WC.Panel { public string Title { get; set; } }
	public partial class TabPane : WC.Panel { }

	/// <summary>A page of a tab pane: all pages show at once, each holding the view its applet fills it with (FillTab).</summary>
	public partial class TabPage : UserControlContainer
	{
		public string Title { get; set; }
	}

	/// <summary>Stand-ins for controls whose client side is not rebuilt: they render their children only.</summary>
	public partial class AttachmentsCtl : WC.Panel { }
	public partial class MapDrawer : WC.Panel { }
	public partial class GridMapCoordinatorControl : WC.Panel { }
	public partial class AssetControl : WC.Panel { }
	public partial class UCCBindOverride : WC.Panel { }

	[ParseChildren(false)]
	public partial class DropDownItem : Control
	{
		public string Value { get; set; }
		public string Text { get; set; }
	}

	/// <summary>A select list of its DropDownItem children.</summary>
	[ParseChildren(false)]
	public partial class DropDownBox : WC.WebControl, IAppletControl
	{
		public string Bind { get; set; }
		public string Event { get; set; }
		public string OwnerId { get; set; }
		public string Caption { get; set; }
		public string SelectedValue { get; set; }
		public object Posted(HttpRequest request) { return request.Form[UniqueID]; }
		public void Show(object value)
		{
			SelectedValue = Html.Text(value);
			// an enum value is the item that names it, under whichever of its names
			Enum e = value as Enum;
			DropDownItem same = e == null ? null : Controls.OfType<DropDownItem>().FirstOrDefault(i => Enum.IsDefined(e.GetType(), i.Value ?? "") && Enum.Parse(e.GetType(), i.Value).Equals(e));
			if (same != null) SelectedValue = same.Value;
		}

		protected override void Render(HtmlTextWriter w)
		{
			if (!string.IsNullOrEmpty(Caption)) w.Write("<label for=\"" + ClientID + "\">" + HttpUtility.HtmlEncode(Caption) + "</label> ");
			w.Write("<select id=\"" + ClientID + "\" name=\"" + UniqueID + "\">");
			foreach (DropDownItem i in Controls.OfType<DropDownItem>())
				w.Write("<option value=\"" + HttpUtility.HtmlAttributeEncode(i.Value ?? "") + "\"" + ((i.Value ?? "") == (SelectedValue ?? "") ? " selected" : "") + ">" + HttpUtility.HtmlEncode(i.Text ?? i.Value) + "</option>");
			w.Write("</select>");
		}
	}

	/// <summary>Two boxes, from and to; its value is "from|to".</summary>
	public partial class SearchRange : WC.WebControl, IAppletControl
	{
		public string Bind { get; set; }
		public string Event { get; set; }
		public string OwnerId { get; set; }
		public string Caption { get; set; }
		private string from = "", to = "";
		public object Posted(HttpRequest request) { string f = request.Form[UniqueID + "$from"]; return f == null ? null : f + "|" + request.Form[UniqueID + "$to"]; }
		public void Show(object value) { string[] p = Html.Text(value).Split('|'); from = p[0]; to = p.Length > 1 ? p[1] : ""; }
		protected override void Render(HtmlTextWriter w)
		{
			w.Write("<span class=\"wx-range\">" + HttpUtility.HtmlEncode(Caption) + " <input name=\"" + UniqueID + "$from\" value=\"" + HttpUtility.HtmlAttributeEncode(from) + "\"> - <input name=\"" + UniqueID + "$to\" value=\"" + HttpUtility.HtmlAttributeEncode(to) + "\"></span>");
		}
	}

	/// <summary>Where the host shows another view: a view the applet swapped in, or the view of an embedded child applet.</summary>
	public partial class UserControlContainer : WC.PlaceHolder
	{
		public string Src { get; set; }
		public string LoadedPath;
	}

	/// <summary>A column of a grid: Bind names its value on each row's item, DataField its column in a data table.</summary>
	[ParseChildren(false)]
	public partial class GridColumn : Control
	{
		public string Bind { get; set; }
		public string DataField { get; set; }
		public string Header { get; set; }
		public DataType DataType { get; set; }
		public bool Key { get; set; }
		public bool HideAlways { get; set; }
		public WC.Unit Width { get; set; }
		public string Zoom { get; set; }
		public string ZoomColumn { get; set; }
		public string ZoomDelegate { get; set; }

		public GridColumn() { }
		public GridColumn(string id, string header, string dataField) { ID = id; Header = header; DataField = dataField; }
	}

	/// <summary>
	/// A table of the rows of its GridState. Rows are chosen with their check boxes; a grid with an
	/// Event gives each row a button that selects the row and raises the event.
	/// </summary>
	[ParseChildren(false)]
	public partial class Grid : WC.WebControl, IAppletControl
	{
		public string Bind { get; set; }
		public string Event { get; set; }
		public string EventText { get; set; }
		public string OwnerId { get; set; }
		public string Caption { get; set; }
		public bool CanAdd { get; set; }
		public bool CanEdit { get; set; }
		public bool CanDelete { get; set; }
		/// <summary>The event a row's Delete button raises, with the row's key in DeletedKeys.</summary>
		public string DeleteEvent { get; set; }
		public GridState State;

		public GridColumnList Columns { get { return new GridColumnList(this, Controls.OfType<GridColumn>()); } }

		public object Posted(HttpRequest request)
		{
			if (request.Form["__wxpost"] == null) return null;
			return string.Join(",", request.Form.GetValues(UniqueID + "$sel") ?? new string[0]);
		}

		public void Show(object value) { State = value as GridState; ShowPending(); }

		protected override void Render(HtmlTextWriter w)
		{
			GridState s = State ?? new GridState(ID, Columns);
			if (!s.Visible) return;
			List<GridColumn> cols = s.Columns.Where(c => !c.HideAlways && c.Visible).ToList();
			w.Write("<table class=\"wx-grid\" id=\"" + ClientID + "\">");
			if (!string.IsNullOrEmpty(Caption)) w.Write("<caption>" + HttpUtility.HtmlEncode(Caption) + "</caption>");
			w.Write("<tr><th></th>");
			foreach (GridColumn c in cols) w.Write("<th>" + HttpUtility.HtmlEncode(c.Header ?? c.ID) + "</th>");
			if (!string.IsNullOrEmpty(Event)) w.Write("<th></th>");
			if (!string.IsNullOrEmpty(DeleteEvent)) w.Write("<th></th>");
			w.Write("</tr>");
			for (int i = 0; i < s.Rows.Count; i++)
			{
				GridState.GridRow row = s.Rows[i];
				w.Write("<tr" + (row.ForeColor.IsEmpty ? "" : " style=\"color:" + row.ForeColor.Name + "\"") + "><td><input type=\"checkbox\" name=\"" + UniqueID + "$sel\" value=\"" + i + "\"" + (s.SelectedRows.Contains(row) ? " checked" : "") + "></td>");
				foreach (GridColumn c in cols)
				{
					GridState.GridCell cell = row[c.ID];
					w.Write("<td" + (cell == null || cell.ForeColor.IsEmpty ? "" : " style=\"color:" + cell.ForeColor.Name + "\"") + ">" + (cell == null || !cell.Visible ? "" : c.DataType == DataType.Html ? Html.Text(cell.Value) : HttpUtility.HtmlEncode(Html.Text(cell.Value))) + "</td>"); // an Html column's text is markup
				}
				if (!string.IsNullOrEmpty(Event))
				{
					w.Write("<td>");
					Html.EventButton(w, OwnerId, Event, ID, i.ToString(), EventText ?? "Open", "wx-row");
					w.Write("</td>");
				}
				if (!string.IsNullOrEmpty(DeleteEvent))
				{
					w.Write("<td>");
					Html.EventButton(w, OwnerId, DeleteEvent, ID, "d" + i, "Delete", "wx-row");
					w.Write("</td>");
				}
				w.Write("</tr>");
			}
			if (s.Rows.Count == 0) w.Write("<tr><td colspan=\"" + (cols.Count + 2) + "\" class=\"wx-empty\">No rows</td></tr>");
			w.Write("</table>");
			RenderSubRows(w, s);
		}
	}
}
