using Welririx.Core;

namespace Welririx.CDR.Planning
{
	/// <summary>The viewer's Fees tab: filled by its rule as the other tabs are; its Pay Fees link.</summary>
	public partial class PlanApplicationViewerApplet
	{
		/// <summary>
		/// keys[0] is the tab id passed to FillTab and AddTabId, and it must be a string. The
		/// access result is added to the fill result, so a failure in either one is returned.
		/// </summary>
		public Result Rule_swpFees(params object[] keys)
		{
			Result hr = Result.Success;
			ClearStateValue("BoolOnParentTab");
			this.SaveStateValue("CurrentTab", "Fees");
			hr = FillTab(TabDecorator + "tpApplInfo", (string)keys[0], PagePath + "/PlanApplViewerTabFees.ascx");
			AddTabId("Fees", (string)keys[0], "Rule_swpFees");
			hr = hr + SetAccessOnFeesArea();
			return hr;
		}

		public Result OnPayFees()
		{
			IPlanningApplication app = (IPlanningApplication)CompList.GetByID(m_APPL);
			// The pay applet opens only for a loaded application whose key is above 1, with
			// UpdateFees as its callback. Otherwise nothing opens and Success is returned.
			return app != null && app.PlanningApplicationKey > 1 ? CallChildApplet("Welririx.CDR.Planning.PlanFeePayApplet", UpdateFees, app.PlanningApplicationKey) : Result.Success;
		}
	}
}
