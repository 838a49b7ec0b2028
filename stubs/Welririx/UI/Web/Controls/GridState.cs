// Stand-in for the Welririx host framework (see README.md): the data and selection of a grid,
// kept as the grid control's value in the applet's control values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Data;

namespace Welririx.UI.Web.Controls
{
	[Serializable]
	public partial class GridState
	{
		public partial class GridCell
		{
			public GridColumn Column;
			public object Value;
			public bool Visible = true;
			public Color ForeColor = Color.Empty;
		}

		public partial class GridRow
		{
			public readonly GridCellCollection Cells = new GridCellCollection();
			public DataRow DataRow;
			public object DataItem;
			public Color ForeColor = Color.Empty;
			public GridState Owner;

			public GridCell this[string columnId] { get { return Cells.FirstOrDefault(c => string.Equals(c.Column.ID, columnId, StringComparison.OrdinalIgnoreCase)); } }
			public object Key { get { GridCell c = Owner == null || Owner.KeyColumn == null ? Cells.FirstOrDefault() : this[Owner.KeyColumn.ID]; return c == null ? null : c.Value; } }
		}

		public partial class GridRowCollection : List<GridRow> { }

		/// <summary>A row's cells; a cell is also found by its column's id or binding.</summary>
		public partial class GridCellCollection : List<GridCell>
		{
			public GridCell this[string column] { get { return this.FirstOrDefault(c => string.Equals(c.Column.ID, column, StringComparison.OrdinalIgnoreCase) || string.Equals(c.Column.Bind, column, StringComparison.OrdinalIgnoreCase)); } }
		}

		public string ID;
		public readonly List<GridColumn> Columns = new List<GridColumn>();
		public readonly GridRowCollection Rows = new GridRowCollection();
		public readonly GridRowCollection SelectedRows = new GridRowCollection();
		public readonly GridRowCollection AddedRows = new GridRowCollection();
		public readonly GridRowCollection UpdatedRows = new GridRowCollection();
		public readonly ArrayList DeletedKeys = new ArrayList();
		public DataTable SubDataSource;
		public bool Visible = true;
		public bool CanAdd, CanEdit, CanDelete;
		public Color ForeColor = Color.Empty;
		public string Style = "";

		public GridState() { }
		public GridState(string id, IEnumerable<GridColumn> columns) { ID = id; Columns.AddRange(columns); }

		public GridState State { get { return this; } }

		/// <summary>The column whose value is a row's key: the one marked Key, else the first whose binding ends in Key, else the first.</summary>
		public GridColumn KeyColumn
		{
			get
			{
				return Columns.FirstOrDefault(c => c.Key) ?? Columns.FirstOrDefault(c => (c.Bind ?? c.ID ?? "").EndsWith("Key", StringComparison.OrdinalIgnoreCase)) ?? Columns.FirstOrDefault();
			}
		}

		public object SelectedKey
		{
			get { return SelectedRows.Count == 0 ? null : SelectedRows[0].Key; }
			set { SelectedRows.Clear(); SelectedRows.AddRange(Rows.Where(r => Store.ValuesEqual(r.Key, value) || Convert.ToString(r.Key) == Convert.ToString(value))); }
		}

		internal GridRow NewRow()
		{
			GridRow row = new GridRow { Owner = this };
			foreach (GridColumn c in Columns) row.Cells.Add(new GridCell { Column = c });
			return row;
		}

		/// <summary>Adds the rows of a table: each column takes the table's column named by its id, data field or binding.</summary>
		public Result AddData(DataTable table)
		{
			if (table == null) return Result.Success;
			foreach (DataRow dr in table.Rows)
			{
				GridRow row = NewRow();
				row.DataRow = dr;
				foreach (GridCell cell in row.Cells)
				{
					string name = new[] { cell.Column.ID, cell.Column.DataField, cell.Column.Bind }.FirstOrDefault(n => !string.IsNullOrEmpty(n) && table.Columns.Contains(n));
					if (name != null) cell.Value = dr[name] is DBNull ? null : dr[name];
				}
				Rows.Add(row);
			}
			return Result.Success;
		}

		/// <summary>Adds one row an item: each column takes the value its binding names on the item.</summary>
		public Result AddItems(IEnumerable items)
		{
			foreach (object item in items)
			{
				GridRow row = NewRow();
				row.DataItem = item;
				foreach (GridCell cell in row.Cells) cell.Value = ValueOf(item, cell.Column.Bind);
				Rows.Add(row);
			}
			return Result.Success;
		}

		/// <summary>The value of a binding path on an item; a first part that names the item's table is left out.</summary>
		public static object ValueOf(object item, string bind)
		{
			if (string.IsNullOrEmpty(bind) || item == null) return null;
			object v = Store.GetPath(item, bind);
			int dot = bind.IndexOf('.');
			if (v == null && dot > 0) v = Store.GetPath(item, bind.Substring(dot + 1));
			return v;
		}

		public Result ClearData()
		{
			Rows.Clear(); SelectedRows.Clear(); AddedRows.Clear(); UpdatedRows.Clear(); DeletedKeys.Clear();
			return Result.Success;
		}

		public Result Refresh(bool dataChanged) { return Result.Success; }

		private GridRow FindRow(object key)
		{
			return Rows.FirstOrDefault(r => ReferenceEquals(r.DataRow, key) || Convert.ToString(r.Key) == Convert.ToString(key));
		}

		public Result SetRowForeground(object rowKey, Color color)
		{
			GridRow r = FindRow(rowKey);
			if (r != null) r.ForeColor = color;
			return Result.Success;
		}

		public Result SetCellForeground(object rowKey, string columnId, Color color)
		{
			GridRow r = FindRow(rowKey);
			GridCell c = r == null ? null : r[columnId];
			if (c != null) c.ForeColor = color;
			return Result.Success;
		}

		public Result SetCellValue(object rowKey, GridColumn column, object value)
		{
			GridRow r = FindRow(rowKey);
			GridCell c = r == null ? null : r[column.ID];
			if (c != null) c.Value = value;
			return Result.Success;
		}
	}
}
