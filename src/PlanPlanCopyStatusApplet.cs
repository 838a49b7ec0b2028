/*
 * Drives the modal plan copy status window for one planning application. InitView stores the
 * application and its plan copy collection in CompList under fixed IDs and opens the page.
 * InitialLoad then reads the application back and narrows the grid by the current user's access
 * rights for its application type and status code. The add and delete handlers change plan copies
 * and reload the collection through RefreshStatusGrid, while the log and close handlers hand off
 * to a child applet or end the modal view.
 */
namespace Welririx.CDR.Planning
{
	using System;
	using System.Resources;
	using Welririx.Core;
	using Welririx.Core.Diag;
	using Welririx.Core.Data;
	using Welririx.Core.Business;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
	using Welririx.UI.Web.Events;

	public class PlanPlanCopyStatusApplet : ChildVisualApplet
	{
		/// <summary>
		/// These are CompList IDs. InitView must add entries under them before InitialLoad or any
		/// handler looks them up by the same string.
		/// </summary>
		private const string APPLICATION = "PlanningApplication";
		private const string PLANCOPIES = "PlanCopies";
		private const string WINDOW_TITLE = "Plan Copy Status";
		private const string PLANCOPYMONIKER = "Welririx.CDR.Planning.PlanCopy";
		
		/// <summary>
		/// Default constructor.
		/// </summary>
		public PlanPlanCopyStatusApplet ()
		{
		}

		protected override string PageUrl
		{
			get 
			{
				return this.PagePath + "/PlanPlanCopyStatus.aspx";
			}
		}

		/// <summary>
		/// The key is scoped to this applet instance's ID, so other instances in the same session
		/// keep separate values; CleanUpStateSettings clears it after the base cleanup.
		/// </summary>
		protected string SessionPopupSource
		{
			get { return VContext.InstanceId + "_SOURCE"; }
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			this.ClearStateValue (SessionPopupSource);
		}

		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;
			try
			{
				//Call parent's method to instantiate components
				result = base.SetDefaultValues();						
			}
			catch ( Exception e )
			{
				OpenErrorBox(e);
			}
			return result;
		}		

		/// <summary>
		/// Flag 1 permanently hides the grid column at index 9, 2 turns off adding and 3 turns off
		/// deleting. Any other flag, or a missing gPlanCopy grid, changes nothing. Exceptions go to
		/// the error box and the result stays Success.
		/// </summary>
		private Result DisableGridControl(int flag)
        {
            Result result = Result.Success;

            try
            {
                Grid gridCopy = (Grid)this.FindControl("gPlanCopy");
				if (gridCopy != null)
				{
					switch (flag)
					{
						case 1:
							gridCopy.Columns[9].HideAlways = true;
							break;
						case 2:
							gridCopy.CanAdd = false;
							break;
						case 3:
							gridCopy.CanDelete = false;
							break;
						default:
							break;
					}
				}
			}
			catch (Exception e)
			{
				OpenErrorBox(e);
			}
			return result;
		}

		/// <summary>
		/// Each of the three checks passes a type-based right path and a status-based right path
		/// ending in the application's current status code. Whenever HaveAccRight returns false,
		/// the matching grid feature is turned off.
		/// </summary>
		private Result SetGridAccess(string appType)
		{
			Result result = Result.Success;
			bool haveRight;

			//find the component in memory by using the planning application moniker
			IPlanningApplication planningApp = (IPlanningApplication)CompList.GetByID(APPLICATION);

			//check if we need to turn off the "view log button"
			haveRight = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + appType + "/Application/View Application/View Plan Copy/Status/Plan Copy/Plan Copy Log/Plan Copy Log", "CDR/Planning/Status Codes/Application/View Application/View Plan Copy/Status/Plan Copy/Plan Copy Log/View/Status/" + planningApp.PlanApplicationStatus.Code);
			if (!haveRight)
			{
				//1 means the view log button
				DisableGridControl(1);
			}
			
