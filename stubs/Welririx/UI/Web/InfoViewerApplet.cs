// Stand-in for the Welririx host framework (see README.md): the info viewer, an applet that
// shows one record of a list of keys with next/previous and tab pages, and the browser
// detail applet, an info viewer embedded in another view.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;

namespace Welririx.UI.Web
{
	public enum PageValidationMode { Normal, Modal, Silent, DeferredValidation }

	public abstract partial class InfoViewerApplet : ContainedVisualApplet
	{
		public PageValidationMode PageValidationMode { get; set; }
		public bool IsClean { get; set; }

		/// <summary>The keys the viewer steps through and the one shown.</summary>
		protected List<object> InfoKeys
		{
			get { return (List<object>)GetStateValue("InfoKeys") ?? new List<object>(); }
			set { SaveStateValue("InfoKeys", value); }
		}

		protected int InfoIndex
		{
			get { return GetStateValue("InfoIndex") == null ? 0 : (int)GetStateValue("InfoIndex"); }
			set { SaveStateValue("InfoIndex", value); }
		}

		/// <summary>
		/// Keeps the keys to view and the component they load. A list of keys is stepped through as
		/// given; with one key the viewer steps through the stored records of the component's kind.
		/// </summary>
		public virtual Result InitInfoViewer(object keys, string compId)
		{
			List<object> list = new List<object>();
			object k = UnwrapArray(keys);
			if (keys is IEnumerable && !(keys is string)) foreach (object o in (IEnumerable)keys) list.Add(o);
			else if (k != null) list.Add(k);
			int index = 0;
			Component comp = CompList.GetByID(compId) as Component;
			if (list.Count == 1 && comp != null)
			{
				List<object> all = Welririx.Core.Data.Store.Table(comp.StoreTable).Select(r => Welririx.Core.Data.Store.GetValue(r, comp.StoreKeyField))
					.OrderBy(x => Convert.ToInt64(x)).ToList();
				int at = all.FindIndex(x => Convert.ToString(x) == Convert.ToString(list[0]));
				if (at >= 0) { list = all; index = at; }
			}
			InfoKeys = list;
			InfoIndex = index;
			SaveStateValue("InfoCompID", compId);
			return Result.Success;
		}

		/// <summary>The one element of a one-element array, else the object itself.</summary>
		public static object UnwrapArray(object o)
		{
			object[] a = o as object[];
			return a != null && a.Length == 1 ? UnwrapArray(a[0]) : o;
		}

		/// <summary>Loads the viewed component with the key.</summary>
		protected Result LoadInfoKey(object key)
		{
			IComponent comp = CompList.GetByID((string)GetStateValue("InfoCompID")) as IComponent;
			if (comp == null || key == null) return Result.NoDataFound;
			Component c = comp as Component;
			if (c != null) { c.Clear(); c.PrimaryKey = Convert.ToInt32(key); }
			return comp.LoadByKey();
		}

		/// <summary>Shows the previous record: val is its key, empty when there is none.</summary>
		public virtual Result InfoPreviousButtonClicked(object val, bool windowClosed)
		{
			if (val == null || val.ToString().Length == 0) return Result.Success;
			InfoIndex = Math.Max(0, InfoIndex - 1);
			return LoadInfoKey(val);
		}

		/// <summary>Shows the next record: val is its key, empty when there is none.</summary>
		public virtual Result InfoNextButtonClicked(object val, bool windowClosed)
		{
			if (val == null || val.ToString().Length == 0) return Result.Success;
			InfoIndex = Math.Min(InfoKeys.Count - 1, InfoIndex + 1);
			return LoadInfoKey(val);
		}

		/// <summary>The navigation bar's Previous button.</summary>
		public Result OnInfoPrevious()
		{
			List<object> keys = InfoKeys;
			if (InfoIndex <= 0 || keys.Count == 0) { OpenMessageBox("This is the first record."); return Result.Success; }
			return InfoPreviousButtonClicked(keys[InfoIndex - 1], false);
		}

		/// <summary>The navigation bar's Next button.</summary>
		public Result OnInfoNext()
		{
			List<object> keys = InfoKeys;
			if (InfoIndex >= keys.Count - 1) { OpenMessageBox("This is the last record."); return Result.Success; }
			return InfoNextButtonClicked(keys[InfoIndex + 1], false);
		}

		/// <summary>Writes the components' values to the view: the host shows bound values on each render.</summary>
		public Result ToWindow(object data) { return Result.Success; }

		/// <summary>Saves the viewed component.</summary>
		public Result DefaultSaveRule()
		{
			IComponent comp = CompList.GetByID((string)GetStateValue("InfoCompID")) as IComponent;
			return comp == null ? Result.Success : comp.Save();
		}
	}

	public abstract partial class BrowserDetailApplet : ContainedVisualApplet
	{
		public int PrimaryKey { get; set; }
	}

	public partial interface IPageCommands
	{
		string ViewPage { get; }
	}

	public partial class PageCommands
	{
		/// <summary>The applet's current view.</summary>
		public string ViewPage { get { return Owner == null ? "" : Owner.ViewPage ?? ""; } }
	}

	public abstract partial class VisualApplet
	{
		public Result SetControlAttribute(string id, string attribute, string value, bool on) { return Page.AddCommand(new CmdSetControlAttribute(id, attribute, on ? value : "")); }
	}
}
