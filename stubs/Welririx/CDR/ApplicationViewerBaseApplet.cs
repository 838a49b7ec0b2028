// Stand-in for the host's common CDR applet bases (see README.md): the viewer of an
// application: header, tab pages (each swapped in by its applet rule), next/previous through
// the viewed keys, reload, and the access and constraint helpers the viewers share.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Utility.E1.UI { internal class NamespaceMarker { } }

namespace Welririx.CDR
{
	/// <summary>A tab the viewer has shown: the id of its page and the rule that fills it.</summary>
	[Serializable]
	public partial struct TabStruct
	{
		public string ClientId;
		public string Rule;
		public TabStruct(string clientId, string rule) { ClientId = clientId; Rule = rule; }
	}

	public abstract partial class ApplicationViewerBaseApplet : InfoViewerApplet
	{
		public bool HasViewAccess
		{
			get { return GetStateValue("HasViewAccess") is bool && (bool)GetStateValue("HasViewAccess"); }
			set { SaveStateValue("HasViewAccess", value); }
		}

		/// <summary>The tabs shown so far, by title.</summary>
		public HybridDictionary TabIds
		{
			get { HybridDictionary d = GetStateValue("TabIds") as HybridDictionary; if (d == null) SaveStateValue("TabIds", d = new HybridDictionary()); return d; }
			set { SaveStateValue("TabIds", value); }
		}

		/// <summary>The prefix of the tab pane's controls' ids.</summary>
		public string TabDecorator
		{
			get { return (string)GetStateValue("TabDecorator") ?? ""; }
			set { SaveStateValue("TabDecorator", value); }
		}

		/// <summary>The prefix of the header's controls' ids.</summary>
		public string DecoratorTabPane
		{
			get { return (string)GetStateValue("DecoratorTabPane") ?? ""; }
			set { SaveStateValue("DecoratorTabPane", value); }
		}

		public bool UseDefaultTab
		{
			get { return GetStateValue("UseDefaultTab") is bool && (bool)GetStateValue("UseDefaultTab"); }
			set { SaveStateValue("UseDefaultTab", value); }
		}

		public string CurrentFeesSubtab
		{
			get { return (string)GetStateValue("CurrentFeesSubtab") ?? ""; }
			set { SaveStateValue("CurrentFeesSubtab", value); }
		}

		public bool UseCDRBilling
		{
			get { return GetStateValue("UseCDRBilling") is bool && (bool)GetStateValue("UseCDRBilling"); }
			set { SaveStateValue("UseCDRBilling", value); }
		}

		/// <summary>Swaps a view into a container, then runs the applet's initial load for that container, as the host does when the view loads.</summary>
		public new Result SwapView(string containerId, string path)
		{
			Result r = base.SwapView(containerId, path);
			return r.IsSuccess ? r + InitialLoad(containerId) : r;
		}

		/// <summary>The initial load of a view swapped into a container: the viewer's own rules do the work.</summary>
		protected override Result InitialLoad(string id) { return id == null ? InitialLoad() : Result.Success; }

		/// <summary>Records a shown tab: its title, page and rule; it becomes the pane's current tab.</summary>
		public Result AddTabId(string title, string clientId, string rule)
		{
			TabIds[title] = new TabStruct(clientId, rule);
			string pane = (string)GetStateValue("InfoTabPane");
			if (pane != null) SetControlValue(pane, title);
			return Result.Success;
		}

		protected virtual Result SetHeaderAreaText() { return Result.Success; }
		protected virtual Result SetAccessOnFeesArea() { return Result.Success; }
		protected virtual Result SetAccessFromApType(TabPane tp) { return Result.Success; }
		protected virtual IApplication GetCDRApplicationObject() { return null; }

		/// <summary>Reloads the viewed record and shows it again.</summary>
		public virtual Result OnApplicationReload(params object[] keys)
		{
			IComponent comp = CompList.GetByID((string)GetStateValue("InfoCompID")) as IComponent;
			return comp == null ? Result.Success : comp.LoadByKey();
		}

		/// <summary>Deletes the components whose keys the grid's rows deleted.</summary>
		protected virtual Result DeleteGridRows(GridState gs)
		{
			Result r = Result.Success;
			foreach (GridState.GridRow row in gs.Rows.Where(x => gs.DeletedKeys.Contains(x.Key)).ToList())
			{
				IComponent c = row.DataItem as IComponent;
				if (c != null) r += c.Delete();
			}
			return r;
		}

		/// <summary>The constraints (application requirements) of a milestone.</summary>
		public T GetConstraints<T>(int milestoneKey) where T : IComponentCollection
		{
			T list = NewComponent<T>();
			Store.SetValue(list, "Milestone", milestoneKey);
			list.Load();
			return list;
		}

		/// <summary>Loads the billing account of the application into the component "Account", when there is one.</summary>
		public Result SetAccountNumber(int account)
		{
			IComponent acc = CompList.GetByID("Account") as IComponent;
			if (acc == null || account <= 1) return Result.Success;
			((Component)acc).PrimaryKey = account;
			return acc.LoadByKey();
		}

		public string GetResponsibleAccountHolderName() { return ""; }

		public Result ShowHideRespAccountHolderGridColumn(GridState grid, ICommonApplicationType type, string primaryColumnId, string accountHolderColumnId)
		{
			if (grid == null) return Result.Success;
			GridColumn c = grid.Columns.FirstOrDefault(x => x.ID == accountHolderColumnId);
			if (c != null) c.Visible = UseCDRBilling;
			return Result.Success;
		}

		/// <summary>The search group box of the viewer's search page registers its criteria; the stand-in reads them from the control values.</summary>
		public Result RegisterSearchGB() { return Result.Success; }
		public Result CollapseSearchGB() { return Result.Success; }

		/// <summary>Gives the embedded child applets the reloaded record.</summary>
		public Result ToChildApplets()
		{
			Result r = Result.Success;
			foreach (VisualDelegate d in ChildDelegates.ToList())
				if (AppletHost.FindMethod(d.Target, "OnParentReload", new object[0]) != null) r += CallChildApplet(d, "OnParentReload");
			return r;
		}
	}
}
