/*
 * Changes the status of many planning conditions at once. Open builds the list either from
 * condition keys or from all the conditions of given applications, keeps it as a component and
 * fills the grid. The save changes each selected condition, gathers the keys of their applications
 * and, if the flag saved in state asks for it, calls ProcessNextState on each of them. It closes
 * with "Update" and those keys.
 */
using System;
using System.Collections;
using System.Linq;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Planning
{
	/// <summary>
	/// Changes the status of several planning conditions at once: the ones given (family
	/// PlanningCondition, keys of conditions, listed selected), or the ones chosen among the conditions
	/// of the given applications (keys of applications). It closes with "Update" and the applications
	/// changed; asked to, it lets each of them move on itself.
	/// </summary>
	public class PlanConditionStatusChangeApplet : ChildVisualApplet
	{
		private const string m_CONDITIONS = "PlanningConditions";
		private const string m_NEXTSTATE = "ProcessNextState";

		protected override string PageUrl { get { return PagePath + "/PlanConditionStatusChange.aspx"; } }

		/// <summary>
		/// Keys given as an array never move the applications on.
		/// </summary>
		public Result InitView(CDRProductFamily family, int[] keys) { return Open(family, keys, false); }

		public Result InitView(CDRProductFamily family, ArrayList keys, bool processNextState) { return Open(family, keys, processNextState); }

		private Result Open(CDRProductFamily family, IEnumerable keys, bool processNextState)
		{
			PlanningConditionCollection conditions = new PlanningConditionCollection();
			foreach (object key in keys)
			{
				// The family decides what a key means: a condition's key for PlanningCondition,
				// otherwise an application's key.
				if (family == CDRProductFamily.PlanningCondition)
				{
					PlanningCondition condition = new PlanningCondition { PlanningConditionKey = Converter.CastToInt(key), User = CurrentUser };
					Result loaded = condition.LoadByKey();
					// Conditions that fail to load or are not found are left out without an error.
					if (loaded.IsSuccess && !loaded.IsNoDataFound) conditions.Add(condition);
					continue;
				}
				PlanningConditionCollection ofApplication = new PlanningConditionCollection { PlanningApplication = Converter.CastToInt(key) };
				ofApplication.Load();
				foreach (PlanningCondition condition in ofApplication) { condition.User = CurrentUser; conditions.Add(condition); }
			}
			CompList.Add(conditions, m_CONDITIONS);
			SaveStateValue(m_NEXTSTATE, processNextState);
			Result result = OpenModalWindow(PageUrl, 700, 436, "Change Planning Condition Status");
			// The grid is filled after the window is opened, and rows are all preselected only
			// when conditions were given directly.
			GridState grid = (GridState)GetControlValue("gPlanConds");
			grid.AddItems(conditions);
			if (family == CDRProductFamily.PlanningCondition) grid.SelectedRows.AddRange(grid.Rows);
			return result;
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue(m_NEXTSTATE);
		}

		/// <summary>Moves the selected conditions to the chosen status, with the comments.</summary>
		public Result OnStatusChangeSave()
		{
			GridState grid = (GridState)GetControlValue("gPlanConds");
			// The selection is checked before the validators run.
			if (grid.SelectedRows.Count == 0) return OpenMessageBox(LoadLocalString("NoSelectedPlanningConditions"));
			if (!ValidatePageControls()) return Result.Success;

			string code = Converter.CastToString(GetControlValue("ddStatus"));
			string comments = Converter.CastToString(GetControlValue("hcStatusComments"));
			IPlanningConditionCollection conditions = (IPlanningConditionCollection)CompList.GetByID(m_CONDITIONS);
			ArrayList applications = new ArrayList();
			foreach (GridState.GridRow row in grid.SelectedRows)
			{
				PlanningCondition condition = conditions.Cast<PlanningCondition>().First(c => c.PlanningConditionKey == Converter.CastToInt(row.Key));
				Result changed = condition.ChangeStatus(code, comments);
				// Changing stops at the first failure, which is returned without closing;
				// conditions already changed keep their new status.
				if (!changed.IsSuccess) return changed;
				// Each application's key is gathered once; conditions of applications 5, 5 and 7
				// give [5, 7].
				if (!applications.Contains(condition.PlanningApplication.PlanningApplicationKey)) applications.Add(condition.PlanningApplication.PlanningApplicationKey);
			}
			if ((bool)GetStateValue(m_NEXTSTATE))
				foreach (int key in applications)
				{
					// Each application is moved on by a new instance that holds only its key and
					// the user.
					Result moved = new PlanningApplication { PlanningApplicationKey = key, User = CurrentUser }.ProcessNextState();
					if (!moved.IsSuccess) return moved;
				}
			// The caller gets "Update" and the keys of the applications changed.
			return CloseView("Update", applications);
		}

		public Result OnStatusChangeClose() { return CloseView(); }
	}
}
