using System;
using Welririx.Core;
using Welririx.Core.Exceptions;
using Welririx.Core.Reporting;
using Welririx.Core.Systems;
using Welririx.Core.Business;
using Welririx.CDR.Address;
using Welririx.Resources;
using Welririx.Search;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Applets;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.State;

namespace Welririx.CDR.Planning
{
	/// <summary>
	/// Search applet for condition types of a planning application type.
	/// </summary>
	public class PlanConditionTypePopupApplet : SearchApplet
	{
		/// <summary>
		/// The constructor.
		/// </summary>
		public PlanConditionTypePopupApplet() {
		}

		/// <summary>
		/// Key for storing application type key in Session
		/// </summary>
		protected string SessionApplTypeKey {
			// The key is prefixed with the instance id, so two popups open in the same session
			// keep separate application type keys.
			get { return ((Context)VContext).InstanceId + "_APPLTYPEKEY"; }
		}

		/// <summary>
		/// Initialize the view.
		/// </summary>
		public override Result InitView() {			
			return base.InitView(true, PagePath + "/PlanConditionTypePopup.ascx");
		}

		public Result InitView(bool modal) {
			return base.InitView(modal, true, PagePath + "/PlanConditionTypePopup.ascx");
		}

		/// <summary>
		/// Initalize the view
		/// </summary>
		/// <param name="modal"></param>
		/// <param name="nPlanApplTypeKey"></param>
		/// <returns></returns>
		public Result InitView(bool modal, int nPlanApplTypeKey) {
			
			Result res = InitView(modal);
			// Only this overload stores the key, and PerformSearch reads it back, so the search
			// must be opened through here.
			VContext.Session[SessionApplTypeKey] = nPlanApplTypeKey;
			
			return res;
		}

		/// <summary>
		/// Performs customized searches
		/// </summary>
		/// <param name="wheres"></param>
		/// <param name="substitute"></param>
		/// <returns></returns>
		protected override Result PerformSearch(DBOperativeCollection wheres, bool substitute) {
			Result res = Result.Success;

			// This requires the key to be in Session; if no entry was stored, unboxing the null
			// value throws.
			int nPlanApplTypeKey = (int)VContext.Session[SessionApplTypeKey];

			// A null collection starts empty. Otherwise, a first criterion with an empty string
			// value is dropped, so a blank field does not narrow the search.
			if (wheres == null)
				wheres = new DBOperativeCollection();

			else if (wheres.Count > 0 && wheres[0].Value != null && wheres[0].Value.ToString().Length == 0)
				wheres.RemoveAt(0);
			
			if (wheres != null) {
				// Results are always limited to the application type stored for this popup
				// instance.
				wheres.Add(new IDOperativeByCommonID("CDR.Planning", "ConditionType.ApplicationType.ApplicationTypeKey", ComparisonOperator.Equal, nPlanApplTypeKey));

				// Add Effective date clause if the checkbox is checked
				String sCBID = GetDecoratedName("cbEffectiveOnly");
				// If the checkbox cannot be resolved, the effective-date filter still applies, so
				// it defaults to on.
				if (sCBID == null || (bool)GetControlValue(sCBID)) {
					String sApplicationName = "CDR.Planning";
					String sChkEntityName = "ConditionType";

					// EffectiveDate IS NULL OR EffectiveDate <= Today
					DBOperativeCollection subWheresEff = new DBOperativeCollection();
					subWheresEff.Add(/*and*/ new IDOperativeByCommonID(sApplicationName, sChkEntityName + ".EffectiveDate", ComparisonOperator.IsNull, "null"));
					// Both date bounds are inclusive and use the same server date, so a type that
					// takes effect or expires today still matches.
					subWheresEff.Add(/*or */ new IDOperativeByCommonID(sApplicationName, sChkEntityName + ".EffectiveDate", ComparisonOperator.LessThanOrEqual, ServerApplication.GetDateToday()));
					wheres.Add(/*and*/ new IDOpNestCollection(subWheresEff, Concatinator.And, Concatinator.Or));

					// ExpireDate IS NULL OR ExpireDate >= Today
					DBOperativeCollection subWheresExp = new DBOperativeCollection();
					subWheresExp.Add(/*and*/ new IDOperativeByCommonID(sApplicationName, sChkEntityName + ".ExpireDate", ComparisonOperator.IsNull, "null"));
					subWheresExp.Add(/*or */ new IDOperativeByCommonID(sApplicationName, sChkEntityName + ".ExpireDate", ComparisonOperator.GreaterThanOrEqual, ServerApplication.GetDateToday()));
					wheres.Add(/*and*/ new IDOpNestCollection(subWheresExp, Concatinator.And, Concatinator.Or));
				}
				
				res = base.PerformSearch(wheres, substitute);
			}

			return res;
		}

		/// <summary>
		/// Remove Session variables
		/// </summary>
		protected override void CleanUpStateSettings() {

			// The entry is removed only if it exists, and base cleanup always runs afterward.
			if (VContext.Session != null && VContext.Session[SessionApplTypeKey] != null)
				VContext.Session.Remove(SessionApplTypeKey);
			
			base.CleanUpStateSettings();

		}

	}
}
