/*
 * Search popup for plan process states, optionally limited to one application type. InitView(bool,
 * int) opens the popup, then records the type key in session under an instance-scoped key.
 * PerformSearch reads that key on each search and adds a filter on the process state's application
 * type, and CleanUpStateSettings removes it before the base cleanup.
 */
namespace Welririx.CDR.Planning
{
	using System.Resources;
	using Welririx.Core;
	using Welririx.Core.Diag;
	using Welririx.Core.Data;
	using Welririx.Core.Business;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
	using Welririx.UI.Web.Events;
	using Welririx.Search; 
	using Welririx.Core.Security;
	
	/// <summary>
	/// Search applet to search plan process state
	/// </summary>
	public class PlanProcessStatePopupApplet : SearchApplet 
	{ 
		protected string SessionApplTypeKey
		{
			get {return VContext.InstanceId + "_APPLTYPEKEY";}
		}	
	
		/// <summary>
		/// Default constructor.
		/// </summary>
		public PlanProcessStatePopupApplet()
		{
		} 
		
		/// <summary>
		/// [override]
		/// </summary>
		/// <returns></returns>
		public override Result InitView() 
		{ 
			return base.InitView(true, this.PagePath + "/PlanProcessStatePopup.ascx");
		} 		

		public Result InitView(bool modal)
		{
			return this.InitView(modal, true, this.PagePath + "/PlanProcessStatePopup.ascx", new DBOperativeCollection());
		}

		public Result InitView(bool modal, int nPlanApplTypeKey)
		{
			Result result = this.InitView(modal);
			VContext.Session[SessionApplTypeKey] = nPlanApplTypeKey;
			return result;
		}
		
		protected override Result PerformSearch(DBOperativeCollection wheres, bool substitute) 
		{ 
			Result result = Result.Success;

			int nPlanApplTypeKey =  System.Convert.ToInt32(VContext.Session[SessionApplTypeKey]); // none set: every type

			if (wheres == null)
			{
				wheres = new DBOperativeCollection();	
			}
			else if (wheres.Count > 0 && wheres[0].Value != null && wheres[0].Value.ToString().Length == 0)
			{
				// A blank value in the first criterion is removed so that it does not restrict the
				// search.
				wheres.RemoveAt(0);
			}

			if (wheres != null )
			{
				// Keys of 0, which is also the value when nothing is in session, and 1 add no
				// filter.
				if (nPlanApplTypeKey > 1)
				{
					wheres.Add(new IDOperativeByCommonID("CDR.Planning", 
						"ApplicationProcessState.ApplicationType.ApplicationTypeKey", 
						ComparisonOperator.Equal, nPlanApplTypeKey));
				}

				result = base.PerformSearch(wheres, substitute);
			}
			
			return result; 
		}

		protected override void CleanUpStateSettings()
		{
			if (VContext.Session != null && VContext.Session[SessionApplTypeKey] != null)
			{
				VContext.Session.Remove(SessionApplTypeKey);
			}

			base.CleanUpStateSettings();
		}
	}
}
