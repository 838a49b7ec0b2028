/*
 * Drives the change of status and process state for one planning application or for a batch of
 * them. SetDefaultValues registers a planning-application component and a status-log component in
 * CompList, and later methods fetch them by the same IDs. Either InitView overload opens the
 * change page and records in applet state the page name, a mode of "Single" or "Multiple", and for
 * batches the keys, a same-type flag and an application type key. The popup helpers keep the
 * calling control's ID in session so their close handlers can write the picked value back.
 * OnChangeStateStatusSave checks the chosen status against the status-code links for the
 * application type, then updates one application or every application in the batch the user has
 * rights for.
 */
using System;
using System.Collections;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Planning
{
	/// <summary>
	/// Summary description for PlanChangeStatusStateApplet.
	/// </summary>
	public class PlanChangeStatusStateApplet : ChildVisualApplet
	{
		/// <summary>
		/// IDs under which the two business components are stored in CompList and fetched with
		/// GetByID.
		/// </summary>
		private const string m_APPLAN				= "PlanningApplication";
		private const string m_STATLOG				= "StatusLog";
		/// <summary>
		/// Round-tripped through applet state by SaveStateSettings and RetrieveStateSettings under
		/// the m_CurApplicationStatus key.
		/// </summary>
		private string m_CurApplicationStatusVar	= "";
		private string m_CurProcessStateVar			= "";
		/// <summary>
		/// State keys, not values; they pair with the two Var fields above.
		/// </summary>
		private const string m_CurApplicationStatus = "CurAPPLANApplicationStatus";
		private const string m_CurProcessState		= "CurAPPLANProcessState";
		

		/// <summary>
		/// Session key made unique per applet instance. Each popup method stores the calling
		/// control's source ID here before opening its popup, and the close handlers read it and
		/// then remove it.
		/// </summary>
		protected string SessionPopupSource
		{
			get {return ((Context)base.VContext).InstanceId + "_SOURCE";}
		}


		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;
			try
			{
				result = base.SetDefaultValues();
				if (CompList != null)
				{
					CompList.Clear();
				}

				// CompList is cleared first so that calling this again does not register the
				// components twice under the same IDs.
				CompList.Add(base.NewComponent("Welririx.CDR.Planning.PlanningApplication", base.Context.CurrentUser), m_APPLAN);
				CompList.Add(base.NewComponent("Welririx.CDR.Planning.StatusLog", base.Context.CurrentUser), m_STATLOG);

			}
			catch(Exception e)
			{
				base.OpenErrorBox(e);
			}

			return result;
		}

		//Added to address the problem of preserving the applet values in the popup page.--Starts

		/// <summary>
		/// Retrieves the state values stored in the session and assignes values to the applet properties.
		/// Return null if it failed to retrieve the values.
		/// </summary>
		/// <returns>Result 'Success' if the operation is success</returns>
		protected override Result RetrieveStateSettings() 
		{
			Result result = base.RetrieveStateSettings();
			this.m_CurApplicationStatusVar = (string)this.GetStateValue(PlanChangeStatusStateApplet.m_CurApplicationStatus);
			this.m_CurProcessStateVar		= (string)this.GetStateValue(PlanChangeStatusStateApplet.m_CurProcessState);
			return result;
		}


		/// <summary>
		/// Stores the values that needs to persist to the session/ state.
		/// </summary>
		/// <param name="final"><c>true</c> if the return is done without hitting the back button.</param>
		protected override void SaveStateSettings(bool final)
		{
			base.SaveStateSettings(final);
			this.SaveStateValue(PlanChangeStatusStateApplet.m_CurApplicationStatus, this.m_CurApplicationStatusVar);
			this.SaveStateValue(PlanChangeStatusStateApplet.m_CurProcessState, this.m_CurProcessStateVar);
		}

		
		/// <summary>
		/// Cleans up all the stored state values in this applet
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			this.ClearStateValue(PlanChangeStatusStateApplet.m_CurApplicationStatus);
			this.ClearStateValue(PlanChangeStatusStateApplet.m_CurProcessState);
			// These are the keys written by the two InitView overloads. Clearing them makes the
			// next opening start without a stale mode, key list or type.
			this.ClearStateValue("CurrentPage");
			this.ClearStateValue("MultiKeys");
			this.ClearStateValue("ChangeMode");
			this.ClearStateValue("SameType");
			this.ClearStateValue("APType");
			base.VContext.Session.Remove(this.SessionPopupSource);
		}

		//Added to address the problem of preserving the applet values in the popup page.--Ends
		

		protected override Result InitialLoad()
		{
			Result result = Result.Success;
			result += base.InitialLoad();								
			if(result.IsSuccess)
			{
				PlanChangeStatusState page = base.Page as PlanChangeStatusState;
				if (page != null)
				{
					string currentPage = (string)this.GetStateValue("CurrentPage");
					if (currentPage != null)
					{
						// Only the single-application page gets its status box filled and the
						// status codes loaded. The multi-application pages skip this block.
						if (currentPage.CompareTo("PlanChangeStatusState.aspx")==0)
						{
							#region Code to handle ChangeStateStatus and Approving Application
							IPlanningApplication app = (IPlanningApplication)CompList.GetByID(m_APPLAN);
							if (app != null)
							{
								page.ApplicationStateBox.Text = app.PlanApplicationStatus.Code.ToString();
							}
							IStatusCodeCollection codes = (IStatusCodeCollection)NewComponent("Welririx.CDR.Planning.StatusCodeCollection", base.CurrentUser);
							if (codes != null)
							{
								// The outcome of loading the codes replaces the result of the base
								// InitialLoad as the method's result.
								result = codes.Load();
							}
							#endregion
						}
					}
				}
			}
			return result;
		}

		public override Result InitView(object objKey)										
		{		
			Result result = Result.Success;
			try 
			{
				// objKey must be a boxed int. Anything else throws, and the catch below shows the
				// error box.
				int applicationKey = (int)objKey;		

				IPlanningApplication oApp = (IPlanningApplication)CompList.GetByID(m_APPLAN);
				oApp.PlanningApplicationKey = applicationKey;
				result = oApp.LoadByKey();
				if( result.IsSuccess)
				{		
					// Note that this stores the application's status code, not its process state
					// code.
					this.m_CurProcessStateVar = oApp.PlanApplicationStatus.Code.ToString();
					result = OpenWindow( base.PagePath + "/PlanChangeStatusState.aspx", 800, 636);	
					this.SaveStateValue("CurrentPage", "PlanChangeStatusState.aspx");
					this.SaveStateValue("ChangeMode", "Single");
				}				
				else
				{
					// A failed load is turned into an exception so that it reaches OpenErrorBox.
					// The failed result is still returned.
					throw new Exception(result.Description);
				}

			}
			catch( Exception generalException )
			{
				base.OpenErrorBox( generalException );
			}			
			return result;
		}

		public Result InitView(ArrayList oKeys, bool bSameType, int nApTypeKey)
		{
			Result result = Result.Success;
			// Items of the same type open the milestone page and mixed types open the status-only
			// page. Both paths store the data OnChangeStateStatusSave needs in Multiple mode.
			if (bSameType)
			{
				result = OpenWindow( base.PagePath + "/PlanChangeMultiStatusMilestone.aspx", 800, 636);	
				this.SaveStateValue("CurrentPage", "PlanChangeMultiStatusMilestone.aspx");
			}
			else
			{
				result = OpenWindow( base.PagePath + "/PlanChangeMultiStatusOnly.aspx", 800, 636);	
				this.SaveStateValue("CurrentPage", "PlanChangeMultiStatusOnly.aspx");
			}
			this.SaveStateValue("MultiKeys", oKeys);
			this.SaveStateValue("ChangeMode", "Multiple");
			this.SaveStateValue("SameType", bSameType);
			this.SaveStateValue("APType", nApTypeKey);
			return result;
		}



		//
		//##MD_REF_STEP_CODEGEN_BEGIN_ID_315_OPERATION##
		//
		public Result OnRuleStatusSearch()							
		{
			Result result = Result.Success;
			// Arguments passed to the status-code popup: [0] true, [1] the application type name,
			// [2] false.
			object[] infoArr = new object[3];
			infoArr[0] = true;
			infoArr[2] = false;

			IPlanningApplication oApp = (IPlanningApplication)CompList.GetByID(m_APPLAN);
			if (oApp != null)
			{
				// In Multiple mode the shared application component is never loaded, so the type
				// comes from the APType key that InitView stored.
				if (!oApp.IsLoaded)
				{
					IApplicationType oType = new ApplicationType { ApplicationTypeKey = Converter.CastToInt(this.GetStateValue("APType")) };
					oType.LoadByKey();
					infoArr[1] = oType.ApplicationType;
				}
				else
				{
					infoArr[1] = oApp.ApplicationType.ApplicationType;
				}
				VContext.Session[this.SessionPopupSource] = base.VContext.SourceID;
				result = CallChildApplet("Welririx.CDR.Planning.PlanStatusCodeAppPopupApplet", new EventDelegate(this.OnRuleStatusSearchClose), infoArr);
			}
			return result;
		}
		//
		//##MD_REF_STEP_CODEGEN_END_ID_315_OPERATION##

		//
		//##MD_REF_STEP_CODEGEN_BEGIN_ID_316_OPERATION##
		//
		public Result OnRuleStatusSearchClose( params object[] info)
		{
			// Acts only when the popup returned a GridState and a source control was recorded. The
			// session entry is removed so a later close cannot reuse it.
			if( info != null && info.Length > 0 && info[0] is GridState && this.VContext.Session[this.SessionPopupSource] != null )
			{
				string SessionPopupSource  = (string)this.VContext.Session[this.SessionPopupSource];
				this.VContext.Session.Remove(this.SessionPopupSource);
				GridState state = info[0] as GridState;
				if( state.SelectedKey != null )
				{
					return SetControlValue( SessionPopupSource , Converter.CastToString( state.SelectedKey ) );
				}
			}
			return Result.Success;
		}
		//
		//##MD_REF_STEP_CODEGEN_END_ID_316_OPERATION##

		//
		//##MD_REF_STEP_CODEGEN_BEGIN_ID_339_OPERATION##
		//
		public void OnChangeStateStatusCancel()							
		{
			// Clearing CompList before closing discards the components and any edits made to them.
			CompList.Clear();
			CloseView();
		}
		//
		//##MD_REF_STEP_CODEGEN_END_ID_339_OPERATION##
		//
		//##MD_REF_STEP_CODEGEN_BEGIN_ID_344_OPERATION##
		//
		public Result OnChangeStateStatusSave()							
		{
			Result result = Result.Success;
			IPlanningApplication oApp = (IPlanningApplication)CompList.GetByID(m_APPLAN);
			// A process state code with a key of 1 or less was typed rather than picked. Here it
			// is looked up by code and application type. For example, a typed code with key 0 is
			// looked up, and only if that lookup finds data does the application's own process
			// state reload by ID.
			if (oApp != null && oApp.ProcessState.Code.Length > 0 && oApp.ProcessState.Code != " " && oApp.ProcessState.ProcessStateKey <= 1)
			{
				IApplicationProcessState newApSt = (IApplicationProcessState)(Welririx.Core.ServerApplication.NewComponent("Welririx.CDR.Planning.ApplicationProcessState", (IComponent)null, this.CurrentUser));
				if (newApSt != null)
				{
					newApSt.Code = oApp.ProcessState.Code;
					newApSt.ApplicationType.ApplicationTypeKey = oApp.ApplicationType.ApplicationTypeKey;
					Result curr = newApSt.LoadByID();
					if (curr.IsSuccess && !curr.IsNoDataFound)
					{
						oApp.ProcessState.LoadByID();
					}
				}
			}
			// If validation fails, nothing is saved and Success is returned, leaving the
			// validation messages on the page.
			if (this.ValidatePageControls())
			{
				bool match = false;
				string mode = (string)this.GetStateValue("ChangeMode");
				IStatusCodeLinkCollection codeCol = (IStatusCodeLinkCollection)NewComponent("Welririx.CDR.Planning.StatusCodeLinkCollection");
				if (codeCol != null && oApp != null && mode != null)
				{
					codeCol.Load();
					string newCode = oApp.PlanApplicationStatus.Code;
					int apSelect;
					// Single mode takes the application type from the loaded application. Multiple
					// mode takes it from the APType state value.
					if (mode.CompareTo("Single") == 0)
					{
						apSelect = oApp.ApplicationType.ApplicationTypeKey;
					}
					else
					{
						apSelect = Converter.CastToInt(this.GetStateValue("APType"));
					}
					// A non-empty status must match a link for both the type key and the code. An
					// empty status is accepted without lookup, but only in Multiple mode. In
					// Single mode an empty status leaves match false and raises the validation
					// message.
					if (newCode.Length > 0)
					{
						foreach (IStatusCodeLink l in codeCol)
						{
							if (l.PlanTypeKey.ApplicationTypeKey == apSelect && l.StatusCode.Code == newCode)
							{
								match = true;
								break;
							}
						}
					}
					else if (newCode.Length == 0 && mode.CompareTo("Multiple") == 0)
					{
						match = true;
					}
					if (match)
					{
						IStatusLog log = (IStatusLog)CompList.GetByID(m_STATLOG);
						if (log != null)
						{
							if (mode.CompareTo("Single") == 0)
							{
								result = oApp.UpdateProcessState(log);
								if (result.IsSuccess)
								{
									int apKey = oApp.PlanningApplicationKey;
									string apNum = oApp.ApplicationNumber;
									// On success the view closes and opens the viewer applet for
									// the same key with a confirmation message that includes the
									// application number.
									base.CloseView(apKey, null, true, true, apKey, "Successfully changed the Application Status and Milestone for Application #", apNum, "" , "Welririx.CDR.Planning.PlanApplicationViewerApplet", apKey);
								}
							}
							else
							{

								ArrayList oKeys = new ArrayList();
								ArrayList keysSelected = new ArrayList();
								if (oKeys != null && keysSelected != null)
								{
									bool bSameType =  (bool)this.GetStateValue("SameType");
									// The empty list created above is replaced by the keys that
									// InitView stored under MultiKeys.
									oKeys = (ArrayList)this.GetStateValue("MultiKeys");
									for (int i=0; i < oKeys.Count; i++)
									{
										IPlanningApplication apCheck = (IPlanningApplication)NewComponent("Welririx.CDR.Planning.PlanningApplication");
										if (apCheck != null)
										{
											apCheck.PlanningApplicationKey = Converter.CastToInt(oKeys[i]);
											apCheck.LoadByKey();
											// Each application is loaded and checked against two
											// access rights, one built from its type name and one
											// built from its current status code. Only
											// applications that pass are added to keysSelected.
											bool switchAllowed = base.CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + apCheck.ApplicationType.ApplicationType + "/Application/View Application/Action Menu/Change Appl Status and State", "CDR/Planning/Status Codes/Application/View Application/Action Menu/Change Appl Status and State/Status/" + apCheck.PlanApplicationStatus.Code + "");
											if (switchAllowed)
											{
												keysSelected.Add(apCheck.PlanningApplicationKey);
											}
										}
									}
									// Partial access does not stop the save. For example, with 5
									// keys and 3 permitted, the message is shown and the 3
									// permitted applications are still updated.
									if (keysSelected.Count < oKeys.Count)
									{
										base.OpenMessageBox("User has insufficient access to change all the applications' status");
									}
									// The last argument is true when the batch mixes application
									// types.
									result = oApp.UpdateStatusMilestoneForMultipleApplications(keysSelected, log, !bSameType);
									if (result.IsSuccess)
									{
										result = this.CloseView(true, "Save");
									}
								}

							}
						}
					}
					else
					{
						// The message is attached to the decorated name of the status box so that
						// it shows beside that control.
						this.SetValidationMessage(this.GetDecoratedName("ebApplicationStatus"), "Invalid Status Code");
					}

				}
			}
			return result;
		}
		//
		//##MD_REF_STEP_CODEGEN_END_ID_344_OPERATION##
		//
		public Result ProcessStatePopup()							
		{
			Result result = Result.Success;
			// Arguments passed to the process-state popup: [0] true, [1] an application type key,
			// which stays null in Multiple mode when APType is 1 or less.
			object[] infoArr = new object[2];
			infoArr[0] = true;
			string mode = (string)this.GetStateValue("ChangeMode");
			if (mode != null)
			{
				if(mode.CompareTo("Single")==0)
				{			
					IPlanningApplication oApp = (IPlanningApplication)CompList.GetByID(m_APPLAN);
					if (oApp != null)
					{
						if (!oApp.IsLoaded)
						{
							// The application is loaded on demand so that its type key is
							// available.
							oApp.LoadByKey();
						}
						infoArr[1] = oApp.ApplicationType.ApplicationTypeKey;
					}
				}
				else
				{
					// APType was stored as an int by the multi-key InitView, so the direct
					// unboxing cast matches it.
					int oAppKey = (int)this.GetStateValue("APType");
					if (oAppKey > 1)
					{
						infoArr[1] = oAppKey;
					}
				}
			}
			VContext.Session[this.SessionPopupSource] = base.VContext.SourceID;
			result = CallChildApplet("Welririx.CDR.Planning.PlanProcessStatePopupApplet", new EventDelegate(this.PopupClosed), infoArr);
			return result;
		}

		public Result OnProcessStateTextChanged()										
		{
			Result result = Result.Success;
			// An empty text leaves everything unchanged and returns Success.
			string curProcessState = (string)GetControlValueContaining("ebProcessStatus");
			if (curProcessState.Length > 0)
			{
				IPlanningApplication oApp = (IPlanningApplication)CompList.GetByID(m_APPLAN);
				if (oApp != null)
				{
					IApplicationProcessState newAppState = (IApplicationProcessState)(Welririx.Core.ServerApplication.NewComponent("Welririx.CDR.Planning.ApplicationProcessState", (IComponent)null, this.CurrentUser));
					if (newAppState != null)
					{
						newAppState.ApplicationType.ApplicationTypeKey = oApp.ApplicationType.ApplicationTypeKey;
						newAppState.Code = curProcessState;
						// The process state is looked up by application type and typed code. The
						// status box is overwritten only when the state is found and its linked
						// status code is not blank.
						result = newAppState.Load();
						if (result.IsSuccess && !result.IsNoDataFound)
						{
							if (newAppState.PlanApplicationStatus.Code.Length > 0 && newAppState.PlanApplicationStatus.Code.Trim() != "")
							{
								SetControlValue("ebApplicationStatus", newAppState.PlanApplicationStatus.Code);
							}
						}
					}
					else
					{
						OpenMessageBox("Cannot create ProcessState Object");
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Looks in the selected popup rows for the cell bound to
		/// ApplicationProcessState.ProcessStateKey. A key greater than 1 sets the application's
		/// process state key and copies that state's linked status into the status box.
		/// </summary>
		public Result PopupClosed( params object[] info)
		{
			Result result = Result.Success;
			if( info != null && info.Length > 0 && info[0] is GridState && this.VContext.Session[this.SessionPopupSource] != null )
			{
				string SessionPopupSource  = (string)this.VContext.Session[this.SessionPopupSource];
				this.VContext.Session.Remove(this.SessionPopupSource);
				GridState state = info[0] as GridState;
				if( state != null && state.SelectedRows.Count > 0)
				{
					foreach (Welririx.UI.Web.Controls.GridState.GridRow gR in state.SelectedRows)
					{
						foreach (Welririx.UI.Web.Controls.GridState.GridCell g in gR.Cells)
						{
							if (g.Column.ID != null)
							{
								if (g.Column.Bind.CompareTo("ApplicationProcessState.ProcessStateKey") == 0)
								{
									// The cell value is parsed as an int, so a non-numeric value
									// throws here.
									int newProcessStateKey = int.Parse((g.Value).ToString());
									if (newProcessStateKey > 1)
									{
										IPlanningApplication oApp = (IPlanningApplication)CompList.GetByID(m_APPLAN);
										if (oApp != null)
										{
											oApp.ProcessState.ProcessStateKey = newProcessStateKey;
											IApplicationProcessState newAppState = (IApplicationProcessState)(Welririx.Core.ServerApplication.NewComponent("Welririx.CDR.Planning.ApplicationProcessState", (IComponent)null, this.CurrentUser));
											if (newAppState != null)
											{
												newAppState.ProcessStateKey = newProcessStateKey;
												result = newAppState.LoadByKey();
												if (result.IsSuccess && !result.IsNoDataFound)
												{
													if (newAppState.PlanApplicationStatus.Code.Length > 0 && newAppState.PlanApplicationStatus.Code.Trim() != "")
													{
														SetControlValue("ebApplicationStatus", newAppState.PlanApplicationStatus.Code);
													}
												}
											}
											else
											{
												OpenMessageBox("Cannot create ProcessState Object");
											}
											// This break leaves only the cell loop, so any further
											// selected rows are still examined.
											break;
										}
									}
								}
							}
						}
					}
				}
				// Independently of the row scan, the grid's selected key is also written into the
				// control recorded as the source.
				if( state.SelectedKey != null )
				{
					return SetControlValue( SessionPopupSource , Converter.CastToString( state.SelectedKey ) );
				}
			}
			return result;
		}		

	}
}
