// Stand-in for the host's review screens (see README.md): the Record Review Results screen of
// another module, which embeds the conditions grid of the application reviewed.
using Welririx.Core;
using Welririx.Core.Data;

namespace Welririx.UI.Web.Host
{
	public partial class ReviewResultsApplet : ChildVisualApplet
	{
		public override Result InitView()
		{
			SetControlValue("ebApplicationNumber", "");
			return SetViewPage("/Host/ReviewResults.aspx");
		}

		public Result InitView(string applicationNumber)
		{
			Result r = InitView();
			SetControlValue("ebApplicationNumber", applicationNumber);
			Result loaded = OnLoadApplication();
			if (!loaded.IsSuccess) OpenMessageBox(loaded.Description);
			return r;
		}

		/// <summary>Embeds the conditions of the planning application of that number.</summary>
		public Result OnLoadApplication()
		{
			foreach (VisualDelegate d in ChildDelegates.ToArray()) RemoveChild(d.AppletID);
			DBOperativeCollection w = new DBOperativeCollection();
			w.Add(new IDOperativeByCommonID("CDR.Planning", "PlanningApplication.ApplicationNumber", ComparisonOperator.Equal, GetControlValue("ebApplicationNumber").ToString().Trim()));
			object app = Store.Find("PlanningApplication", w).Count == 0 ? null : Store.Find("PlanningApplication", w)[0];
			if (app == null) return new Result(1, ResultSeverity.Error, "No planning application has that number.");
			return AddChildAppletEx(Store.GetValue(app, "PlanningApplicationKey"), "Welririx.CDR.Planning.PlanConditionGridApplet", "uccConditions");
		}
	}
}
