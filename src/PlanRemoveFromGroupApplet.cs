/*
 * Modal dialog that unlinks a planning application from the application groups selected in a grid.
 * SetDefaultValues puts a planning application component in CompList, and InitView loads it by the
 * key passed in and saves that key to state. OnRemoveFromApplicationGroup reloads the same
 * component from the saved key, collects the selected group keys and deletes each
 * application-group link. CleanUpStateSettings clears the saved key again.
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
	using Welririx.CDR;
	/// <summary>
	/// Summary description for PlanRemoveFromGroup.
	/// </summary>
	public class PlanRemoveFromGroupApplet : ChildVisualApplet
	{
		private const string m_Planning = "PlanningApplication"	; 	
		/// <summary>
		/// Default constructor.
		/// </summary>
		public PlanRemoveFromGroupApplet() { }

		protected override string PageUrl
		{
			get 
			{
				return this.PagePath + "/PlanRemoveFromGroup.aspx";
			}
		}

		protected string SessionPopupSource
		{
			get {return VContext.InstanceId + "_SOURCE";}
		}	
		
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			this.ClearStateValue(SessionPopupSource);
			ClearStateValue("ApplicationKey");
		}
		
		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;
			try
			{
				//Call parent's method to instantiate components
				result = base.SetDefaultValues();
				IPlanningApplication planningComp = (IPlanningApplication)ServerApplication.NewComponent("Welririx.CDR.Planning.PlanningApplication", null, CurrentUser);
				if (planningComp != null)
				{					
					CompList.Add(planningComp, m_Planning);
				}	
			}
			catch ( Exception e )
			{
				OpenErrorBox(e);
			}
			return result;
		}
		
		protected override Result InitialLoad()
		{
			Result result = Result.Success;
			result = base.InitialLoad();
			return result;
		}

        /// <summary>
		/// RemoveFromApplicationGroup.
		/// </summary>
		/// <returns></returns>
		public override Result InitView(object oKey)
        {
			Result result = Result.Success;
			try
			{			
				IPlanningApplication planning =	(IPlanningApplication) CompList.GetByID(m_Planning);;				
				if (planning != null)
				{				
					// oKey must be a boxed int; any other type throws, goes to the error box, and
					// no window opens. The key is saved to state because the remove handler runs
					// on a later request and reloads the application from it.
					int PlanningAppKey = (int) oKey; 
					SaveStateValue("ApplicationKey", PlanningAppKey);
						
					//load planning object
					planning.PlanningApplicationKey = PlanningAppKey;
					planning.LoadByKey();

					result = this.OpenModalWindow(PageUrl, 650, 446, "Remove From Group");
				}

			}
			catch (Exception e)
			{
				this.OpenErrorBox(e);			
			}

			return result;
		}
		
		/// <summary>
		///  Invoke the Remove From Group applet
		/// </summary>
		/// <returns></returns>
		public Result OnRemoveFromApplicationGroup()
		{	
			Result result = Result.Success;;			
			GridState data = (GridState)GetControlValueContaining("gApplicationGroups");
			
			// With no rows selected nothing is deleted, but the dialog still closes and the close
			// result is combined with the running result.
			if (data != null && data.SelectedRows.Count != 0)
			{				
				int[] intRes = GetMultipleGroupKeys();

				//get the application key for the planning application
				int iAppKey = (int) GetStateValue ("ApplicationKey");

				//load planning object
				IPlanningApplication planning =	(IPlanningApplication) CompList.GetByID(m_Planning);
				planning.PlanningApplicationKey = iAppKey;
				planning.LoadByKey();												
											
				if (intRes != null)
				{
					//get rid of all the selected application links in a loop
					foreach(int apappgrp in intRes)
					{
						//Search for the application link for the application group
						IApplicationGroupLink appapplinkcomp = (IApplicationGroupLink) NewComponent("Welririx.CDR.ApplicationGroupLink");				
						if( appapplinkcomp != null )
						{
							// Each link is identified by the loaded planning application's
							// Application key, not the planning key, together with the group key.
							// Results accumulate with +, so every deletion contributes to the
							// returned result.
							appapplinkcomp.Application.ApplicationKey = planning.Application.ApplicationKey;
							appapplinkcomp.ApplicationGroup.ApplicationGroupKey = apappgrp;
							appapplinkcomp.LoadByKey();							
							result = result + appapplinkcomp.DeleteApplicationGroupLink();	
						}
					}							
				}				
			}
			return result + this.CloseModalView();
		}
		
		/// <summary>
		/// Method for selecting multiple application groups
		/// </summary>
		/// <returns></returns>
		private int[] GetMultipleGroupKeys()
		{
			int [] intRes = null;
			int n = 0;

			// The grid is located by partial name, and its state is then read again by the found
			// control's ID.
			GridState gridControl = (GridState)this.GetControlValueContaining("gApplicationGroups");
			string control = gridControl.ID;

			GridState data = this.GetControlValue(control) as GridState;
						
			if (data != null && data.SelectedRows.Count != 0)
			{				
				intRes = new int[data.SelectedRows.Count];
				
				// Each selected row contributes its first cell bound to
				// ApplicationGroup.ApplicationGroupKey; for example, three selected rows with keys
				// 4, 7 and 9 give [4, 7, 9]. A row without such a cell adds nothing, which leaves
				// the last slot at 0.
				foreach (GridState.GridRow row in data.SelectedRows )
				{
					foreach (GridState.GridCell cell in row.Cells )
					{
						if ((cell.Column.ID != null) && (cell.Column.Bind.CompareTo("ApplicationGroup.ApplicationGroupKey") == 0) )
						{
							intRes[n] = int.Parse(cell.Value.ToString());							
							n++;
							break;
						}
					}	
				}				
			}

			return intRes;
		}
	}
}
