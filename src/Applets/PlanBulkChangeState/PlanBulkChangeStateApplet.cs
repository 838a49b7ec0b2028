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
			SaveStateValue(m_KEYS, keys);
			return OpenModalWindow(PageUrl, 600, 366, "Bulk Change State");
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue(m_KEYS);
		}

		public Result OnBulkChangeStateSave()
		{
			string code = Converter.CastToString(GetControlValue("ddbApplicationState")).Trim();
			IProcessState state = new ProcessState { Code = code };
			Result found = code.Length == 0 ? Result.NoDataFound : state.LoadByID();
			if (found.IsNoDataFound) return SetValidationMessage("ddbApplicationState", "Choose the state to move the applications to.");
			if (!ValidatePageControls()) return Result.Success;

			Result result = Result.Success;
			int moved = 0;
			foreach (int key in (int[])GetStateValue(m_KEYS) ?? new int[0])
			{
				IPlanningApplication app = (IPlanningApplication)NewComponent("Welririx.CDR.Planning.PlanningApplication");
				app.PlanningApplicationKey = key;
				Result r = app.LoadByKey();
				if (!r.IsSuccess || r.IsNoDataFound) continue;
				r = app.ChangeProcessState(state, Converter.CastToString(GetControlValue("ebStateReason")), Converter.CastToString(GetControlValue("HTMLStatusLogComments")));
				if (r.IsSuccess) moved++;
				result += r;
			}
			if (!result.IsSuccess) return result;
			CallParentDelegate("PerformSearch");
			CallParentDelegate("OpenMessageBox", moved + " application(s) moved to the state " + state.Description + ".");
			return CloseModalView(true);
		}

		public Result OnBulkChangeStateClose() { return CloseModalView(false); }
	}
}
