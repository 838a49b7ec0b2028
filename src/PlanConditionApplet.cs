/*
 * Drives the planning-condition editor. The data overload of InitView stores mode and keys in
 * state, puts a condition and its planning application into CompList and opens PlanCondition.aspx,
 * where InitialLoad fills the edit boxes and records the original approval code and approver.
 * OnConditionSave resolves the condition type, decides whether supervisor approval is needed, and
 * either adds or updates the condition on the application or calls a child PlanConditionApplet
 * with arguments matching the supervisor overload of InitView. OnConditionSuperSave then checks
 * the supervisor's user name, expiry and password before writing the approval.
 * CleanUpStateSettings and SetDefaultValues reset the shared state values and CompList entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml.Linq;
using CommonSA = Welririx.CDR.Common.ServerApplication;
using Welririx.Utility;
using Welririx.CDR.ClientApplet;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using ContextSA = Welririx.Core.ServerApplication;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;


namespace Welririx.CDR.Planning
{
	public class PlanConditionApplet : InfoViewerApplet
	{
		/// <summary>
		/// Ids under which the condition, the planning application and the supervisor-approval
		/// component are stored in and read back from CompList.
		/// </summary>
		private const string m_Condition = "Condition";
		private const string m_APPL = "PlanningApplication";
		private const string m_SupervisorApproval = "SupervisorApproval";
		private const string m_PageNav = "PageNav";

		/// <summary>
		/// Codes returned with Failure severity: 100 when saving was handed off to supervisor
		/// approval, 200 when page validation failed; OnConditionSaveClose tests for both.
		/// </summary>
		private const int m_SUPERVISOR_REQUIRED = 100;
		private const int RESULTID_INVALIDPAGECTRL = 200;
		
		public PlanConditionApplet()
		{

		}
				
		#region Applet Override
		protected override string PageUrl
		{
			get { return PagePath + "/PlanCondition.aspx"; }
		}

		protected string SessionPopupSource
		{
			// Session key prefixed with the instance id, so each viewer instance keeps its own
			// popup source; PlanConditionTypePopup writes it and CleanUpStateSettings removes it.
			get { return VContext.InstanceId + "_SOURCE"; }
		}

		/// <summary>
		/// Stores the key and component name for the info viewer. When opened from a source control
		/// and the gConditions grid state is found under its own id, it also keeps the grid name
		/// and zoom column for page navigation; otherwise the key and zoom column are cleared.
		/// </summary>
		public override Result InitInfoViewer(object key, string componentName)
		{
			// Save off load info to be used in an info viewer
			SaveStateValue("InfoViewerInitVal", key);
			SaveStateValue("InfoViewerComponentName", componentName);

			// Save off additional info if we are loading from a parent applet, so that
			// we know the calling grid name - so we can navigate pages in info viewer.

			GridState CGrid = (GridState)GetControlValueContaining("gConditions");
			if ((VContext.SourceID != null) && (VContext.SourceID.Length > 0))
			{
				string gridName = CGrid.ID;

				if(VContext.ControlValues[gridName] != null && VContext.ControlValues[gridName] is GridState)
				{
					SaveStateValue("InfoViewerGridName", gridName);
					// A null or empty LastZoomColumn falls back to the grid's primary column.
					if(CGrid.LastZoomColumn == null || CGrid.LastZoomColumn == "")
						SaveStateValue("LastZoomColumn", CGrid.PrimaryColumn);
					else
						SaveStateValue("LastZoomColumn", CGrid.LastZoomColumn); 
				}
				else
				{
					SaveStateValue("InfoViewerInitVal", null);                                      
					SaveStateValue("LastZoomColumn", null);
				}
			}                                                                                 
			else     
			{
				SaveStateValue("InfoViewerInitVal", null);                                 
				SaveStateValue("LastZoomColumn", null);
			}
    
			return Result.Success;
		}

		#region INIT

		/// <summary>
		/// Supervisor overload: ViewPage "Supervisor" makes InitialLoad return before touching any
		/// data, and the condition and application are placed in CompList for OnConditionSuperSave
		/// to read before the 400x166 modal approval page opens.
		/// </summary>
		public Result InitView(ICondition oConditionValues, IPlanningApplication oPlan, string EditMode)
		{
			Result result = Result.Success;
			SaveStateValue("ViewPage", "Supervisor");
			SaveStateValue("CurrentMode", EditMode);

			CompList.Add(m_Condition, oConditionValues);
			CompList.Add(m_APPL, oPlan);
			result = OpenModalWindow(PagePath + "/PlanConditionSupervisor.aspx", 400, 166,"Supervisor Approval"); 
			return result;
		}

		/// <summary>
		/// Data overload. OrigApprCode and OrigApprBy start empty, so a condition that is never
		/// loaded compares its approval code against an empty string in OnConditionSave.
		/// </summary>
		public Result InitView(object objKey, object objPlanKey, object objMode)
		{
			Result result = Result.Success;

			try
			{
				SaveStateValue("CurrentMode", objMode);
				SaveStateValue("ApplicationKey", objPlanKey);
				SaveStateValue("InitialCondKey", objKey);
				SaveStateValue("OrigApprCode", "");
				SaveStateValue("ViewPage", "Data");
				SaveStateValue("OrigApprBy", "");

				result = InitInfoViewer(objKey, m_Condition);

				// objKey and objPlanKey must be boxed ints; any other type makes the cast throw,
				// which the catch below reports through OpenErrorBox.
				int nKey                      = (int)objKey;
				string nMode                  = objMode.ToString();
				ICondition oCondition         = (ICondition)ContextSA.NewComponent("Welririx.CDR.Planning.Condition", null, CurrentUser);
				IPlanningApplication oPlan    = (IPlanningApplication)ContextSA.NewComponent("Welririx.CDR.Planning.PlanningApplication", null, CurrentUser);

				if (oPlan != null)
				{
					CompList.Add(oPlan, m_APPL);
				}

				if (oCondition != null)
				{
					CompList.Add(oCondition, m_Condition);
				}

				// Only Update mode with a key above 1 loads an existing condition; in Add mode the
				// condition stays a new, unloaded component.
				if ((nKey > 1) && (nMode == "Update"))
				{
					oCondition.ConditionKey = nKey;
					result = oCondition.LoadByKey();
				}

				// The application is loaded in every mode, and the window opens only when that
				// load succeeds.
				oPlan.PlanningApplicationKey = (int)objPlanKey;
				result = oPlan.LoadByKey();

				if (result.IsSuccess)
				{
					result = OpenWindow(this.PageUrl, 800, 636);
				}
			}
			catch (Exception e)
			{
				OpenErrorBox(e);
			}
			return result;
		}

		/// <summary>
		/// Runs when the page first loads: hides navigation and save-and-close buttons in Add mode,
		/// then for the data page reloads the condition by InitialCondKey and copies its fields
		/// into the edit boxes.
		/// </summary>
		protected override Result InitialLoad()
		{
			Result result = Result.Success;

			try
			{
				string nMode                  = (string)GetStateValue("CurrentMode");
				string nOrigAppr              = (string)GetStateValue("OrigApprCode");
				string pcViewPage             = (string)GetStateValue("ViewPage");
				string pcOrigApprv            = (string)GetStateValue("OrigApprBy");

				// The supervisor page has no data controls to fill, so loading stops here.
				if(pcViewPage.CompareTo("Supervisor") == 0)
					return result;

				if (nMode == "Add")
				{
					Welririx.UI.Web.Controls.Button oBack = (Welririx.UI.Web.Controls.Button)FindControl("btPrev");
					if (oBack != null)
					{
						oBack.Visible = false;
					}
					Welririx.UI.Web.Controls.Button oNext = (Welririx.UI.Web.Controls.Button)FindControl("btNext");
					if (oNext != null)
					{
						oNext.Visible = false;
					}
					Welririx.UI.Web.Controls.Button oToolbar = (Welririx.UI.Web.Controls.Button)FindControl("btSaveClose");
					if (oToolbar != null)
					{
						oToolbar.Visible = false;
					}
				}

				if(pcViewPage.CompareTo("Data") == 0)
				{
					result = base.InitialLoad();

					// InitialCondKey is unboxed as int, so it must have been stored by the data
					// overload of InitView.
					int nKey = (int)GetStateValue("InitialCondKey");

					if ((nMode == "Update") && (nKey > 1))
					{
						ICondition oCondition = (ICondition)NewComponent("Welririx.CDR.Planning.Condition");
						if (oCondition != null)
						{
							oCondition.ConditionKey = nKey;
							result = oCondition.LoadByKey();
							if (result.IsSuccess)
							{
								SetControlValue("ebConditionType", oCondition.ConditionType.Code);
								SetControlValue("ebApproval", oCondition.ApprovalCode.Code);
								SetControlValue("ebApprovedBy", oCondition.ApprovedBy.EmployeeID);
								SetControlValue("ebAssignedTo", oCondition.AssignedTo.EmployeeID);
								SetControlValue("HTMLComments2", oCondition.Comments);
								// These originals let OnConditionSave detect that an approved
								// condition's approval code was changed.
								SaveStateValue("OrigApprBy", oCondition.ApprovedBy.EmployeeID);
								SaveStateValue("OrigApprCode", oCondition.ApprovalCode.Code);
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				OpenErrorBox(e);
			}
			return result;
		}
		#endregion
		#endregion

		#region Condition buttons
		/// <summary>
		/// Opens the condition-type popup with true as the first value and, when the application is
		/// in CompList, its application type key as the second. The calling control's id is kept in
		/// session for ConditionPopupClosed.
		/// </summary>
		public Result PlanConditionTypePopup()
		{
      Result result = Result.Success;

			object[] vals = new object[2];
			vals[0] = true;
			IPlanningApplication oApp = (IPlanningApplication)CompList.GetByID(m_APPL);
			if (oApp != null)
			{
				// The application is loaded on demand so its ApplicationType is available.
				if (!oApp.IsLoaded)
				{
					oApp.LoadByKey();
				}
				vals[1] = oApp.ApplicationType.ApplicationTypeKey;
			}

			VContext.Session[SessionPopupSource] = VContext.SourceID;

			result = CallChildApplet("Welririx.CDR.Planning.PlanConditionTypePopupApplet", new EventDelegate(ConditionPopupClosed), vals);
			return result;
    }
		#endregion

		#region Condition Popup Closed
		/// <summary>
		/// Handles the popup's return, expecting a GridState first. For each selected row, the key
		/// column sets the condition type key only when above 1 (a cell "7" sets key 7; "1" is
		/// ignored), and the code column is written into the control that opened the popup.
		/// </summary>
		public Result ConditionPopupClosed(params object[] val)
		{
			GridState grid;

			if (val != null && val.Length > 0 && val[0] is GridState)
			{
				grid = val[0] as GridState;
				ICondition oCondition = (ICondition)CompList.GetByID(m_Condition);

				if (oCondition != null && grid.SelectedRows.Count > 0)
				{
					foreach (GridState.GridRow row in grid.SelectedRows)
					{
						foreach (GridState.GridCell cell in row.Cells)
						{
							if (cell.Column.ID != null)
							{
								if (cell.Column.Bind.CompareTo("ConditionType.ConditionTypeKey") == 0)
								{
									// A non-numeric cell value throws FormatException, which this
									// method does not catch.
									int nKey = int.Parse(cell.Value.ToString());
									if (nKey > 1)
									{
										oCondition.ConditionType.ConditionTypeKey = nKey;
									}
								}
								else if (cell.Column.Bind.CompareTo("ConditionType.Code") == 0)
								{
									SetControlValue(VContext.SourceID, cell.Value.ToString());
								}
							}
						}
					}//foreach
				}//if (grid.SelectedRows.Count > 0) 
			}//if (val != null && val.Length > 0 && val[0] is GridState) 
			return Result.Success;
		}

		#endregion

		#region Condition  Save and Close
		public Result OnConditionSave()
		{
			Result result = Result.Success;
			bool bApplyCond = false;
			IPlanningApplication oPlanApp = (IPlanningApplication)CompList.GetByID(m_APPL);
			ICondition oCondition         = (ICondition)CompList.GetByID(m_Condition);

			if (oCondition != null)
			{
				// A key of 1 or less means no type was picked from the popup, so the typed code is
				// matched case-insensitively against the types of the application's type; the
				// first match replaces the condition's type and no match leaves it as is.
				if (oCondition.ConditionType.ConditionTypeKey <= 1)
				{
					IConditionTypeCollection oCollection = (IConditionTypeCollection)ContextSA.NewComponent("Welririx.CDR.Planning.ConditionTypeCollection", null, CurrentUser);
					if(oCollection != null)
					{
						oCollection.ApplicationType = oPlanApp.ApplicationType.ApplicationTypeKey;
						oCollection.Load();

						foreach(IConditionType type in oCollection)
						{
							if(type.Code.ToUpper().CompareTo(oCondition.ConditionType.Code.ToUpper()) == 0)
							{
								oCondition.ConditionType = type;
								break;
							}
						}
					}
				}

				if (ValidatePageControls() == true)
				{
					string sCurMode          = (string)GetStateValue("CurrentMode");
					string esOrigAppr        = (string)GetStateValue("OrigApprCode");
					// DateTime(1,1,1) serves as the empty date written when approval is cleared.
					DateTime NullDateTime    = new DateTime(1, 1, 1);

					oCondition.PlanningApplication.PlanningApplicationKey = oPlanApp.PlanningApplicationKey;
					bApplyCond = true;

					// When the type needs supervisor approval: an approved condition needs it
					// again if its code is blank or differs from OrigApprCode (for example "A"
					// changed to "B"); an unapproved one needs it if a code was entered, otherwise
					// its approval fields are cleared.
					if (oCondition.ConditionType.IsSupervisorApprovalRequired == true)
					{
						bool bNeedApproval = false;
						if (oCondition.IsApproved == true)
						{
							// Blank means an empty string or exactly one space, the same test used
							// throughout.
							if (oCondition.ApprovalCode.Code.Length == 0 || oCondition.ApprovalCode.Code.CompareTo(" ") == 0)
								bNeedApproval = true;
							else if (esOrigAppr.CompareTo(oCondition.ApprovalCode.Code) != 0)
								bNeedApproval = true;
						}
						else
						{
							if (oCondition.ApprovalCode.Code.Length > 0 && oCondition.ApprovalCode.Code.CompareTo(" ") != 0)
								bNeedApproval = true;
							else
							{
								oCondition.ApprovedDateTime = NullDateTime;
								oCondition.ApprovedBy.EmployeeID = "";
								oCondition.IsApproved = false;
							}
						}

						if (bNeedApproval == true)
						{
							// The save is deferred to the supervisor dialog; on a successful call
							// the method returns code 100 so the caller does not treat the save as
							// done.
							result = CallChildApplet("Welririx.CDR.Planning.PlanConditionApplet", new EventDelegate(SupervisorDelegate), oCondition, oPlanApp, sCurMode);

							if (result.IsSuccess)
							{
								result = new Result(m_SUPERVISOR_REQUIRED,
								                    ResultSeverity.Failure, "");
							}
							
							bApplyCond = false;
						}
					}
					else
					{
						// Types without supervisor approval keep any entered code as is; a blank
						// code clears the approval date, approver and flag.
						if (oCondition.ApprovalCode.Code.Length == 0 || oCondition.ApprovalCode.Code.CompareTo(" ") == 0)
						{
							oCondition.ApprovedDateTime = NullDateTime;
							oCondition.ApprovedBy.EmployeeID = "";
							oCondition.IsApproved = false;
						}
					}
					
					if (bApplyCond == true)
					{
						// After an Add the view closes on success; an Update leaves it open.
						if (sCurMode == "Add")
						{
							result = oPlanApp.AddCondition(oCondition);
							if (result.IsSuccess)
							{
								result = OnCloseCondition();
							}
						}
						else
						{
							result = oPlanApp.UpdateCondition(oCondition);
						}
						IsClean = true;
					}
				}
				else
				{
					// Page validation failed, so nothing is saved and code 200 is returned.
					result = new Result(RESULTID_INVALIDPAGECTRL, ResultSeverity.Failure, "");
				}
			}
			return result;
		}

		/// <summary>
		/// Saves, then clears CompList and closes the condition view only when OnConditionSave
		/// succeeded, comparing against the two failure codes it sets.
		/// </summary>
		public Result OnConditionSaveClose()
		{
			Result result = Result.Success;
			result = OnConditionSave();

			if (result.IsSuccess)
			{
				if ((result.Severity != ResultSeverity.Failure) ||
				    (result.Code != m_SUPERVISOR_REQUIRED &&
				     result.Code != RESULTID_INVALIDPAGECTRL))
				{
					CompList.Clear();
					result = OnCloseCondition();
				}
			}
			return result;
		}

		/// <summary>
		/// Callback from the supervisor dialog: a first value of false closes the condition view,
		/// any other value leaves it open; the first value must be a bool.
		/// </summary>
		public Result SupervisorDelegate(params object[] vals)
		{
			Result result = Result.Success;
			if (vals.Length > 0 && (bool)vals[0] == false)
			{
				result = OnCloseCondition();
			}
			return result;
		}
		#endregion

		#region Condition Close
		/// <summary>
		/// Empties CompList before closing, so no components remain for the next view.
		/// </summary>
		public Result OnCloseCondition()
		{
			Result result = Result.Success;

			CompList.Clear();
			result = CloseView(true, false);
			return result;
		}
		#endregion

		#region Supervisor Override Buttons
		public void OnConditionSuperClose()
		{
			CloseModalView(true, true);
			return;
		}

		/// <summary>
		/// Validates the supervisor entered on the approval page and, only when every check passes,
		/// marks the condition approved, adds or updates it and closes the modal view. If any of
		/// the three CompList components is missing it returns Success without doing anything.
		/// </summary>
		public Result OnConditionSuperSave()
		{
			Result result = Result.Success;
			bool bApplyCond = true;
			string CurrentCondMode;

			CurrentCondMode = (string)GetStateValue("CurrentMode");

			ISupervisorApproval oSuper = (ISupervisorApproval)CompList.GetByID(m_SupervisorApproval);
			ICondition oCondition      = (ICondition)CompList.GetByID(m_Condition);
			IPlanningApplication oApp  = (IPlanningApplication)CompList.GetByID(m_APPL);

			if ((oSuper != null) && (oCondition != null) && (oApp != null))
			{
				// In Add mode the approval flag is reset before it is set again below.
				if (CurrentCondMode == "Add")
				{
					oCondition.IsApproved = false;
				}

				// A blank user name (empty or one space) is rejected with a validation message
				// instead of being loaded.
				if ((oSuper.Supervisor.UserName.Length > 0) && (oSuper.Supervisor.UserName.CompareTo(" ") != 0))
				{
					result = oSuper.Supervisor.Load();

					if (result.IsSuccess)
					{
						if (oSuper.Supervisor.Employee.IsSupervisor == false)
						{
							SetValidationMessage("ebUserName", 
							                                    "This user name does not belong to a supervisor");
							bApplyCond = false;
						}
						else
						{
							IAccessUser oAccessUser = (IAccessUser)ContextSA.NewComponent("Welririx.Core.AccessControl.AccessUser", null, CurrentUser);
							if (oAccessUser != null)
							{
								string  sPassword = (string)GetControlValue("ebPassword");
								bool bValid   = true;

								oAccessUser.UserName = oSuper.Supervisor.UserName;
								oAccessUser.Load();

								DateTime dnull      = new DateTime(1, 1, 1);

								// The supervisor counts as current when the expiry date is unset
								// (DateTime(1,1,1)) or lies in the future.
								if ((oAccessUser.Employee.ExpireDate.CompareTo(dnull) == 0) ||
								    oAccessUser.Employee.ExpireDate.CompareTo(DateTime.Now) > 0)
								{
									// ComparePassword reports a mismatch through bValid; its
									// Result is combined into result, so only a successful
									// comparison with bValid false shows "Invalid Password".
									result = result + oAccessUser.ComparePassword(sPassword, ref bValid);

									if (result.IsSuccess == true && bValid == false)
									{
										bApplyCond = false;

										SetValidationMessage("ebPassword", 
										                                    "Invalid Password");
									}
								}
								else
								{
									SetValidationMessage("ebUserName", "This supervisor has expired");
									bApplyCond = false;
								}
							}
							else
							{
								bApplyCond = false;
							}
						}
					}
				} // if (oSuper.Supervisor.UserName.Length > 0 && oSuper.Supervisor.UserName.CompareTo(" ") != 0)
				else
				{
					SetValidationMessage("ebUserName", "A supervisor user name is required");
					bApplyCond = false;
				}

				if (result.IsSuccess)
				{
					if (bApplyCond == true)
					{
						DateTime NullDateTime = new DateTime(1, 1, 1);
						oCondition.PlanningApplication.PlanningApplicationKey = oApp.PlanningApplicationKey;

						// The supervisor becomes the approver, but a blank approval code clears
						// the approver, date and flag again, so the condition is saved unapproved.
						oCondition.ApprovedBy.EmployeeID = oSuper.Supervisor.Employee.EmployeeID;
						oCondition.IsApproved = true;

						if (oCondition.ApprovalCode.Code.Length == 0 || oCondition.ApprovalCode.Code.CompareTo(" ") == 0)
						{
							if (oCondition.IsApproved)
							{
								oCondition.ApprovedDateTime = NullDateTime;
								oCondition.ApprovedBy.EmployeeID = "";
								oCondition.IsApproved = false;
							}
						}						
					}
				}

				if (result.IsSuccess)
				{
					if (bApplyCond == true)
					{
						if (CurrentCondMode == "Add")
						{
							result = oApp.AddCondition(oCondition);
						}
						else
						{
							result = oApp.UpdateCondition(oCondition);
						}
					}
				}//result.IsSuccess

				// On success with all checks passed the modal closes; otherwise it stays open
				// showing the validation messages set above.
				if (result.IsSuccess)
				{
					if (bApplyCond == true)
					{
						CompList.Clear();
						result = CloseModalView(true, false);
					}
				}//result.IsSuccess
			}//Valid
			return result;
		}
		#endregion

		#region Info Viewer Next and Back

		public Result InfoNextButtonClicked(object val, bool windowClosed)
		{
			Result result = base.InfoNextButtonClicked(val, windowClosed);
			return result;
		}

		public Result InfoPreviousButtonClicked(object val, bool windowClosed)
		{
			Result result = base.InfoPreviousButtonClicked(val, windowClosed);
			return result;
		}
		#endregion

		#region Cleanup/Defaults

		/// <summary>
		/// Removes every state value this applet stores and the popup-source session entry.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue("CurrentMode");            
			ClearStateValue("ApplicationKey");        
			ClearStateValue("InitialCondKey");        
			ClearStateValue("OrigApprCode");        
			ClearStateValue("OrigApprBy");        
			ClearStateValue("ViewPage");        

			// Clear sessions
			if (VContext.Session[SessionPopupSource] != null)
			{
				VContext.Session.Remove(SessionPopupSource);
			}

		}

		/// <summary>
		/// Sets modal page validation, resets mode to "" and the application key to 1, then clears
		/// CompList and adds a fresh supervisor-approval component for OnConditionSuperSave.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;

			PageValidationMode = PageValidationMode.Modal;
			try
			{
				SaveStateValue("CurrentMode", "");
				SaveStateValue("ApplicationKey", 1);
				result = base.SetDefaultValues();
				
				if (CompList != null)
				{
					CompList.Clear();
				}

				ISupervisorApproval oSuper = (ISupervisorApproval)ContextSA.NewComponent("Welririx.CDR.Planning.SupervisorApproval", null, CurrentUser);
				if (oSuper != null)
				{
					CompList.Add(oSuper, m_SupervisorApproval);
				}
			}

			catch (Exception e)
			{
				OpenErrorBox(e);
			}
			return result;
		}
		#endregion
	}
}
