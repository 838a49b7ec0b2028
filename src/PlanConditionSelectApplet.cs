/*
 * Lists the condition types of an application's type and adds one condition to the application for
 * each type selected. InitView loads the application to find its type, and keeps its key and the
 * create permission in state for the add. The add reloads the application by that key and adds the
 * conditions one by one. Cleanup clears both state values.
 */
using System;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Planning
{
	/// <summary>
	/// Adds planning conditions to an application from the list of its type's condition types: one
	/// condition of each type selected, its text the type's description.
	/// </summary>
	public class PlanConditionSelectApplet : ChildVisualApplet
	{
		private const string m_TYPES = "ConditionTypes";
		private const string m_APPLKEY = "PlanningApplicationKey";
		private const string m_CANCREATE = "CanCreate";

		protected override string PageUrl { get { return PagePath + "/PlanConditionSelect.aspx"; } }

		public Result InitView(CDRProductFamily family, int planningApplicationKey, bool canCreate)
		{
			PlanningApplication app = new PlanningApplication { PlanningApplicationKey = planningApplicationKey, User = CurrentUser };
			Result result = app.LoadByKey();
			if (!result.IsSuccess || result.IsNoDataFound) return new Result(1, ResultSeverity.Error, "The planning application was not found.");
			// The collection is filtered to the application's own type before it loads.
			ConditionTypeCollection types = new ConditionTypeCollection { ApplicationType = app.ApplicationType.ApplicationTypeKey };
			types.Load();
			CompList.Add(types, m_TYPES);
			SaveStateValue(m_APPLKEY, planningApplicationKey);
			SaveStateValue(m_CANCREATE, canCreate);
			return OpenModalWindow(PageUrl, 600, 436, "Add Planning Conditions");
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue(m_APPLKEY);
			ClearStateValue(m_CANCREATE);
		}

		/// <summary>Adds a condition of each selected type to the application.</summary>
		public Result OnConditionSelectAdd()
		{
			// Permission is checked before the selection, so a user without it gets this message
			// even with rows selected.
			if (!(bool)GetStateValue(m_CANCREATE)) return OpenMessageBox("You may not create planning conditions for this application.");
			GridState grid = (GridState)GetControlValue("gConditionTypes");
			if (grid.SelectedRows.Count == 0) return OpenMessageBox("Select at least one condition type.");

			// The application is loaded again here rather than kept from InitView.
			PlanningApplication app = new PlanningApplication { PlanningApplicationKey = (int)GetStateValue(m_APPLKEY), User = CurrentUser };
			Result result = app.LoadByKey();
			foreach (GridState.GridRow row in grid.SelectedRows)
			{
				PlanningCondition condition = new PlanningCondition { User = CurrentUser };
				condition.ConditionType.ConditionTypeKey = Converter.CastToInt(row.Key);
				// The new condition's text is set from its ConditionType's Description, read after
				// the type key is set.
				condition.Comments = condition.ConditionType.Description;
				result = app.AddCondition(condition);
				// Adding stops at the first failure; conditions added before it remain on the
				// application.
				if (!result.IsSuccess) return result;
			}
			// A successful add closes with no value.
			return CloseView();
		}

		public Result OnConditionSelectClose() { return CloseView(); }
	}
}
