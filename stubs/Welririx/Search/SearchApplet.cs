// Stand-in for the Welririx host framework (see README.md): the search applet. Its view's
// criteria controls are bound to "Table.Path" fields; a search runs those criteria and the
// applet's own over the in-memory Store and fills the view's grid (gdSearch, else its first grid).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Core.Data.Paging
{
	public partial class DataTablePager : DataTable
	{
		public DataTablePager() { }
		public DataTablePager(string name) : base(name) { }
	}

	public partial class DataSetPager : DataSet { }
}

namespace Welririx.Core.Data
{
	public enum UnionType { Distinct, Union = Distinct, Intersection }

	/// <summary>The tables a search joins; the first names the rows it lists.</summary>
	public partial class SqlBuilder
	{
		public readonly List<string> Tables = new List<string>();
		public SqlBuilder() { }
		public SqlBuilder(string provider) { }
		public Result AddTableToQuery(string productFamily, string path) { Tables.Add(path); return Result.Success; }
		/// <summary>The table of the rows: the first part of the shortest path added.</summary>
		public string MainTable { get { string p = Tables.OrderBy(t => t.Count(c => c == '.')).FirstOrDefault(); return p == null ? null : p.Split('.')[0]; } }
	}
}

namespace Welririx.Search
{
	public abstract partial class SearchApplet : ChildVisualApplet
	{
		public bool UseDistinctSelect { get; set; }

		protected DBOperativeCollection BaseWheres
		{
			get { return GetStateValue("Search.BaseWheres") as DBOperativeCollection; }
			set { SaveStateValue("Search.BaseWheres", value); }
		}

		// ---- views ----
		public Result InitView(string path) { return InitView(false, false, path, null); }
		public Result InitView(bool modal, string path) { return InitView(modal, false, path, null); }
		public Result InitView(bool modal, string path, DBOperativeCollection wheres) { return InitView(modal, false, path, wheres); }
		public Result InitView(bool modal, bool searchNow, string path) { return InitView(modal, searchNow, path, null); }

		/// <summary>Shows the search view; with searchNow the search runs at once with the given criteria.</summary>
		public Result InitView(bool modal, bool searchNow, string path, DBOperativeCollection wheres)
		{
			BaseWheres = wheres;
			Result r = modal ? OpenModalWindow(path, 750, 536) : SetViewPage(path);
			if (r.IsSuccess && searchNow && wheres != null && wheres.Count > 0) r = PerformSearch(new DBOperativeCollection(), false);
			return r;
		}

		// ---- the grid ----
		protected string GridID
		{
			get
			{
				ControlInfo g = Declared.Values.FirstOrDefault(c => c.Tag == "Grid" && c.ID == "gdSearch") ?? Declared.Values.FirstOrDefault(c => c.Tag == "Grid");
				return g == null ? "gdSearch" : g.ID;
			}
		}

		protected GridState SearchGrid
		{
			get
			{
				GridState g = GetControlValue(GridID) as GridState;
				if (g == null) SetControlValue(GridID, g = new GridState(GridID, new GridColumn[0]));
				return g;
			}
		}

		/// <summary>The criteria of the view's bound controls that have a value: text starts with it, other values equal it.</summary>
		protected DBOperativeCollection CriteriaFromControls()
		{
			DBOperativeCollection wheres = new DBOperativeCollection();
			foreach (ControlInfo c in Declared.Values.Where(x => x.Tag != "Grid" && x["Bind"] != null))
			{
				object v = GetControlValue(c.ID);
				if (c.Tag == "SearchRange" && v is string)
				{
					string[] range = ((string)v).Split('|');
					if (range[0].Trim().Length > 0) wheres.Add(new IDOperativeByCommonID("", c["Bind"], ComparisonOperator.GreaterThanOrEqual, range[0].Trim()));
					if (range.Length > 1 && range[1].Trim().Length > 0) wheres.Add(new IDOperativeByCommonID("", c["Bind"], ComparisonOperator.LessThanOrEqual, range[1].Trim()));
					continue;
				}
				if (v == null || v is bool && !(bool)v || v.ToString().Trim().Length == 0 || v is int && (int)v == 0) continue;
				wheres.Add(new IDOperativeByCommonID("", c["Bind"], v is string ? ComparisonOperator.StartsWith : ComparisonOperator.Equal, v is string ? ((string)v).Trim() : v));
			}
			return wheres;
		}

		private string TableOf(DBOperativeCollection wheres, SqlBuilder sql)
		{
			string t = sql == null ? null : sql.MainTable;
			if (t == null)
			{
				GridColumn col = SearchGrid.Columns.FirstOrDefault(c => !string.IsNullOrEmpty(c.Bind) && c.Bind.Contains("."));
				if (col != null) t = col.Bind.Split('.')[0];
			}
			if (t == null && wheres != null) t = wheres.OfType<IDOperativeByCommonID>().Select(w => w.Table).FirstOrDefault();
			return t;
		}

