/*
 * Hosts a planning application's conditions grid inside a parent applet and keeps the grid's
 * rights and data in step with that application. Initialization registers one planning application
 * component under m_Plan, loads it when the key is an int above 1, and records the client IDs of
 * the grids it finds. Those IDs are kept in state between postbacks and resolved again by
 * GetGridID. Grid cell values are read back through GetGridCellData. Add and update open a child
 * condition applet, and LoadCondition reloads the grid when it returns. The condition type popup
 * writes its selection into the grid's editor record through PopupClosed.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Reporting;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.State;
using Welririx.UI.Web;
using Welririx.Search;
using Welririx.Core.Data;
using Welririx.Core.Exceptions;
using Welririx.Core.Systems;
using Welririx.Core.Business;
using Welririx.CDR.Address;
using Welririx.Resources;

// ..........................................
// PlanConditionGridApplet
// this applet contains applet and Grid for PlanConditions
// ..........................................


namespace Welririx.CDR.Planning {
	/// <summary>
	/// Applet showing the conditions of a planning application in a grid.
	/// </summary>
	public class PlanConditionGridApplet : ContainedVisualApplet {
		/// <summary>
		/// Component ID of the planning application in CompList; it is registered in
		/// SetDefaultValues and every lookup goes through it.
		/// </summary>
		private const string m_Plan = "PlanningApplication";
		/// <summary>
		/// Action codes for GetGridCellData: m_nActionAdd reads AddedRows, and any other value
		/// reads UpdatedRows. m_nActionAdd is also the first argument OnConditionAdd passes to the
		/// child applet.
		/// </summary>
		private const int m_nActionAdd = 1;
		private const int m_nActionUpd = 2;
		
		// List of Grid Name which will stay after page_load
		private const string m_GridNames = "GridNames";
		/// <summary>
		/// Client IDs of the grids found on the page, filled by InitViewEx and InitialLoad and
		/// carried across postbacks by state. GetGridID enumerates it, so it must be non-null
		/// before that is called.
		/// </summary>
		private ArrayList m_GridNamesList;
		/// <summary>
		/// State key, not the value, of the flag that is true once PopupClosed has written a
		/// condition type key into the grid.
		/// </summary>
		private string m_KeyFromPopup = "KeyFromPopup";

		/// <summary>
		/// The constructor.
		/// </summary>
		public PlanConditionGridApplet() {
		}

		/// <summary>
		/// Page Url
		/// </summary>
		/// <value></value>
		protected override string PageUrl {
			get {
				return PagePath + "/PlanConditionGrid.ascx";
			}
		}

		/// <summary>
		/// Key for storing Popup source event id
		/// </summary>
		protected string SessionPopupSource {
			// The key is prefixed with the context instance ID, so each applet instance keeps its
			// own popup source; an instance "A1" stores it under "A1_SOURCE".
			get { return ((Context)VContext).InstanceId + "_SOURCE"; }
		}

		/// <summary>
		/// Set default values
		/// </summary>
		/// <returns></returns>
		protected override Result SetDefaultValues() {
			Result res = base.SetDefaultValues();

			// Nothing has come from the popup yet in a fresh setup.
			SaveStateValue(m_KeyFromPopup, false);

			// Starts an empty list that the later grid scans fill; RetrieveStateSettings replaces
			// it on postbacks.
			m_GridNamesList = new ArrayList();

			if (res.IsSuccess) {
				// Emptying CompList leaves the planning application as the only component under
				// m_Plan. It is only added when the base defaults succeed.
				if (CompList != null) {
					CompList.Clear();
				}
				CompList.Add("Welririx.CDR.Planning.PlanningApplication", m_Plan);
			}
			return res;
		}

		/// <summary>
		/// Clean up states
		/// </summary>
		protected override void CleanUpStateSettings() {
			base.CleanUpStateSettings();
			ClearStateValue(m_GridNames);
			ClearStateValue(m_KeyFromPopup);
			// ExtCond is read by InitViewEx; leaving it true makes grids found there follow the
			// bottom and right edges.
			SaveStateValue("ExtCond", true);
		}

		/// <summary>
		/// Retrieve States
		/// </summary>
		/// <returns></returns>
		protected override Result RetrieveStateSettings() {
			Result res = base.RetrieveStateSettings();

			// A missing state value casts to null, and the null checks in InitViewEx and
			// InitialLoad then skip recording grid IDs.
			m_GridNamesList = (ArrayList)GetStateValue(m_GridNames);

			return res;
		}

		/// <summary>
		/// Save States
		/// </summary>
		/// <param name="final"></param>
		protected override void SaveStateSettings(bool final) {
			base.SaveStateSettings(final);
			// Persisting the list lets GetGridID resolve decorated grid IDs on later requests.
			SaveStateValue(m_GridNames, m_GridNamesList);
		}

		/// <summary>
		/// The initialize method that needs to be called after being assigned a key.
		/// WARNING: Clears all contained data
		/// </summary>
		/// <param name="key">The keys of the object</param>
		public override Result InitView(object key) {
			Result r = Result.Success;

			// Only int keys above 1 load the plan; 0, 1, negative or non-int keys skip the load
			// but still reach base.InitView.
			if (r.IsSuccess && key != null) {
				if (key is int) {
					// Get Planning by ID
					if (((int)key) > 1) {
						IPlanningApplication oDPlan = (IPlanningApplication)CompList.GetByID(m_Plan);
						oDPlan.Clear();
						oDPlan.PlanningApplicationKey = ((int)key);
						r = oDPlan.LoadByKey();
					}
				}

				// The value returned comes from base.InitView, which replaces the LoadByKey
				// result.
				r = base.InitView(key);
			}

			return r;
		}

		/// <summary>
		/// The initialize method that needs to be called after being assigned a key.
		/// WARNING: Clears all contained data
		/// </summary>
		/// <param name="key">The keys of the object</param>
		public override Result InitViewEx(object key, UserControlContainer ucc) {
			Result r = Result.Success;
			
			// Base runs first so that ucc already holds the loaded controls before they are
			// scanned.
			r = base.InitViewEx(key, ucc);

			if (r.IsSuccess) {

				// Only two levels are scanned: direct children of ucc and their children. A Grid
				// nested deeper is neither anchored nor recorded.
				if (ucc.Controls.Count > 0) {
					foreach ( Control c in ucc.Controls) {
						foreach ( Control ctrl in c.Controls) {
							if (ctrl!=null) {
								Grid g = ctrl as Grid;
								if (g!=null) {
									if (GetStateValue("ExtCond")!=null && (bool)GetStateValue("ExtCond")) {
										g.FollowsBottomEdge = true;
										g.FollowsRightEdge = true;
									}
									if (m_GridNamesList!=null && g.ClientID.Length>0) 
										m_GridNamesList.Add(g.ClientID.ToString());
								}
							}
						}  
					}
				}

				// Same load as InitView, done only after the base call succeeded; its result
				// becomes the returned result.
				if (key!=null && key is int && ((int)key) > 1) {
					IPlanningApplication plan = (IPlanningApplication)CompList.GetByID(m_Plan);
					plan.Clear();
					plan.PlanningApplicationKey = ((int)key);
					r = plan.LoadByKey();
				}

			}

			return r;
		}


		/// <summary>
		/// This method should be overridden to perform your own loading after
		/// the view is initialized.
		/// </summary>
		/// <returns>The success or failure result</returns>
		protected override Result InitialLoad() {
			Result r = base.InitialLoad();

			Welririx.UI.Web.Events.EventDelegate d = ParentDelegate;
			int nAppletID = (d != null) ? d.AppletID : 0;

			// When the grid exists, access rights are applied and its client ID is recorded for
			// GetGridID.
			Grid grdConditions = (Grid)FindControl("gConditions");
			if (grdConditions!= null) {
				// Result operator + combines the access result into r rather than replacing it.
				r += SetAccessFromType();

				if (m_GridNamesList!=null && grdConditions.ClientID.Length > 0) 
					m_GridNamesList.Add(grdConditions.ClientID.ToString());
			}

			return r;
		}

		
		/// <summary>
		/// Validate the applet.
		/// </summary>
		/// <returns>The success or failure result</returns>
		public override Result OnValidate() {
			Result r = Result.Success;

			r = base.OnValidate();

			return r;
		}

		/// <summary>
		/// Perform add or update
		/// </summary>
		/// <param name="nAction">add or update</param>
		/// <returns></returns>
		private Result DoAddOrUpdateCondition(int nAction) {
			// Reads the single added or updated row of the conditions grid into a Condition, then
			// calls AddCondition or UpdateCondition on the plan.
			Result res = Result.Success;

			IConditionType oConditionRefType = (IConditionType)NewComponent("Welririx.CDR.Planning.ConditionType");
			ICondition oCondition = (ICondition)NewComponent("Welririx.CDR.Planning.Condition");
			string sGridName = "gConditions";
			IPlanningApplication oDPlan = (IPlanningApplication)CompList.GetByID(m_Plan);

			if (oDPlan != null) {
				// ConditionTypeKey
				string sKey = GetGridCellData("ConditionType.ConditionTypeKey", sGridName, nAction);
				// The conversion is outside any try, so an exception it throws leaves this method.
				int nCondTypeKey = (int)TypeDescriptor.GetConverter(typeof(int)).ConvertFromString(sKey);

				// An update loads the stored condition first, so fields not read from the grid
				// keep their saved values. An add attaches the condition to the plan instead.
				if (nAction == m_nActionUpd) {	
					string sCondKey = GetGridCellData("ConditionKey", sGridName, nAction);
					oCondition.ConditionKey = (int)TypeDescriptor.GetConverter(typeof(int)).ConvertFromString(sCondKey);
					oCondition.LoadByKey();
				}
				else {
					oCondition.PlanningApplication = oDPlan;
				}

				// ConditionType.Code
				oCondition.ConditionType.Code = GetGridCellData("ConditionType.Code", sGridName, nAction);
				oCondition.ConditionType.ConditionTypeKey = nCondTypeKey;
				// ApprovalCode.Code
				oCondition.ApprovalCode.Code = GetGridCellData("ApprovalCode.Code", sGridName, nAction);
				// ApprovedDateTime
				if (nAction == m_nActionUpd) {
					string sDate = GetGridCellData("ApprovedDateTime", sGridName, nAction);
					// A date that fails to convert becomes error 1004 carrying the exception text,
					// and the steps gated on res.IsSuccess are then skipped.
					try {
						oCondition.ApprovedDateTime = (DateTime)TypeDescriptor.GetConverter(typeof(DateTime)).ConvertFromString(sDate);
					} catch (Exception ex) {
						res = new Result(1004, ResultSeverity.Error, ex.ToString());
					}
					// ApprovedBy.EmployeeID
					if (res.IsSuccess) {
						oCondition.ApprovedBy.EmployeeID = GetGridCellData("ApprovedBy.EmployeeID", sGridName, nAction);
						// AppliedBy.EmployeeID
						oCondition.AppliedBy.EmployeeID = GetGridCellData("AppliedBy.EmployeeID", sGridName, nAction);
					}
					
					// AppliedDateTime
					if (res.IsSuccess) {
						string sAppliedDate = GetGridCellData("AppliedDateTime", sGridName, nAction);
						try {
							oCondition.AppliedDateTime = (DateTime)TypeDescriptor.GetConverter(typeof(DateTime)).ConvertFromString(sAppliedDate);
						} catch (Exception ex) {
							res = new Result(1004, ResultSeverity.Error, ex.ToString());
						}
					}

					// IsSupervisorRequired
					string sSuperReq = GetGridCellData("IsSupervisorRequired", sGridName, nAction);
					// Only "Y" gives true; "N", an empty string or a missing cell all give false.
					oCondition.IsSupervisorRequired = (sSuperReq.ToString() == "Y" ? true : false);
				}
				// AssignedTo.EmployeeID
				if (res.IsSuccess) {
					oCondition.AssignedTo.EmployeeID = GetGridCellData("AssignedTo.EmployeeID", sGridName, nAction);
				}

				// Comments
				if (res.IsSuccess) {
					oCondition.Comments = GetGridCellData("Comments", sGridName, nAction);
				}

				if (nAction == m_nActionUpd) {
					// Condition Key
					string sCondKey = GetGridCellData("ConditionKey", sGridName, nAction);
					// The key is read from the grid again just before the update, after the fields
					// have been filled.
					oCondition.ConditionKey = (int)TypeDescriptor.GetConverter(typeof(int)).ConvertFromString(sCondKey);
					if (res.IsSuccess)
						res = oDPlan.UpdateCondition(oCondition);
				}
				else {
					// Add only runs when every earlier step succeeded.
					if (res.IsSuccess)	// Only if
						res = oDPlan.AddCondition(oCondition);
				}

				// Refresh and reload happen even when add or update failed, so the grid shows what
				// is stored.
				if (oDPlan.PlanningApplicationKey > 1) {
					string sGridID = GetGridID(sGridName);
					GridState gs = (GridState)GetControlValue(sGridID);
					if (gs != null)
						gs.Refresh(true);
				
					oDPlan.LoadByKey();
				}
			}

			return res;
		}

		/// <summary>
		/// Called when Add Condition is clicked
		/// </summary>
		/// <returns></returns>
		public Result OnConditionAdd() {
			Result res = Result.Success;
		
			try {
				IPlanningApplication oDPlan = (IPlanningApplication)CompList.GetByID(m_Plan);
				if (oDPlan != null) {
					// LoadCondition is the callback when the child applet closes. An exception
					// goes to OpenErrorBox while res stays Success.
					res = CallChildApplet("Welririx.CDR.Planning.PlanConditionApplet", new Welririx.UI.Web.Events.EventDelegate(LoadCondition), m_nActionAdd, oDPlan.PlanningApplicationKey, "Add");
				}

			} catch (Exception ex) {
				OpenErrorBox(ex);
			}

			return res;
		}
	
		/// <summary>
		/// Reload the conditions when the popup returns
		/// </summary>
		/// <param name="keys"></param>
		/// <returns></returns>
		public Result LoadCondition(params object[] keys) {
			Result res = Result.Success;

			// Matched by partial name; with no such grid state the conditions are not reloaded.
			// The keys are ignored.
			GridState gs = (GridState)GetControlValueContaining("gConditions");
			if (gs != null) {
				IPlanningApplication oDPlan = (IPlanningApplication)CompList.GetByID(m_Plan);
				// Reloading the plan's Conditions collection before the refresh makes the grid
				// show the rows the child applet saved.
				IReadOnlyComponent gc = oDPlan.Conditions;
				gc.Load();
				gs.Refresh(true);
			}
			return res;
		}

		/// <summary>
		/// Called when Update condition is clicked
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public Result OnConditionChange(object key) {
			Result res = Result.Success;
			
			try {
				IPlanningApplication oDPlan = (IPlanningApplication)CompList.GetByID(m_Plan);
				if (oDPlan != null) {
					// Unlike add, the first argument is the row key passed in, not an action code.
					res = CallChildApplet("Welririx.CDR.Planning.PlanConditionApplet", new Welririx.UI.Web.Events.EventDelegate(LoadCondition), key, oDPlan.PlanningApplicationKey, "Update");
				}
			
			} catch (Exception ex) {
				OpenErrorBox(ex);
			}

			return res;
		}

		/// <summary>
		/// Called when Delete Conditons is chiked
		/// </summary>
		/// <returns></returns>
		public Result OnConditionDelete() {

			Result res = Result.Success;
		
			ICondition oCondition = (ICondition)NewComponent("Welririx.CDR.Planning.Condition");
			IPlanningApplication oDPlan = (IPlanningApplication)CompList.GetByID(m_Plan);

			string sGridID = GetGridID("gConditions");
			if (sGridID != null) {
				
				object o = GetControlValue(sGridID);

				if (o is GridState) {
					ArrayList aKeys = ((GridState)o).DeletedKeys;
					// Only a single deleted key is handled; zero or several deleted rows delete
					// nothing.
					if (aKeys.Count == 1) {
						string sKeys = aKeys[0].ToString();

						try {
							oCondition.ConditionKey = (int)TypeDescriptor.GetConverter(typeof(int)).ConvertFromString(sKeys);
						} catch (Exception ex) {
							res = new Result(1004, ResultSeverity.Error, ex.ToString());
						}

						if (res.IsSuccess) {
							// A key that converts but is 1 or less is not deleted.
							if (oCondition.ConditionKey > 1) {
								res = oDPlan.DeleteCondition(oCondition);
							}
						}
					}

					// The plan reloads whenever a grid state was found, whether or not anything
					// was deleted.
					if (oDPlan != null)
						if (oDPlan.PlanningApplicationKey > 1) 
							oDPlan.LoadByKey();

				}
			}

			return res;
		}
		
		/// <summary>
		/// Popup Plan Conditon Type Search
		/// </summary>
		/// <returns></returns>
		public Result PlanConditionTypePopup() {
			Result res = Result.Success;

			// The slots match the modal flag and application type key taken by
			// PlanConditionTypePopupApplet.InitView(bool, int). Slot 1 stays null when no plan is
			// registered.
			object[] oKeys = new object[2];
			oKeys[0] = true;

			IPlanningApplication oDPlan = (IPlanningApplication)CompList.GetByID(m_Plan);
			if (oDPlan != null) {
				
				// IF Planning Application is not loaded
				if (! oDPlan.IsLoaded )
					oDPlan.LoadByKey();
		
				oKeys[1] = oDPlan.ApplicationType.ApplicationTypeKey;
			}

			// The opening control's ID is kept in session so PopupClosed can send the chosen code
			// back to it.
			VContext.Session[SessionPopupSource] = VContext.SourceID;
			res = CallChildApplet("Welririx.CDR.Planning.PlanConditionTypePopupApplet", new Welririx.UI.Web.Events.EventDelegate(PopupClosed), oKeys);
			return res;
		}

		/// <summary>
		/// Condition type search popup return
		/// </summary>
		/// <param name="info"></param>
		/// <returns></returns>
		public Result PopupClosed(params object[] info) {

			GridState gs = FindGridState("gConditions");

			// The condition checks a GridState result and a stored source. Closing without a
			// selection, or a second close after the session key has been removed, does nothing.
			if ( info != null && info.Length > 0 && info[0] is GridState && VContext.Session[SessionPopupSource] != null ) {
				// Pass the result of search back to the source
				string sSourceId = (string)VContext.Session[SessionPopupSource];
				VContext.Session.Remove(SessionPopupSource);
				GridState result = info[0] as GridState;
				if ( result != null && result.SelectedRows.Count > 0 ) {
					foreach(GridState.GridRow oGridRow in result.SelectedRows) {
						foreach(GridState.GridCell oGridCell in oGridRow.Cells) {
							if (oGridCell.Column.ID != null) {
								if (oGridCell.Column.Bind.CompareTo("ConditionType.ConditionTypeKey") == 0) {
									// int.Parse throws on a non-numeric cell value, and that
									// exception is not caught here.
									int nCondTypeKey = int.Parse(oGridCell.Value.ToString());
									if (nCondTypeKey > 1)
										if (gs != null) {
											// Writes the key into the editor record's column at
											// index 10, and only when the key is above 1 and the
											// grid state exists.
											gs.SetCellValue("_EDITOR_RECORD_", gs.Columns[10], nCondTypeKey);
											this.SaveStateValue(m_KeyFromPopup, true);
										}
								}
								else if (oGridCell.Column.Bind.CompareTo("ConditionType.Code") == 0) {
									SetControlValue(sSourceId, oGridCell.Value.ToString());
								}
							}
						}
					}
				}

			}

			// Success is returned in every case, including when nothing was applied.
			return Result.Success;
		}

		/// <summary>
		/// Gets Grid Celled Data. nActionFlag distinguishes between Edit or Delete.
		/// </summary>
		/// <param name="sBind">Bind Name</param>
		/// <param name="sGridName"></param>
		/// <param name="nActionFlag">Return Value</param>
		/// <returns></returns>
		private string GetGridCellData(string sBind, string sGridName, int nActionFlag) {
			
			// Returns "" when the grid is not found, when the chosen row set does not hold exactly
			// one row, or when no column is bound to sBind.
			string sValue = "";
			string sGridID = "";
			
			if (sGridName != null && sGridName.Length > 0) {
				sGridID = GetGridID(sGridName);
				if (sGridID != null) {
					GridState gsConds = GetControlValue(sGridID) as GridState;

					if ( gsConds != null ) {
						GridState.GridRowCollection gsCond = null;
						if (nActionFlag == m_nActionAdd) {
							gsCond = gsConds.AddedRows;
						}
						else {
							gsCond = gsConds.UpdatedRows;
						}
					
						if (gsCond.Count == 1) {
							// The first column whose Bind equals sBind wins; for example, one
							// updated row whose Comments cell holds "x" returns "x" for
							// "Comments".
							foreach(GridState.GridCell oGridCell in gsCond[0].Cells) {
								if (oGridCell.Column.ID != null) {
									if (oGridCell.Column.Bind.CompareTo(sBind) == 0) {
										sValue = oGridCell.Value.ToString();
										break;
									}
								}
							}
						}
					}
				}
			}

			return sValue;
		}

		/// <summary>
		/// Get the actual ID of the grid
		/// </summary>
		/// <param name="sGridID"></param>
		/// <returns></returns>
		private string GetGridID(string sGridID) {
			// Returns the first entry ending with the name. Without a match sID keeps the last
			// entry visited, and it is "" when the list is empty. With ["p_gA","p_gConditions"],
			// "gConditions" gives "p_gConditions", and "gZ" also gives "p_gConditions".
			string sID = "";
			foreach( object o in m_GridNamesList) {
				sID = (string)o;
				if ( sID.EndsWith(sGridID)) {
					break;
				}
			}
			
			return sID;
		}

		/// <summary>
		/// Find the Grid SateValue
		/// </summary>
		/// <param name="sGridID"></param>
		/// <returns></returns>
		private GridState FindGridState(string sGridID) {
			// A key matches when it equals the name or contains "_" plus the name. The value's
			// full type name must be GridState exactly, and the first match the enumerator yields
			// is returned.
			string sFind = "_" + sGridID;

			IDictionaryEnumerator enumerator = VContext.ControlValues.GetEnumerator();
			while (enumerator.MoveNext()) {
				if ((enumerator.Key.ToString() == sGridID || enumerator.Key.ToString().IndexOf(sFind) != -1) &&
					enumerator.Value.GetType().FullName == "Welririx.UI.Web.Controls.GridState") {
					return (GridState)enumerator.Value;
				}
			}
			return null;
		}

		/// <summary>
		/// Determine controls to display. 
		/// </summary>
		/// <returns></returns>
		private Result SetAccessFromType() {
			Result r = Result.Success;

			if (ParentDelegate != null) {
				string sBaseAccessPath = (string)GetDelegateProperty(ParentDelegate, "BaseAccessPath");
				string sAccessType = (string)GetDelegateProperty(ParentDelegate, "AccessType");
			
				// Access types other than those in the switch leave both paths empty. Rights are
				// then checked against bare "Add", "Update" and "Delete" names plus the status
				// suffix.
				string sConAccessPath = "";
				string sConnAccessPath = "";

				if (sBaseAccessPath != null && sAccessType != null) {
					// Uses the decorated name, unlike the plain FindControl in InitialLoad that
					// leads here.
					Grid gConditions = (Grid)FindControl(GetDecoratedName("gConditions"));
					if (gConditions != null) {
					
						switch (sAccessType) {
							case "RecordResult":
					
								sConAccessPath = sBaseAccessPath + "View Conditions/View Conditions/";
								sConnAccessPath = "CDR/Planning/Status Codes/Review/Record Review Results/View Conditions/View Conditions/";
							
								break;

							case "InspRecordResult":
								sConAccessPath = sBaseAccessPath + "View Conditions/View Conditions/";
								sConnAccessPath = "CDR/Planning/Status Codes/Inspection/Record Inspection Results/View Conditions/View Conditions/";
								break;

						}		

						IPlanningApplication plan = (IPlanningApplication)CompList.GetByID(m_Plan);
						// The second path ends in the plan's status code, so rights can differ by
						// status; for example, a status "X" checks ".../Add/Status/X".
						gConditions.CanAdd = CurrentUser.HaveAccRight(sConAccessPath + "Add", sConnAccessPath + "Add/Status/" + plan.PlanApplicationStatus.Code);
						gConditions.CanEdit = CurrentUser.HaveAccRight(sConAccessPath + "Update", sConnAccessPath + "Update/Status/" + plan.PlanApplicationStatus.Code);
						gConditions.CanDelete = CurrentUser.HaveAccRight(sConAccessPath + "Delete", sConnAccessPath + "Delete/Status/" + plan.PlanApplicationStatus.Code);
						
						r += ShowControl(GetDecoratedName("gConditions"), CurrentUser.HaveAccRight(sConAccessPath + "View Conditions", sConnAccessPath + "View/Status/" + plan.PlanApplicationStatus.Code));
					}
				}
			}

			return r;
		}

		/// <summary>
		/// Set Security for gConditions
		/// </summary>
		/// <returns></returns>
		protected override Result LoadPrimaryComponent() {
			Result r = base.LoadPrimaryComponent();

			if (ParentDelegate != null) {
				string sBaseAccessPath = (string)GetDelegateProperty(ParentDelegate, "BaseAccessPath");
				string sAccessType = (string)GetDelegateProperty(ParentDelegate, "AccessType");
			
				string sConAccessPath = "";
				string sConnAccessPath = "";

				if (sBaseAccessPath != null && sAccessType != null) {
					// Sets the same rights on the grid's state object rather than the control and
					// handles only "RecordResult". Visibility is applied to the "_Outer" wrapper
					// of the grid.
					GridState gConditions = (GridState)GetControlValueContaining("gConditions");
					if (gConditions != null) {
					
						switch (sAccessType) {
							case "RecordResult":
					
								sConAccessPath = sBaseAccessPath + "View Conditions/View Conditions/";
								sConnAccessPath = "CDR/Planning/Status Codes/Review/Record Review Results/View Conditions/View Conditions/";
							
								break;

						}		

						IPlanningApplication plan = (IPlanningApplication)CompList.GetByID(m_Plan);
						gConditions.CanAdd = CurrentUser.HaveAccRight(sConAccessPath + "Add", sConnAccessPath + "Add/Status/" + plan.PlanApplicationStatus.Code);
						gConditions.CanEdit = CurrentUser.HaveAccRight(sConAccessPath + "Update", sConnAccessPath + "Update/Status/" + plan.PlanApplicationStatus.Code);
						gConditions.CanDelete = CurrentUser.HaveAccRight(sConAccessPath + "Delete", sConnAccessPath + "Delete/Status/" + plan.PlanApplicationStatus.Code);
						
						r += ShowControl(GetDecoratedName("gConditions") + "_Outer", CurrentUser.HaveAccRight(sConAccessPath + "View Conditions", sConnAccessPath + "View/Status/" + plan.PlanApplicationStatus.Code));
					}
				}
			}
			
			return r;
		}

	}
}
