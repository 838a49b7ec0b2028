/*
 * Sets one entered value on each detail selected in the grid of an application's details, updating
 * each detail in turn. The application comes in through InitView and is kept as a component until
 * the save.
 */
using System;
using System.Linq;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Planning
{
	/// <summary>Enters the value of the selected details of an application and saves each (its change logged).</summary>
	public class PlanApplicationDetailApplet : ChildVisualApplet
	{
		private const string m_APPL = "PlanningApplication";

		protected override string PageUrl { get { return PagePath + "/PlanApplicationDetail.aspx"; } }

		public Result InitView(IPlanningApplication app)
		{
			CompList.Add(app, m_APPL);
			return OpenModalWindow(PageUrl, 600, 436, "Edit Detail");
		}

		public Result OnDetailSave()
		{
			GridState grid = (GridState)GetControlValue("gDetails");
			// Selection is checked before the page's validators run, so an empty grid only shows
			// this message.
			if (grid.SelectedRows.Count == 0) return OpenMessageBox("Select the detail to change.");
			if (!ValidatePageControls()) return Result.Success;
			IPlanningApplication app = (IPlanningApplication)CompList.GetByID(m_APPL);
			foreach (GridState.GridRow row in grid.SelectedRows)
			{
				// First throws if no detail of the application has the row's key.
				IApplicationDetail detail = app.ApplicationDetails.Cast<IApplicationDetail>().First(d => d.ApplicationDetailKey == Converter.CastToInt(row.Key));
				// Every selected detail gets the same entered value, trimmed.
				detail.Value = Converter.CastToString(GetControlValue("ebDetailValue")).Trim();
				Result result = detail.Update();
				// The loop stops at the first failed update, and details updated before it keep
				// their new value.
				if (!result.IsSuccess) return result;
			}
			return CloseView(true);
		}

		public Result OnDetailClose() { return CloseView(); }
	}
}
