using System;
using System.Collections;
using Welririx.Core;
using Welririx.UI.Web;

namespace Welririx.CDR.Planning
{
	/// <summary>
	/// Moves the planning applications chosen in the bulk change state search to the process
	/// state picked from the list, with the reason and comments; the search then lists them again.
	/// </summary>
	public class PlanBulkChangeStateApplet : ChildVisualApplet
	{
		private const string m_KEYS = "BulkChangeStateKeys";

		protected override string PageUrl { get { return PagePath + "/PlanBulkChangeState.aspx"; } }

		public Result InitView(int[] keys)
		{
			// The keys go into state because the modal page posts back to OnBulkChangeStateSave,
			// which reads them under the same name.
			SaveStateValue(m_KEYS, keys);
			return OpenModalWindow(PageUrl, 600, 366, "Bulk Change State");
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			// The keys are dropped with the rest of the state, so a reopened dialog never acts on
			// an earlier selection.
			ClearStateValue(m_KEYS);
		}

		/// <summary>Moves each application to the chosen milestone of its type's process, logging the reason and comments.</summary>
		public Result OnBulkChangeStateSave()
		{
			string code = Converter.CastToString(GetControlValue("ddbApplicationState")).Trim();
			if (code.Length == 0) return SetValidationMessage("ddbApplicationState", "Choose the state to move the applications to.");
			if (!ValidatePageControls()) return Result.Success;

			PlanningApplication chosen = new PlanningApplication { User = CurrentUser };
			chosen.ProcessState.Code = code;
			chosen.PlanApplicationStatus.Code = "";
			StatusLog log = new StatusLog { Comments = (Converter.CastToString(GetControlValue("ebStateReason")) + " " + Converter.CastToString(GetControlValue("HTMLStatusLogComments"))).Trim() };
			// A missing key list becomes an empty array, so the update always gets a list and
			// never null.
			Result result = chosen.UpdateStatusMilestoneForMultipleApplications(new ArrayList((int[])GetStateValue(m_KEYS) ?? new int[0]), log, false);
			CallParentDelegate("PerformSearch"); // the ones that moved are listed so, also when another failed
			if (!result.IsSuccess) return result;
			return CloseModalView(true);
		}

		public Result OnBulkChangeStateClose() { return CloseModalView(false); }
	}
}