		// ---- searching ----
		public virtual Result PerformSearch() { return PerformSearch(new DBOperativeCollection(), false); }

		public Result PerformSearchAddingWhereOps(DBOperativeCollection wheres)
		{
			return PerformSearch(wheres, false);
		}

		/// <summary>Runs the criteria with the bound controls' (and the ones the view was opened with, unless substitute) and fills the grid.</summary>
		protected virtual Result PerformSearch(DBOperativeCollection wheres, bool substitute)
		{
			return PerformSearch(wheres, substitute, null);
		}

		public Result PerformSearch(DBOperativeCollection wheres, bool substitute, SqlBuilder sql)
		{
			DBOperativeCollection all = CriteriaFromControls();
			if (!substitute && BaseWheres != null) foreach (IDOperative w in BaseWheres) all.Add(w);
			if (wheres != null) foreach (IDOperative w in wheres) all.Add(w);
			string table = TableOf(all, sql);
			return Fill(table == null ? new List<object>() : Store.Find(table, all), table);
		}

		/// <summary>Runs each criteria collection of the list and fills the grid with the union or the intersection.</summary>
		public Result PerformSearch(ArrayList listOfWheres, SqlBuilder sql, UnionType union)
		{
			List<object> rows = null;
			string table = null;
			foreach (DBOperativeCollection list in listOfWheres)
			{
				DBOperativeCollection wheres = CriteriaFromControls();
				wheres.Add(list);
				table = table ?? TableOf(wheres, sql);
				List<object> found = table == null ? new List<object>() : Store.Find(table, wheres);
				if (rows == null) rows = found;
				else if (union == UnionType.Intersection) rows = rows.Where(r => found.Any(f => SameRow(r, f, table))).ToList();
				else rows = rows.Concat(found.Where(f => !rows.Any(r => SameRow(r, f, table)))).OrderBy(r => Convert.ToInt64(Store.GetValue(r, table + "Key") ?? 0)).ToList();
			}
			return Fill(rows ?? new List<object>(), table);
		}

		private static bool SameRow(object a, object b, string table)
		{
			return Store.ValuesEqual(Store.GetValue(a, table + "Key"), Store.GetValue(b, table + "Key"));
		}

		private Result Fill(List<object> rows, string table)
		{
			GridState grid = SearchGrid;
			DataTablePager data = new DataTablePager(table);
			foreach (GridColumn c in grid.Columns)
			{
				if (!data.Columns.Contains(c.ID)) data.Columns.Add(c.ID, typeof(object));
				if (!string.IsNullOrEmpty(c.DataField) && !data.Columns.Contains(c.DataField)) data.Columns.Add(c.DataField, typeof(object));
			}
			foreach (object row in rows)
			{
				DataRow dr = data.NewRow();
				foreach (GridColumn c in grid.Columns)
				{
					object v = GridState.ValueOf(row, c.Bind) ?? DBNull.Value;
					dr[c.ID] = v;
					if (!string.IsNullOrEmpty(c.DataField)) dr[c.DataField] = v;
				}
				data.Rows.Add(dr);
			}
			grid.ClearData();
			Result r = LoadGridData(data, grid);
			if (grid.Rows.Count == 0) OpenMessageBox("No matching records were found.");
			return r;
		}

		protected virtual Result LoadGridData(DataTablePager table, GridState gridState)
		{
			return gridState.AddData(table);
		}

		// ---- the user's actions ----
		public Result OnSearch() { return PerformSearch(); }

		/// <summary>Empties the criteria and the grid.</summary>
		public virtual Result ClearForm()
		{
			foreach (ControlInfo c in Declared.Values)
			{
				object v = GetControlValue(c.ID);
				if (c.Tag == "Grid") { GridState g = v as GridState; if (g != null) g.ClearData(); continue; }
				if (c.Tag == "Button" || c.Tag == "Label" || OnClearingControlValue(c.ID, v)) continue;
				SetControlValue(c.ID, c.Tag == "CheckBox" ? (object)false : "");
			}
			foreach (VisualDelegate d in ChildDelegates)
				foreach (ControlInfo c in d.Target.Declared.Values.Where(x => x.Tag == "EditBox")) d.Target.SetControlValue(c.ID, "");
			return Result.Success;
		}

		public Result OnClear() { return ClearForm(); }

		/// <summary>True when the applet has set the control's cleared value itself.</summary>
		protected virtual bool OnClearingControlValue(string sControlID, object objCurrentValue) { return false; }

		/// <summary>Closes the search and hands the grid, with its selected rows, to the caller.</summary>
		public Result OnSelect()
		{
			if (SearchGrid.SelectedRows.Count == 0) return new Result(1, ResultSeverity.Error, "Select a row from the grid.");
			return CloseModalView(SearchGrid);
		}

		public Result OnCancel() { return CloseModalView(); }
	}
}