			//check if we need to turn off the "add button"
			haveRight = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + appType + "/Application/View Application/View Plan Copy/Status/Plan Copy/Add", "CDR/Planning/Status Codes/Application/View Application/View Plan Copy/Status/Plan Copy/Add/Status/" + planningApp.PlanApplicationStatus.Code);
			if (!haveRight)
			{
				//2 means the add button
				DisableGridControl(2);
			}

			//check if we need to turn off the "delete button"
			haveRight = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + appType + "/Application/View Application/View Plan Copy/Status/Plan Copy/Delete", "CDR/Planning/Status Codes/Application/View Application/View Plan Copy/Status/Plan Copy/Delete/Status/" + planningApp.PlanApplicationStatus.Code);
			if (!haveRight)
			{
				//3 means the delete button
				DisableGridControl(3);
			}

			return result;
		}

		protected override Result InitialLoad()
		{
			Result result = Result.Success;
			result = base.InitialLoad();

			//find the component in memory by using the planning application moniker
			IPlanningApplication planningApp = (IPlanningApplication)CompList.GetByID(APPLICATION);

			if (planningApp != null)
			{
				//set grid field content based on access right
				SetGridAccess(planningApp.ApplicationType.ApplicationType);
			}			
			
			return result;
		}

        public override Result InitView(object planApplication)
		{
			Result result = Result.Success;
			
			try
			{
				CompList.Add(((IPlanningApplication)planApplication).PlanCopies, PLANCOPIES);
				CompList.Add(((IPlanningApplication)planApplication), APPLICATION);				

				if (result.IsSuccess)
				{
					result = this.OpenModalWindow(this.PageUrl, 900, 336, WINDOW_TITLE);
				}
			}
			catch ( Exception e )
			{
				this.OpenErrorBox(e);				
			}
			
			return result;
		}

		/// <summary>
		/// Reloads the collection instead of editing it in memory: it empties the collection,
		/// points it at the application's key and calls Load. The grid is redrawn only if the load
		/// succeeds; a failed Load result is returned. The vals argument is ignored, so this can
		/// serve as the add applet's callback and can also be called with null.
		/// </summary>
		public Result RefreshStatusGrid(params object[] vals)
		{
			Result result = Result.Success;

			GridState gridSummary = (GridState) this.GetControlValue("gPlanCopy");
			if ( gridSummary != null )
			{
				IPlanningApplication planningApp = (IPlanningApplication)CompList.GetByID(APPLICATION);
				if (planningApp != null)
				{	
					planningApp.PlanCopies.Clear();
					planningApp.PlanCopies.PlanningApplication = planningApp.PlanningApplicationKey;
					result = planningApp.PlanCopies.Load(); 
					if (result.IsSuccess)
						gridSummary.Refresh(true);
				}
			}

			return result;

		}

		public Result OnAddPlanCopy()
		{
			Result result = Result.Success;

			IPlanningApplication planningApp = (IPlanningApplication)CompList.GetByID(APPLICATION);
			
			// The add applet receives the application as its argument and RefreshStatusGrid as its
			// event delegate.
			if (planningApp != null)
			{   
				//add plan copy
				result = CallChildApplet("Welririx.CDR.Planning.PlanPlanCopyAddApplet", new Welririx.UI.Web.Events.EventDelegate(RefreshStatusGrid), new object[]{planningApp});
			}

			return result;
		}

		public Result OnDeletePlanCopy()
		{
			Result result = Result.Success;

			GridState gridCollection = (GridState)GetControlValue("gPlanCopy");
			if (gridCollection != null)
			{
				// Only the first deleted key is used. A fresh PlanCopy is loaded by that key and
				// deleted only when the load succeeds and finds a row; for a key with no stored
				// row, the no-data result is returned and nothing is deleted or refreshed.
				if (gridCollection.DeletedKeys.Count > 0)
				{
					int planCopyKey = int.Parse(gridCollection.DeletedKeys[0].ToString());
					IPlanCopy planCopy = (IPlanCopy)NewComponent(PLANCOPYMONIKER);
					if (planCopy != null)
					{					
						planCopy.PlanCopyKey = planCopyKey;
						result = planCopy.Load();
						if (result.IsSuccess && !result.IsNoDataFound)
						{
							result = planCopy.DeletePlanCopy();
							if (result.IsSuccess)
							{
								RefreshStatusGrid(null);
							}
						}
					}
				}			
			}
			return result;
		}

		public Result OnLogHistory(object key)
		{
			Result result = Result.Success;

			// The key from the grid event goes straight to the log applet, with no callback, so
			// this grid is not refreshed when the log closes.
			result = this.CallChildApplet("Welririx.CDR.Planning.PlanPlanCopyLogApplet", null, key);
			return result;
		}
		
		/// <summary>
		/// 
		/// </summary>
		/// <returns>Result object</returns> 
		public Result OnClosePlanCopy()
		{
			Result result = Result.Success;
			result = this.CloseModalView();
			return result;
		}
	}
}
