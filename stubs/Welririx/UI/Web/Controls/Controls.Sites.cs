// Stand-in for the Welririx host framework (see README.md): what the change applicants, change
// site and external information applets set on their controls: drop-down items added at run
// time, required drop-downs, grids filled from a data table, container styles.
using System;
using System.Data;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Data.Paging;

namespace Welririx.UI.Web.Controls
{
	public partial class DropDownBox
	{
		public string DefaultValue { get { return SelectedValue; } set { SelectedValue = value; } }
		public bool Required { get; set; }
		public bool IsVisible { get { return Visible; } set { Visible = value; } }
		public Result AddItem(DropDownItem item) { Controls.Add(item); return Result.Success; }
	}

	public partial class DropDownItem
	{
		public string Image { get; set; }
	}

	public partial class Button
	{
		private bool validates = true;
		/// <summary>Whether pressing the button checks the page's required controls first.</summary>
		public bool ValidatesPageControls { get { return validates; } set { validates = value; } }
	}

	public partial class UserControlContainer
	{
		private readonly AttributeCollection attributes = new AttributeCollection(new StateBag());
		public CssStyleCollection Style { get { return attributes.CssStyle; } }
	}

	public partial class Grid
	{
		private DataTable pending;
		/// <summary>The applet whose grid state a grid found outside a rendered page fills.</summary>
		internal VisualApplet Owner;
		public bool UseBindForId { get; set; }

		/// <summary>Adds the table's rows to the grid: to its applet's grid state, else when the page shows it.</summary>
		public Result AddData(DataTable table)
		{
			GridState state = State ?? (Owner == null ? null : Owner.GetControlValue(ID) as GridState);
			if (state == null) { pending = table; return Result.Success; }
			state.ClearData();
			return state.AddData(table);
		}

		private void ShowPending()
		{
			if (pending == null || State == null) return;
			State.ClearData();
			State.AddData(pending);
			pending = null;
		}
	}
}

namespace Welririx.Core.Data.Paging
{
	public partial class DataSetPager
	{
		/// <summary>The pager's tables, as DataTablePagers.</summary>
		public new PagerTables Tables { get { return new PagerTables(this); } }

		public partial class PagerTables
		{
			private readonly DataSet set;
			public PagerTables(DataSet set) { this.set = set; }
			public int Count { get { return set.Tables.Count; } }
			public DataTablePager this[int index] { get { return (DataTablePager)set.Tables[index]; } }
			public void Add(DataTablePager table) { set.Tables.Add(table); }
		}
	}
}
