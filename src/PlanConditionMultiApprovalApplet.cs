/*
 * Approves several planning conditions at once by applying the approval code and comments of one
 * template condition to each condition of a collection. InitView with a key list creates the
 * planning application, the condition collection and the template, registers them in CompList,
 * loads them, and opens the modal window; the save handlers read them back from CompList.
 * OnConditionSave updates all conditions in one transaction and then advances the application with
 * ProcessNextState. If any condition type needs supervisor approval, it instead calls this applet
 * as a child with the three components. OnConditionSuperSave validates the supervisor and then
 * runs the same update in its own transaction.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.CDR.Common;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.Data;
using Welririx.Resources;
using Welririx.Core.AccessControl;

using Welririx.Core.Business;

namespace Welririx.CDR.Planning
{
	/// <summary>
    /// Multiple Approval for the conditions (FENNEVEL Only)
	/// </summary>
    public class PlanConditionMultiApprovalApplet : Welririx.UI.Web.ChildVisualApplet
	{
        /// <summary>
        /// CompList identifiers under which the condition collection, the template condition, the
        /// planning application and the supervisor approval are registered and looked up by the
        /// other methods.
        /// </summary>
        private const string m_Conditions = "Conditions";
        private const string m_Condition = "Condition";
        private const string m_APPL = "PlanningApplication";
        private const string m_SupervisorApproval = "SupervisorApproval";
        private const string m_PageNav = "PageNav";

		public PlanConditionMultiApprovalApplet() {}
		
        #region Properties

		/// <summary>
		/// Sets the UserControl's URL for this Applet.
		/// </summary>
		protected override String PageUrl
		{
			get { return PagePath+"/PlanConditionMultiApproval.aspx"; }
		}
		/// <summary>
		/// Session key under which the id of the control that opened the popup is kept.
		/// </summary>
		protected string SessionPopupSource
		{
			// Prefixing the key with the instance id keeps it separate for each applet instance in
			// the same session; PlanConditionTypePopup writes it and CleanUpStateSettings removes
			// it.
			get { return VContext.InstanceId + "_SOURCE" ;}
        }
        #endregion
		#region Server Side Methods
		
		#region Global Methods

		/// <summary>
		/// Loads each condition key into a new Condition component and adds it to the registered
		/// collection. Loading stops at the first failed LoadByKey and returns that result, so
		/// conditions loaded before the failure stay in the collection. With no registered
		/// collection, or an empty key list, it returns Success.
		/// </summary>
		private Result CreateConditionCollection(ArrayList keys)
		{
			IConditionCollection cols;
			ICondition oCond;
			Result oResult= Result.Success;

			cols = (IConditionCollection)CompList.GetByID(m_Conditions);
			if (cols != null)
			{
				// Go through the selected rows and copy each one of them into our collection
				foreach (int n in keys)
				{
					oCond=(ICondition)ServerApplication.NewComponent("Welririx.CDR.Planning.Condition",null, this.CurrentUser);
					oCond.ConditionKey = n;
					oResult = oCond.LoadByKey();
					if(!oResult.IsSuccess)
					{
						break;
					}
					cols.Add(oCond);

				}
			}
			return oResult;
		}

		/// <summary>
		/// Entry used when this applet is called as a child for supervisor approval: it registers
		/// the components it is given and opens the supervisor approval page instead of this
		/// applet's own page.
		/// </summary>
		public Result InitView(IConditionCollection oConditions, ICondition oConditionValues, IPlanningApplication oPlan)
		{
			Result oResult = Result.Success;

			CompList.Add(m_Conditions, oConditions);
			CompList.Add(m_Condition, oConditionValues);
			CompList.Add(m_APPL, oPlan);
			oResult = OpenModalWindow(PagePath+"/PlanConditionSupervisor.aspx", 400, 166, "Supervisor Approval");
			return oResult;
		}

		/// <summary>
		/// Entry from the caller: keyList holds the condition keys to approve, and objPlanKey holds
		/// the planning application key, which must be a boxed int for the cast below.
		/// </summary>
		public Result InitView(ArrayList keyList, object objPlanKey)
		{
			Result oResult = Result.Success;
			IPlanningApplication oAppl;
			IConditionCollection oConditions;
			ICondition oCond;
			
			try
			{
				SaveStateValue("ApplicationKey",objPlanKey);

				oConditions = (IConditionCollection)ServerApplication.NewComponent("Welririx.CDR.Planning.ConditionCollection",null, this.CurrentUser);
				oCond = (ICondition)ServerApplication.NewComponent("Welririx.CDR.Planning.Condition",null, this.CurrentUser);
				oAppl = (IPlanningApplication)ServerApplication.NewComponent("Welririx.CDR.Planning.PlanningApplication",null, this.CurrentUser);

				if (oConditions != null)
				{
					CompList.Add(oConditions, m_Conditions);
				}
				if (oAppl != null)
				{
					CompList.Add(oAppl, m_APPL);
				}
				if (oCond != null)
				{
					CompList.Add(oCond, m_Condition);
				}

				oAppl.PlanningApplicationKey = (int)objPlanKey;
				oResult = oAppl.LoadByKey();

				// The application load result and the condition load result are combined, so the
				// window opens only if both succeeded.
				oResult += CreateConditionCollection(keyList);
				if (oResult.IsSuccess)
				{
					oResult = OpenModalWindow(this.PageUrl, 600, 436, "Approve Conditions");
				}

			}
			catch(Exception ex)
			{
				// Exceptions are shown in an error box rather than thrown, and the method returns
				// whatever result was set before the exception.
				OpenErrorBox(ex);
			}
			return oResult;
		}


		protected override Result InitialLoad()
		{
			Result oResult = Result.Success;
			try
			{
				oResult = base.InitialLoad();

			}
			catch(Exception e)
			{
				OpenErrorBox(e);
			}
			return oResult;
		}

		/// <summary>
		/// Opens the condition type popup. The first parameter is always true, and the second is
		/// the application's type key, loading the application first if it is not loaded yet. With
		/// no registered application, the second parameter stays null.
		/// </summary>
		public Result PlanConditionTypePopup()
		{
			Result oResult = Result.Success;
			object[] parms;
			IPlanningApplication oPlan;

			parms = new object[2];
			parms[0] = true;
			oPlan = (IPlanningApplication)CompList.GetByID(m_APPL);

			if ( oPlan != null)
			{
				if (!oPlan.IsLoaded)
				{
					oPlan.LoadByKey();
				}
				parms[1] = oPlan.ApplicationType.ApplicationTypeKey;
			}

			// The id of the control that raised the popup is kept in session until
			// CleanUpStateSettings removes it.
			VContext.Session[SessionPopupSource] = VContext.SourceID;
			oResult = CallChildApplet("Welririx.CDR.Planning.PlanConditionTypePopupApplet", new EventDelegate(ConditionPopupClosed), parms) ;

			return oResult;
		}

		/// <summary>
		/// Returns true as soon as one condition's type requires supervisor approval; an empty
		/// collection returns false.
		/// </summary>
		private bool CheckApproval(IConditionCollection oConditions)
		{
			bool blnSupervisorApprovalReq = false;

			foreach(ICondition oCond in oConditions)
			{
				if (oCond.ConditionType.IsSupervisorApprovalRequired)
				{
					blnSupervisorApprovalReq = true;
					break;
				}
			}
			return blnSupervisorApprovalReq;
		}

		/// <summary>
		/// Callback from the supervisor child applet: this view closes only when the first value is
		/// false, while no values or true leave it open.
		/// </summary>
		public Result SupervisorDelegate(params object[] vals)
		{
			Result rReturn = Result.Success;

			if (vals.Length > 0 && !(bool)vals[0])
			{
				rReturn = OnCloseCondition();
			}

			return rReturn;
		}

		/// <summary>
		/// Nothing happens, and Success is returned, unless all three components are registered and
		/// the page controls validate.
		/// </summary>
		public Result OnConditionSave()
		{
			Result oResult = Result.Success;
			IPlanningApplication oPlan;
			IConditionCollection oConditions;
			ICondition oCondition;

			oPlan = (IPlanningApplication)CompList.GetByID(m_APPL);
			oCondition = (ICondition) CompList.GetByID(m_Condition);
			oConditions = (IConditionCollection)CompList.GetByID(m_Conditions);

			if (oPlan != null && oConditions != null && oCondition != null && ValidatePageControls())
			{
                try
                {
				    if (CheckApproval(oConditions))
				    {
					    ISupervisorApproval oSuper;

					    oSuper = (ISupervisorApproval)CompList.GetByID(m_SupervisorApproval);
					    // The registered supervisor approval is cleared before the child applet is
					    // called, and this method returns without updating anything; the update
					    // then happens in OnConditionSuperSave.
					    oSuper.Clear();
					    oResult = CallChildApplet("Welririx.CDR.Planning.PlanConditionMultiApprovalApplet", new EventDelegate(SupervisorDelegate), new object[]{oConditions, oCondition, oPlan});
					    return oResult;
				    }
				    else
				    {
					    oResult = oConditions.BeginTransaction("MultiApproval");
					    foreach (ICondition o in oConditions)
					    {
						    // After the first failed update the remaining conditions are skipped,
						    // so the transaction is rolled back rather than partly committed.
						    if (oResult.IsSuccess)
						    {
							    oResult += UpdateCondition(o, oCondition, null);
						    }
					    }
					    if (oResult.IsSuccess)
					    {
						    oResult = oConditions.CommitTransaction("MultiApproval");
						    if (oResult.IsSuccess)
						    {
							    // The application advances to its next state only after the commit
							    // succeeds.
							    oResult = oPlan.ProcessNextState();
						    }
					    }
					    else
					    {
						    oResult += oConditions.RollBackTransaction("MultiApproval");
					    }
					
					    if (oResult.IsSuccess)
					    {
						    oResult = CloseModalView(true, false);
					    }
				    }
                }
                catch(Exception e)
                {
                    OpenErrorBox(e);
                    // An exception during the updates also rolls back the MultiApproval
                    // transaction.
                    oResult += oConditions.RollBackTransaction("MultiApproval");
                }
			}

			return oResult;
		}

		/// <summary>
		/// Saves and, only on success, clears every registered component and closes the modal view.
		/// </summary>
		public Result OnConditionSaveClose()
		{
			Result oResult = Result.Success;

			oResult = OnConditionSave();
			if ( oResult.IsSuccess )
			{
				CompList.Clear();
				CloseModalView(true, false);
			}

			return oResult;
		}

		/// <summary>
		/// Discards all registered components and closes the modal view without saving.
		/// </summary>
		public Result OnCloseCondition()
		{
			Result oResult = Result.Success;

			CompList.Clear();
			oResult = CloseModalView(true, false);
			return oResult;
		}

		/// <summary>
		/// Used to call back from a popup.  This method copies the selected row from the popup into 
		/// the necessary controls on this form.
		/// </summary>
		/// <param name="val"></param>
		/// <returns></returns>
		public Result ConditionPopupClosed(params object[] val)
		{
			GridState oGrid;
			ICondition oCond;
	
			// val[0] must be the popup's GridState; anything else is ignored, and Success is
			// returned in every case.
			if (val != null && val.Length > 0)
			{
				if (val[0] is GridState)
				{
					oGrid = (GridState) val[0];

                    oCond = (ICondition)CompList.GetByID(m_Condition);

                    if (oCond != null)
                    {
                        if (oGrid.SelectedRows.Count > 0)
                        {

					        GridState.GridRow gRow;
					        foreach(GridState.GridRow row in oGrid.SelectedRows)
					        {
						        gRow = row;
						        foreach(GridState.GridCell cell in gRow.Cells)
						        {
							        //Reset each of the controls on the form
							        if (cell.Column.ID != null)
							        {
								        if ( cell.Column.Bind.CompareTo("ConditionType.ConditionTypeKey") == 0)
								        {
                                            int conditionType = int.Parse(cell.Value.ToString());
                                            // Type keys of 1 or less are ignored, so a selected
                                            // key of 1 leaves the template's type unchanged while
                                            // a key of 5 sets it to 5. The cell value must parse
                                            // as an int, or int.Parse throws.
                                            if (conditionType > 1) // ignore default
                                            {
                                                oCond.ConditionType.ConditionTypeKey = conditionType;

                                            }
                                        } else if ( cell.Column.Bind.CompareTo("ConditionType.Code") == 0)
                                        {
                                            // The selected type code is written into the control
                                            // that raised the popup.
                                            SetControlValue(VContext.SourceID, cell.Value.ToString());
                                        }
							        }
						        }
					        }
                        }
                    }
				}
			}

            return Result.Success;
		}

		public void OnConditionSuperClose()
		{
			CloseModalView(true, true);
		}

		/// <summary>
		/// Handles Save on the supervisor page: it validates the supervisor, then applies the
		/// template to every condition in the MultiUpdate transaction. The view closes only if both
		/// validation and the updates succeed.
		/// </summary>
		public Result OnConditionSuperSave()
		{
			string mode;
			ISupervisorApproval oSuper;
			ICondition oCond;
            IPlanningApplication oPlan;
			Result oResult = Result.Success;
			IConditionCollection oConditions;
			bool blnSuccess = true;

			mode = (string)GetStateValue("CurrentMode");
			oSuper = (ISupervisorApproval)CompList.GetByID(m_SupervisorApproval);
			oCond = (ICondition) CompList.GetByID(m_Condition);
            oPlan = (IPlanningApplication)CompList.GetByID(m_APPL);

			if (oSuper != null && oCond != null && oPlan != null)
			{

				if (mode == "Add") //if mode = "Add" then must set IsApproved to false since IsApproved may have been true from amending original condition
				{
					oCond.IsApproved = false;
				}

				// A user name of a single space counts as empty. With no user name, a validation
				// message is raised only when the template carries an approval code; without one,
				// the update goes ahead with no supervisor check.
				if (oSuper.Supervisor.UserName.Length > 0 && oSuper.Supervisor.UserName.CompareTo(" ")!= 0)
				{
					oResult = oSuper.Supervisor.Load();
					if ( oResult.IsSuccess )
					{
						if(!oSuper.Supervisor.Employee.IsSupervisor)
						{
							SetValidationMessage("ebUserName","This user name does not belong to a supervisor");
							blnSuccess = false;
						}
						else
						{
							IAccessUser oUser = (IAccessUser)ServerApplication.NewComponent("Welririx.Core.AccessControl.AccessUser", null, this.CurrentUser);
							if(oUser != null)
							{
								string sPass; 
								bool blnSupPassed;

								sPass=(string)GetControlValue("ebPassword");
								blnSupPassed=true;

								oUser.UserName = oSuper.Supervisor.UserName;
								oUser.Load();
								
                                DateTime dtEmpExpireDate = oUser.Employee.ExpireDate;

								// An expiry date equal to the default DateTime (year 1) is taken
								// as no expiry. Otherwise the date must lie after now for the
								// password to be checked.
								if ((dtEmpExpireDate.CompareTo(new DateTime(1,1,1)) == 0) || (oUser.Employee.ExpireDate.CompareTo(DateTime.Now) > 0))
								{
									oResult += oUser.ComparePassword(sPass, ref blnSupPassed);
									// A wrong password leaves the result a success but sets
									// blnSuccess false, so nothing is updated and the view stays
									// open showing the message.
									if (oResult.IsSuccess && !blnSupPassed)
									{
										blnSuccess = false;
										SetValidationMessage("ebPassword","Invalid Password");

									}
								}
								else
								{
									SetValidationMessage("ebUserName","This supervisor has expired");
									blnSuccess = false;
								}				
							}
						}
					}
				}
				else if (oCond.ApprovalCode.Code.Length > 0)
				{
					SetValidationMessage("ebUserName","A supervisor user name is required");
					blnSuccess = false;
				}

				oConditions = (IConditionCollection)CompList.GetByID(m_Conditions);
				if (oResult.IsSuccess)
				{
					if (blnSuccess)
					{
						if (oConditions != null)
						{
							oResult = oConditions.BeginTransaction("MultiUpdate");
							// Unlike OnConditionSave, every condition is updated even after a
							// failure; the accumulated result then decides between commit and
							// rollback.
							foreach (ICondition o in oConditions)
							{
								oResult +=  UpdateCondition(o, oCond, oSuper);
							}
							if (oResult.IsSuccess)
							{
								oResult += oConditions.CommitTransaction("MultiUpdate");
								if (oResult.IsSuccess)
								{
									oResult = oPlan.ProcessNextState();
								}
							}
							else
							{
								oResult += oConditions.RollBackTransaction("MultiUpdate");
							}
						}
					}
				}
				if (oResult.IsSuccess)
				{
					if (blnSuccess)
					{
						oResult = CloseModalView(true, false);
					}
				}
			}
			return oResult;
		}

		/// <summary>
		/// Copies the template's approval code onto one condition, appends the template's comments,
		/// sets or clears the approval fields, and writes the condition with Update.
		/// </summary>
		private Result UpdateCondition(ICondition Condition, ICondition ConditionValues, ISupervisorApproval SupervisorApproval)
		{
			Result oResult = Result.Success;

			Condition.ApprovalCode = ConditionValues.ApprovalCode;
			if (ConditionValues.Comments.Length > 0)
			{
				if (Condition.Comments.Length>0)
				{
					// Existing and new comments are joined with two HTML line breaks, so "A" plus
					// "B" becomes "A<br /><br />B".
					Condition.Comments=string.Format("{0}<br /><br />{1}", Condition.Comments, ConditionValues.Comments);
				}
				else
				{
					Condition.Comments=ConditionValues.Comments;
				}
			}

			if (ConditionValues.ApprovalCode.Code.Length > 0)
			{
				// The supervisor is recorded as approver only for condition types that require it
				// and only when a supervisor approval was passed in; otherwise the current user's
				// employee is recorded.
				if (Condition.ConditionType.IsSupervisorApprovalRequired && SupervisorApproval != null)
				{
					Condition.ApprovedBy = SupervisorApproval.Supervisor.Employee;
				}
				else
				{
					Condition.ApprovedBy = base.CurrentUser.Employee;
				}
				Condition.IsApproved = true;
				Condition.ApprovedDateTime = DateTime.Now;
			}
			else
			{
				// With no approval code the approval is cleared: the condition type is reloaded,
				// the date is set to DateTime.MinValue, the approver id is emptied and IsApproved
				// becomes false.
				Condition.ConditionType.LoadByKey();
				Condition.ApprovedDateTime = DateTime.MinValue;
				Condition.ApprovedBy.EmployeeID = "";
				Condition.IsApproved = false;
			}
			oResult+=Condition.Update();

			return oResult;
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings ();

			// After the base cleanup, the state values used by this applet and its session popup
			// key are removed.
			ClearStateValue("CurrentMode");
			ClearStateValue("ApplicationKey");
			ClearStateValue("InitialCondKey");
			ClearStateValue("OrigApprCode");
			ClearStateValue("OrigApprBy");
			ClearStateValue("ViewPage");
			ClearStateValue("SelectedKey");

			if ( VContext.Session[SessionPopupSource] != null)
			{
				VContext.Session.Remove(SessionPopupSource);
			}
		}

		protected override Result SetDefaultValues()
		{
			Result oResult = Result.Success;
			ISupervisorApproval oSuper;
			
			try
			{
				// Stores default mode and application key values, clears CompList and registers a
				// new supervisor approval component, which OnConditionSave and
				// OnConditionSuperSave look up.
				SaveStateValue("CurrentMode","");
				SaveStateValue("ApplicationKey",1);

				oResult = base.SetDefaultValues ();
				if (CompList != null )
				{
					CompList.Clear();
				}
					
				oSuper = (ISupervisorApproval)ServerApplication.NewComponent("Welririx.CDR.Planning.SupervisorApproval",  null, this.CurrentUser);

				if (oSuper != null)
				{
					CompList.Add(oSuper, m_SupervisorApproval);
				}
			}
			catch(Exception e)
			{
				OpenErrorBox(e);
			}
			return oResult;
		}

		#endregion
		#endregion
	}
}
