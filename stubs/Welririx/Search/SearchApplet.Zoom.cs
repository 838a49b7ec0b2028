// Stand-in for the Welririx host framework (see README.md): the search applet's zoom (a row
// opens the applet its grid column names), its forced clear and the system popup search.
using System.Collections.Generic;
using System.Linq;
using Welririx.Core;
using Welririx.UI.Web.Events;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.Core.Data
{
	public partial class SqlBuilder
	{
		public readonly List<IDOperative> OrderBy = new List<IDOperative>();
		public Result AddOrderBy(IDOperative column) { OrderBy.Add(column); return Result.Success; }
	}
}

namespace Welririx.Search
{
	public abstract partial class SearchApplet
	{
		public Result ForcedClearForm() { return ClearForm(); }

		/// <summary>Opens the applet that the grid's zoom column names with the selected row's zoom value (a row's Open).</summary>
		public Result OnZoom()
		{
			GridState grid = SearchGrid;
			GridColumn zoom = grid.Columns.FirstOrDefault(c => !string.IsNullOrEmpty(c.Zoom));
			if (zoom == null || grid.SelectedRows.Count == 0) return new Result(1, ResultSeverity.Error, "Select a row from the grid.");
			GridState.GridCell cell = grid.SelectedRows[0].Cells[zoom.ZoomColumn ?? zoom.ID];
			return CallChildApplet(zoom.Zoom, null, cell == null ? null : cell.Value);
		}

		/// <summary>The host's popup search over the records of a field's table ("Table.Path"); the caller gets its grid.</summary>
		public Result SystemPopupSearch(string component, string field, EventDelegate onClose)
		{
			return CallChildApplet("Welririx.Search.SystemPopupSearchApplet", onClose, field);
		}
	}

	/// <summary>The host's popup search: the records of a table, filtered by the start of one field.</summary>
	public partial class SystemPopupSearchApplet : SearchApplet
	{
		public Result InitView(string field)
		{
			SaveStateValue("Field", field);
			Result r = InitView(true, "/Search/SystemPopupSearch.ascx");
			string[] parts = field.Split('.');
			string key = parts.Length > 2 ? string.Join(".", parts.Take(parts.Length - 1)) + "." + parts[parts.Length - 2] + "Key" : parts[0] + "." + parts[0] + "Key";
			SearchGrid.Columns.Add(new GridColumn("gcKey", "Key", null) { Bind = key, Key = true, HideAlways = true });
			SearchGrid.Columns.Add(new GridColumn("gcValue", parts[parts.Length - 1], null) { Bind = field });
			return r + PerformSearch();
		}

		protected override Result PerformSearch(DBOperativeCollection wheres, bool substitute)
		{
			string field = (string)GetStateValue("Field");
			object v = GetControlValue("ebValue");
			if (v != null && v.ToString().Trim().Length > 0) wheres.Add(new IDOperativeByCommonID("", field, ComparisonOperator.StartsWith, v.ToString().Trim()));
			return base.PerformSearch(wheres, substitute, null);
		}
	}
}
