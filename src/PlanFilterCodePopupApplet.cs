using System;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Planning
{
	/// <summary>
	/// The filter-code lookup: lists the work types or occupancy types that the filter codes allow under
	/// the codes it is given (the ones the screens' saves accept), and hands the selected code back to the
	/// box that opened it.
	/// </summary>
	public class PlanFilterCodePopupApplet : ChildVisualApplet
	{
		private const string m_GRID = "gdCodes";

		protected override string PageUrl { get { return PagePath + "/PlanFilterCodePopup.aspx"; } }

		/// <summary>The codes of the group allowed under the parent code: work types of an application type, occupancy types of a work type or of an application type.</summary>
		public Result InitView(CDRFilterCodeGroupType group, string parentCode, string currentCode)
		{
			bool workTypes = group == CDRFilterCodeGroupType.AppTypeWorkType;
			return Show(workTypes ? "WorkType" : "OccupancyType", (workTypes ? "Work types" : "Occupancy types") + " of " + parentCode, currentCode,
				code => CDRUtils.ValidateFilterCode(CDRProductFamily.Planning, group, parentCode, code, CurrentUser));
		}

		/// <summary>The occupancy types allowed for the work type under the application type.</summary>
		public Result InitView(string applicationType, string workType, string currentCode)
		{
			return Show("OccupancyType", "Occupancy types of " + applicationType + " / " + workType, currentCode,
				code => CDRUtils.ValidateAppTypeWorkTypeOccTypeFilterCode(CDRProductFamily.Planning, applicationType, workType, code, CurrentUser));
		}

		private Result Show(string table, string title, string currentCode, Func<string, bool> allowed)
		{
			Result res = OpenModalWindow(PageUrl, 500, 400, title);
			SetControlValue("lblCriteria", title);
			GridState grid = (GridState)GetControlValue(m_GRID);
			grid.ClearData();
			grid.AddItems(Store.Find(table, null).Where(r => allowed(Convert.ToString(Store.GetValue(r, "Code")))).ToList());
			grid.SelectedKey = currentCode;
			return res;
		}

		/// <summary>Returns the selected code to the caller.</summary>
		public Result OnSelect()
		{
			GridState grid = (GridState)GetControlValue(m_GRID);
			if (grid.SelectedRows.Count == 0) return new Result(1, ResultSeverity.Error, "Select a code from the list.");
			return CloseModalView(Convert.ToString(grid.SelectedKey));
		}

		public Result OnCancel() { return CloseModalView(); }
	}
}
