/*
 * Edits one planning condition, loaded by key and checked against its application. The application
 * is saved as a component for the final UpdateCondition. A read-only flag is kept in state from
 * InitView until cleanup and hides Save.
 */
using System;
using Welririx.Core;
using Welririx.UI.Web;

namespace Welririx.CDR.Planning
{
	/// <summary>
	/// Edits one planning condition of an application: its text (required, and changed only while its
	/// status allows it) and whom it is assigned to. A save closes with "Update", so that the caller
	/// lets the application move on.
	/// </summary>
	public class PlanConditionEditorPLANApplet : ChildVisualApplet
	{
		private const string m_CONDITION = "PlanningCondition";
		private const string m_APPL = "PlanningApplication";
		private const string m_READONLY = "ReadOnly";

		protected override string PageUrl { get { return PagePath + "/PlanConditionEditorPLAN.aspx"; } }

		public Result InitView(bool modal, bool readOnly, int planningConditionKey, int planningApplicationKey, IPlanningApplication app)
		{
			PlanningCondition condition = new PlanningCondition { PlanningConditionKey = planningConditionKey, User = CurrentUser };
			Result result = condition.LoadByKey();
			// A condition that belongs to another application gets the same error as one not
			// found.
			if (!result.IsSuccess || result.IsNoDataFound || condition.PlanningApplication.PlanningApplicationKey != planningApplicationKey)
				return new Result(1, ResultSeverity.Error, "The planning condition was not found.");
			CompList.Add(condition, m_CONDITION);
			CompList.Add(app, m_APPL);
			SaveStateValue(m_READONLY, readOnly);
			return modal ? OpenModalWindow(PageUrl, 600, 436, "Planning Condition") : SetViewPage(PageUrl);
		}

		protected override Result InitialLoad()
		{
			// When the view is read-only, the Save button is hidden, so OnPlanConditionSave cannot
			// be reached from the page.
			return SetControlAttribute("btSave", "Visible", !(bool)GetStateValue(m_READONLY));
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue(m_READONLY);
		}

		public Result OnPlanConditionSave()
		{
			if (!ValidatePageControls()) return Result.Success;
			PlanningCondition condition = (PlanningCondition)CompList.GetByID(m_CONDITION);
			PlanningCondition stored = new PlanningCondition { PlanningConditionKey = condition.PlanningConditionKey };
			// A second copy is loaded from the store so that the edited text can be compared with
			// the saved text.
			stored.LoadByKey();
			// When the status does not allow text editing, a changed text only sets a validation
			// message and the page stays; an unchanged text passes.
			if (!condition.Status.IsConditionTextEditable && condition.Comments != stored.Comments)
				return SetValidationMessage("hcConditionText", "The text of a condition in status " + condition.Status.Code + " cannot be changed.");
			Result result = ((IPlanningApplication)CompList.GetByID(m_APPL)).UpdateCondition(condition);
			// The update goes through the application, not the condition itself.
			return result.IsSuccess ? CloseView("Update") : result;
		}

		public Result OnPlanConditionClose() { return CloseView(); }
	}
}
