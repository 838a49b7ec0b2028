// Stand-in for the Welririx host framework (see README.md): the sub-rows of a grid (a data table
// joined to the grid's rows, as Check Status lists the reviews or inspections under its checks):
// the columns a GridSubColumnBind added to the grid names, shown under the grid; a zoom column's
// value is a button that opens the applet the column names and, when it closes, calls the column's
// zoom delegate.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using Welririx.Core;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web.Controls
{
	/// <summary>A grid's columns; a GridSubColumnBind added to them gives the grid's sub-rows their columns.</summary>
	public partial class GridColumnList : List<GridColumn>
	{
		private readonly Grid grid;
		public GridColumnList(Grid grid, IEnumerable<GridColumn> columns) : base(columns) { this.grid = grid; }

		public new void Add(GridColumn column)
		{
			base.Add(column);
			if (column is GridSubColumnBind) grid.SubColumns = (GridSubColumnBind)column;
		}
	}

	public partial class GridState
	{
		/// <summary>The columns of the rows of SubDataSource.</summary>
		public GridSubColumnBind SubColumns;
	}

	public partial class Grid
	{
		internal GridSubColumnBind SubColumns { set { RowState.SubColumns = value; } }

		private void RenderSubRows(HtmlTextWriter w, GridState s)
		{
			if (s.SubColumns == null || s.SubDataSource == null || s.Rows.Count == 0) return;
			List<GridColumn> cols = s.SubColumns.Columns.Where(c => !c.HideAlways).ToList();
			w.Write("<table class=\"wx-grid\"><tr>");
			foreach (GridColumn c in cols) w.Write("<th>" + HttpUtility.HtmlEncode(c.Header ?? c.ID) + "</th>");
			w.Write("</tr>");
			for (int i = 0; i < s.SubDataSource.Rows.Count; i++)
			{
				w.Write("<tr>");
				foreach (GridColumn c in cols)
				{
					string text = Html.Text(s.SubDataSource.Rows[i][c.DataField]);
					w.Write("<td>");
					if (string.IsNullOrEmpty(c.Zoom)) w.Write(HttpUtility.HtmlEncode(text));
					else Html.EventButton(w, OwnerId, "OnSubRowZoom", ID, "z" + i, text, "wx-row");
					w.Write("</td>");
				}
				w.Write("</tr>");
			}
			w.Write("</table>");
		}
	}
}

namespace Welririx.UI.Web
{
	public abstract partial class VisualApplet
	{
		/// <summary>A sub-row's zoom ("z" and the row's number) in the grid that raised it: opens the zoom column's applet with the row's value.</summary>
		public Result OnSubRowZoom(string row)
		{
			GridState g = GetControlValue(VContext.SourceID) as GridState;
			GridColumn zoom = g == null || g.SubColumns == null ? null : g.SubColumns.Columns.FirstOrDefault(c => !string.IsNullOrEmpty(c.Zoom));
			if (zoom == null) return Result.NoDataFound;
			string onClose = zoom.ZoomDelegate;
			object value = g.SubDataSource.Rows[int.Parse(row.Substring(1))][zoom.ZoomColumn ?? zoom.DataField];
			return CallChildApplet(zoom.Zoom, new EventDelegate(a => string.IsNullOrEmpty(onClose) ? Result.Success : AppletHost.Invoke(this, onClose)), value);
		}
	}
}
