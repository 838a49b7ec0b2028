// Stand-in for the Welririx host framework (see README.md): applet members that the status,
// milestone and application-information screens call.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using Welririx.Core;
using Welririx.UI.Web.Controls;

namespace Welririx.UI.Web
{
	/// <summary>A page of an applet and the business object it shows (for zooming back to it).</summary>
	public partial class BusObjPageItem
	{
		public string Page, Moniker, ComponentId;
		public BusObjPageItem(string page, string moniker, string componentId) { Page = page; Moniker = moniker; ComponentId = componentId; }
	}

	public partial class BusObjPageCollection : List<BusObjPageItem> { }

	public abstract partial class VisualApplet
	{
		/// <summary>The navigation bar's Close: closes the applet, back to the screen that opened it.</summary>
		public Result OnNavigationClose() { return CloseView(); }

		public virtual Result GetMainBusObjPageCollection(out BusObjPageCollection busObjColl)
		{
			busObjColl = new BusObjPageCollection();
			return Result.Success;
		}
	}
}

namespace Welririx.UI.Web.Controls
{
	public partial class EditBox
	{
		public string Value { get { return Text; } set { Text = value; } }
	}

	public partial class GridColumn
	{
		public bool UseHTMLEditor { get; set; }
	}

	/// <summary>Columns of the sub-rows of a grid, joined to the rows by PrimaryColumn.</summary>
	public partial class GridSubColumnBind : GridColumn
	{
		public string PrimaryColumn;
		public new readonly List<GridColumn> Columns = new List<GridColumn>();
		public void AddStyleColumn() { }
	}

	/// <summary>The grid's data calls go to its state, which the applet keeps.</summary>
	public partial class Grid
	{
		public DataTable SubDataSource { get { return RowState.SubDataSource; } set { RowState.SubDataSource = value; } }
		public Result SetRowForeground(object rowKey, Color color) { return RowState.SetRowForeground(rowKey, color); }
		public Result SetCellForeground(object rowKey, string columnId, Color color) { return RowState.SetCellForeground(rowKey, columnId, color); }
		public Result SetRowBackground(object rowKey, Color color) { return Result.Success; }
		public Result SetRowStyle(object rowKey, bool bold, bool italic, bool underline) { return Result.Success; }
	}
}

namespace Welririx.Core
{
	public static partial class Converter
	{
		public static int CastToInt(object o) { return (int)Data.Store.ConvertTo(o, typeof(int)); }
	}

	public static partial class ServerApplication
	{
		public static object NewComponent(Type type, object key = null, object user = null) { return NewComponent(type.FullName, key, user); }
	}
}

namespace Welririx.Search
{
	public abstract partial class SearchApplet
	{
		/// <summary>True when the search shows its results in the window (the stand-in always does).</summary>
		public bool SearchPerformToWindow { get; set; }
		protected virtual string PageUrl { get { return ViewPage; } }
	}
}
