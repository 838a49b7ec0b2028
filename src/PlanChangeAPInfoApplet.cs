/*
 * Edits the job description fields of one planning application, or of a batch of them, through a
 * popup page. The single path starts at InitView(object): it loads the application into the
 * PlanningApplication component registered under m_APPLAN and opens the single-edit page.
 * InitialLoad then applies that application's milestone constraints to the page controls. The
 * batch path starts at InitView(ArrayList): it checks whether every key shares one application
 * type, stores the keys and opens the multi-edit page. OnPlanChangeAPInfoSave branches on the
 * stored ChangeMode, and each popup hands its source control id to its close handler through the
 * SessionPopupSource session entry.
 */
namespace Welririx.CDR.Planning
{
	using System;
	using System.Collections;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Welririx.Core;
	using Welririx.Core.Data;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;	
	using Welririx.UI.Web.Events;		
	
	/// <summary>
	///	Main Applet for Change Application Info.
	/// </summary>
	public class PlanChangeAPInfoApplet : ChildVisualApplet
	{
		#region Class Members

		#region Private Constants

		/// <summary>
		/// Id under which SetDefaultValues registers the single PlanningApplication component.
		/// InitView, the popups, save, the batch update and InitialLoadCheckConstraints all fetch
		/// it by this id, so every GetByID lookup must use the same value.
		/// </summary>
		private const string m_APPLAN = "PlanningApplication";

		#endregion

		#endregion
			
		#region Properties

		/// <summary>
		/// Session key that remembers which control opened a popup. It is prefixed with the
		/// instance id, so each applet instance gets its own key. A popup handler writes it before
		/// opening a child applet, and the matching close handler reads it and then removes it.
		/// </summary>
		protected string SessionPopupSource
		{
			get { return VContext.InstanceId + "_SOURCE"; }
		}

		/// <summary>
		/// Application type that the popups use to filter code lists. It reads as empty when
		/// nothing is stored. SetApplicationTypeString does not write it when the batch keys mix
		/// types, so it then keeps its earlier value, which is empty after CleanUpStateSettings.
		/// </summary>
		protected string ApplicationTypeString
		{
			get
			{
				if ( this.GetStateValue("ApplicationTypeString") != null)
				{
					return ( string )this.GetStateValue("ApplicationTypeString");
				}

				return "";
			}
			set { this.SaveStateValue("ApplicationTypeString", value); }
		}

		/// <summary>
		/// Reads as true when nothing is stored. In this class it is only ever set to false, by
		/// SetApplicationTypeString when it finds two different application types, so it stays
		/// false until CleanUpStateSettings clears it.
		/// </summary>
		protected bool IsSingleAppType
		{
			get
			{
				if (this.GetStateValue("IsSingleAppType") == null || ( bool )this.GetStateValue("IsSingleAppType") == true)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			set { this.SaveStateValue("IsSingleAppType", value); }
		}
		#endregion

		#region Methods

		#region Protected Methods
		/// <summary>
		/// override method to clean the state
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			// Calls the base class first, then removes every state value this applet writes plus
			// the popup session entry. A reused instance therefore starts with a single type
			// assumed, no mode and no stale batch keys.
			base.CleanUpStateSettings();
			this.ClearStateValue("CurrentPage");
			this.ClearStateValue("MultiKeys");
			this.ClearStateValue("ChangeMode");
			this.ClearStateValue("ApplicationTypeString");
			this.ClearStateValue("IsSingleAppType");
			this.VContext.Session.Remove(SessionPopupSource);
		}

		/// <summary>
		/// This method handles the construction and initialization of child components that contained by this applet.
		/// </summary>
		/// <returns>Result</returns>
		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;

			try
			{
				// If the base call throws, result is still Success when it is returned, because
				// the exception is only shown in the error box.
				result = base.SetDefaultValues();
 
				// Drops any component left from an earlier use, so only one PlanningApplication
				// sits under m_APPLAN. The user-bound component is then added under that id.
				if (this.CompList != null)
				{
					this.CompList.Clear();
				}
 
				this.CompList.Add(this.NewComponent("Welririx.CDR.Planning.PlanningApplication", this.Context.CurrentUser), m_APPLAN);
			}
			catch (Exception e)
			{
				this.OpenErrorBox(e);
			}
			return result;
		}

		protected override Result InitialLoad()
		{
			Result res = Result.Success;

			// The base result is combined with +=. The constraint check below replaces it outright
			// rather than adding to it.
			res += base.InitialLoad();

			if (res.IsSuccess)
			{
				// Runs only when the base load succeeded. The check relies on the component loaded
				// by InitView, and its result becomes the method's result.
				res = InitialLoadCheckConstraints();
			}

			// When the batch keys span different application types, the work type and occupancy
			// type boxes are disabled. The popups that fill these boxes filter by
			// ApplicationTypeString, which holds no common type in that case. This runs after the
			// constraint check, so it overrides any enabling the check applied to these boxes.
			if (!IsSingleAppType)
			{
				Welririx.UI.Web.Controls.EditBox otEditBox = (Welririx.UI.Web.Controls.EditBox)this.FindControl("OccupancyTypeEditBox");
				if (otEditBox != null)
				{
					otEditBox.Enabled = false;
				}

				Welririx.UI.Web.Controls.EditBox wtEditBox = (Welririx.UI.Web.Controls.EditBox)this.FindControl("WorkTypeEditBox");
				if (wtEditBox != null)
				{
					wtEditBox.Enabled = false;
				}
			}

			return res;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Entry of the Applet.
		/// This method processes the given key and  brings up the screen with fields initializaed 
		/// based on the Key object.
		/// </summary>
		/// <param name="objKey">Application Key</param>
		/// <returns>Result</returns>
		public override Result InitView(object objKey)
		{
			Result res = Result.Success;

			try
			{
				// objKey must be a boxed int. Any other type throws here, the error box shows the
				// exception, and res is returned still as Success.
				int ApplicationKey = (int)objKey;

				IPlanningApplication planningApplication = (IPlanningApplication)CompList.GetByID(m_APPLAN);
				planningApplication.PlanningApplicationKey = ApplicationKey;
				// Fills the shared component in place, so later handlers read the loaded values
				// from it. A failed load is rethrown below and shown in the error box, and its
				// Result is still returned.
				res = planningApplication.LoadByKey();
				if (res.IsSuccess)
				{
					// Stored for the work and occupancy popups, which pass it as a filter.
					ApplicationTypeString = planningApplication.ApplicationType.ApplicationType;

					res = OpenWindow(this.PagePath + "/PlanChangeAPInfo.aspx", 800, 636);
				
					// The page name and the "Single" mode are written only after a successful
					// load. OnPlanChangeAPInfoSave reads the mode to validate and save this
					// component directly.
					this.SaveStateValue("CurrentPage", "PlanChangeAPInfo.aspx");
					this.SaveStateValue("ChangeMode", "Single");
				}
				else
				{
					throw new Exception(res.Description);
				}
			}
			catch (Exception e)
			{
				OpenErrorBox(e);
			}
			return res;
		}

		/// <summary>
		/// Entry of the Applet.
		/// This method processes the given key and  brings up the screen with fields initializaed 
		/// based on the Key object.
		/// </summary>
		/// <param name="oKeys">List of application Keys</param>
		/// <returns>Result</returns>
		public Result InitView(ArrayList oKeys)
		{
			Result res = Result.Success;

			// Decides whether all selected applications share one type, and records the type if
			// they do. A failing load stops the window from opening.
			res += SetApplicationTypeString(oKeys);

			if (res.IsSuccess)
			{
				res = OpenWindow(this.PagePath + "/PlanChangeMultiAPInfo.aspx", 800, 636);
			}

			// These state values are written whether or not the window opened. The "Multiple" mode
			// sends save down the batch path, which reads MultiKeys.
			this.SaveStateValue("CurrentPage", "PlanChangeMultiAPInfo.aspx");
			this.SaveStateValue("MultiKeys", oKeys);
			this.SaveStateValue("ChangeMode", "Multiple");

			return res;
		}

		/// <summary>
		/// Loads each key into one scratch component, not the one in CompList, so the shared
		/// component stays untouched. Only Int32 keys are read, and keys with no data are ignored.
		/// After a failed load, every remaining key is skipped and the failure is returned. An
		/// empty type counts as not seen yet. For example, types A, A, B stop at the third key, set
		/// IsSingleAppType false and leave ApplicationTypeString unwritten. A, A stores "A". An
		/// empty list stores "".
		/// </summary>
		private Result SetApplicationTypeString(ArrayList oKeys)
		{
			Result res = Result.Success;

			bool bRet = true;
			string currentAppType = "";

			IPlanningApplication planningApplication = (IPlanningApplication)NewComponent("Welririx.CDR.Planning.PlanningApplication", this.CurrentUser.UserInfo);
			if (planningApplication != null)
			{
				foreach (object oKey in oKeys)
				{
					if (res.IsSuccess)
					{
						// Clears the component before each load so values from the previous key
						// cannot carry over.
						planningApplication.Clear();

						if (oKey is Int32)
						{
							planningApplication.PlanningApplicationKey = Converter.CastToInt(oKey);
							res = planningApplication.LoadByKey();

							if (res.IsSuccess && (!res.IsNoDataFound))
							{
								if (currentAppType == "")
								{
									currentAppType = planningApplication.ApplicationType.ApplicationType;	
								}
								else
								{
									if (currentAppType != planningApplication.ApplicationType.ApplicationType)
									{
										bRet = false;
										IsSingleAppType = false;
										break;
									}
								}
							}
						}
					}
				}

				// Reached only when no mismatch was found. If no component could be created,
				// nothing is written and Success is returned.
				if (bRet)
				{
					ApplicationTypeString = currentAppType;	
				}
			}

			return res;
		}

		/// <summary>
		/// Opens the filter-code popup for the Work group, filtered by the application type and
		/// preselecting the current work type code. The source control id goes into session first,
		/// so OnFilterCodePopupClosed knows which box to fill. Nothing happens when the component
		/// is missing.
		/// </summary>
		public Result OnWorkTypePopup()
		{
			Result res = Result.Success;

			IPlanningApplication planningApplication = (IPlanningApplication)CompList.GetByID(m_APPLAN);
			if (planningApplication != null)
			{
				VContext.Session[SessionPopupSource] = VContext.SourceID;

				res = CallChildApplet(
					"Welririx.CDR.Planning.PlanFilterCodePopupApplet",
					new EventDelegate(this.OnFilterCodePopupClosed),
					CDRFilterCodeGroupType.Work,
					ApplicationTypeString,
					planningApplication.WorkType.Code);

			}

			return res;
		}

		public Result OnOccupancyTypePopup()
		{
			Result res = Result.Success;

			IPlanningApplication planningApplication = (IPlanningApplication)CompList.GetByID(m_APPLAN);
			if (planningApplication != null)
			{
				VContext.Session[SessionPopupSource] = VContext.SourceID;

				// Picks the popup's filter from what is known, matching the three occupancy checks
				// in single-mode save. With both an application type and a work type, it passes
				// the type and the work code without a group type. With only a work type, it uses
				// the OccupancyType group keyed by the work code. Otherwise it uses
				// OccupancyTypeByAppType keyed by the application type, which may be empty.
				if (ApplicationTypeString.Trim() != "" && planningApplication.WorkType.Code.Trim() != "")
				{
					res = CallChildApplet(
						"Welririx.CDR.Planning.PlanFilterCodePopupApplet",
						new EventDelegate(this.OnFilterCodePopupClosed),
						ApplicationTypeString,
						planningApplication.WorkType.Code,
						planningApplication.OccupancyType.Code);
				}
				else if (planningApplication.WorkType.Code.Trim() != "")
				{
					res = CallChildApplet(
						"Welririx.CDR.Planning.PlanFilterCodePopupApplet",
						new EventDelegate(this.OnFilterCodePopupClosed),
						CDRFilterCodeGroupType.OccupancyType,
						planningApplication.WorkType.Code,
						planningApplication.OccupancyType.Code);
				}
				else
				{
					res = CallChildApplet(
						"Welririx.CDR.Planning.PlanFilterCodePopupApplet",
						new EventDelegate(this.OnFilterCodePopupClosed),
						CDRFilterCodeGroupType.OccupancyTypeByAppType,
						ApplicationTypeString,
						planningApplication.OccupancyType.Code);
				}
			}

			return res;
		}

		/// <summary>
		/// Receives the code chosen in a filter-code popup as info[0]. It writes that code into the
		/// control recorded in session, removes the session entry and queues a focus command for
		/// the same control. With no info, nothing is written and the session entry is left in
		/// place.
		/// </summary>
		public Result OnFilterCodePopupClosed(params object[] info)
		{
			Result res = Result.Success;

			if (info != null && info.Length > 0)
			{
				string sSession = (string) VContext.Session[SessionPopupSource];

				this.SetControlValue(sSession, info[0].ToString());
				VContext.Session.Remove(SessionPopupSource);

				res = this.Page.AddCommand( new CmdSetFocus(sSession) );		
			}

			return res;
		}
		/// <summary>
		/// Called when the Cancel Button is Clicked
		/// </summary>
		public void OnPlanChangeAPInfoCancel()
		{
			// Clears the components before closing without a result. Batch save also uses this
			// path when some applications were not updated.
			this.CompList.Clear();
			CloseView();
		}

		/// <summary>
		/// Called when Save Button is Clicked
		/// </summary>
		/// <returns></returns>
		public Result OnPlanChangeAPInfoSave()
		{
			// Does nothing and returns Success when the component is missing, when page validation
			// fails, or when no ChangeMode was stored.
			Result res = Result.Success;
			
			IPlanningApplication planningApplication = (IPlanningApplication)CompList.GetByID(m_APPLAN);
			if (planningApplication != null)
			{
				bool bRet = true;

				if (!this.ValidatePageControls())
				{
					bRet = false;
				}

				if (bRet)
				{
					string sChangeMode = (string) this.GetStateValue("ChangeMode");

					if (sChangeMode != null)
					{
						if (sChangeMode.CompareTo("Single") == 0)
						{
							// Single mode validates the work type against the application's own
							// loaded type, not ApplicationTypeString. An empty work type skips
							// this check.
							if (planningApplication.WorkType.Code.Trim() != "")
							{
								if (!CDRUtils.ValidateFilterCode(CDRProductFamily.Planning, CDRFilterCodeGroupType.Work, planningApplication.ApplicationType.ApplicationType, planningApplication.WorkType.Code, this.CurrentUser) )
								{
									string error = "Invalid Work Type";
									SetValidationMessage(GetDecoratedName("WorkTypeEditBox"), error);
									bRet = false;
								}
							}

							// The occupancy check depends on which fields are filled. With a work
							// type and an application type, it validates the three together. With
							// only a work type, it validates against the work type. For example,
							// work "W1" with an empty type uses the OccupancyType group keyed by
							// "W1". With no work type, it validates against the application type.
							// Each failure puts its message on the occupancy box and blocks the
							// save.
							if (planningApplication.OccupancyType.Code.Trim() != "")
							{
								if (planningApplication.WorkType.Code.Trim() != "")
								{
									if (planningApplication.ApplicationType.ApplicationType.Trim() != "")
									{
										if (!CDRUtils.ValidateAppTypeWorkTypeOccTypeFilterCode(CDRProductFamily.Planning, planningApplication.ApplicationType.ApplicationType, planningApplication.WorkType.Code, planningApplication.OccupancyType.Code, this.CurrentUser) )
										{
											string error = "Invalid Occupancy Type";
											SetValidationMessage(GetDecoratedName("OccupancyTypeEditBox"), error);
											bRet = false;
										}
									}
									else
									{
										if (!CDRUtils.ValidateFilterCode(CDRProductFamily.Planning, CDRFilterCodeGroupType.OccupancyType, planningApplication.WorkType.Code, planningApplication.OccupancyType.Code, this.CurrentUser) )
										{
											string error = "Invalid Occupancy Type";
											SetValidationMessage(GetDecoratedName("OccupancyTypeEditBox"), error);
											bRet = false;
										}
									}
								}
								else
								{
									if (!CDRUtils.ValidateFilterCode(CDRProductFamily.Planning, CDRFilterCodeGroupType.OccupancyTypeByAppType, planningApplication.ApplicationType.ApplicationType, planningApplication.OccupancyType.Code, this.CurrentUser) )
									{
										string error = "Invalid Occupancy Type";
										SetValidationMessage(GetDecoratedName("OccupancyTypeEditBox"), error);
										bRet = false;
									}
								}
							}
					
							// Saves only when every check passed. On success it closes the view,
							// passing the key, a message built around the application number and
							// the viewer applet name to CloseView. On a failed update, the view
							// stays open and the failure is returned.
							if (bRet)
							{
								res = planningApplication.UpdateApplication();
								if (res.IsSuccess)
								{
									int nApplicationKey = planningApplication.PlanningApplicationKey;
									string sApplicationNumber = planningApplication.ApplicationNumber;

									CloseView(nApplicationKey, null, true, true, nApplicationKey, "Successfully changed the Job Description for Application #", sApplicationNumber, "", "Welririx.CDR.Planning.PlanApplicationViewerApplet", nApplicationKey);
								}
							}
						}
						else
						{
							// Batch mode saves through UpdateMulitpleApplications. If any
							// application was left out, the flag comes back false and the view
							// closes through the cancel path instead of returning "Save". On a
							// failed result, the view stays open.
							bool bUpdateSuccess = true;
							res = UpdateMulitpleApplications(ref bUpdateSuccess);

							if (res.IsSuccess)
							{
								if (bUpdateSuccess)
								{
									res = this.CloseView(true, "Save");
								}
								else
								{
									OnPlanChangeAPInfoCancel();
								}
							}
						}

					}
				}
			}

			return res;
		}

		/// <summary>
		/// Opens the applications popup with a single true parameter, after recording the source
		/// control id in session for PopupClosed.
		/// </summary>
		public Result PlanApplicationsPopup()
		{
			Result res = Result.Success;

			object[] parameters = new object[1];
			parameters[0] = true;
			
			VContext.Session[SessionPopupSource] = VContext.SourceID;
			res = CallChildApplet("Welririx.CDR.Planning.PlanApplicationsPopupApplet", new EventDelegate(this.PopupClosed), parameters );

			return res;
		}
		/// <summary>
		/// Acts only on a GridState result. It fills the recorded control with the grid's selected
		/// key as a string. In every other case it returns Success and leaves the session entry in
		/// place.
		/// </summary>
		public Result PopupClosed(params object[] info)
		{
			if (info != null && info.Length > 0)
			{
				if (info[0] is GridState)
				{
					string sSession = (string) VContext.Session[SessionPopupSource];
					VContext.Session.Remove(SessionPopupSource);

					GridState state = info[0] as GridState;
					if (state != null)
					{
						return this.SetControlValue(sSession, Converter.CastToString(state.SelectedKey));
					}
				}
			}

			return Result.Success;
		}

		/// <summary>
		/// Reads the stored keys and drops those blocked by milestone constraints;
		/// RemoveDisplayOnlyApplications edits the list in place. It then passes the rest to the
		/// component's UpdateMultipleApplications by reference. Any keys left in the list afterward
		/// are treated as not updated: bRet becomes false and their application numbers are listed
		/// in a message box. For example, with keys 10, 11 and 12 where 11 is blocked, the update
		/// gets 10 and 12; if 12 comes back, the message names 12's number. When nothing is stored,
		/// nothing happens.
		/// </summary>
		private Result UpdateMulitpleApplications(ref bool bRet)
		{
			Result res = Result.Success;

			IPlanningApplication planningApplication = (IPlanningApplication)CompList.GetByID(m_APPLAN);
			if (planningApplication != null)
			{
				ArrayList oKeys = new ArrayList();

				if (oKeys != null)
				{
					oKeys = (ArrayList) this.GetStateValue("MultiKeys");

					if (oKeys != null && oKeys.Count > 0)
					{
						res = this.RemoveDisplayOnlyApplications(ref oKeys);

						res += planningApplication.UpdateMultipleApplications(ref oKeys);

						if (oKeys.Count > 0)
						{
							bRet = false;
							string sAppNumbers = "The following application(s) cannot be updated due to invalid Occupancy Type\n";

							// A scratch component is used to look up each leftover application
							// number, so the shared component keeps its state.
							IPlanningApplication planningAP = (IPlanningApplication)NewComponent("Welririx.CDR.Planning.PlanningApplication", this.CurrentUser.UserInfo);
							if (planningAP != null)
							{
								foreach (object oKey in oKeys)
								{
									planningAP.PlanningApplicationKey = (int) oKey;
									res += planningAP.LoadByKey();
									sAppNumbers += "\n" + planningAP.ApplicationNumber;
								}
							}
							res += OpenMessageBox(sAppNumbers);
						}
					}
				}
			}

			return res;
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Checks each key with a fresh component, and only applications whose ProcessStateKey is
		/// above 1. Up to nine constraint types for that milestone are checked in a fixed order:
		/// SetFixedFee, ActualValue, MaximumWorkType, MaximumOccupancyType, SetMinimumFee,
		/// IntakePriorityScore, MaximumNumberOfPlans, MaximumNumberOfPages,
		/// DescriptionOfWorkCondition. The first constraint set to DisplayOnly or Restrict marks
		/// the key for removal once and stops further checks. res is overwritten for each load, so
		/// the returned value reflects only the last operation.
		/// </summary>
		private Result RemoveDisplayOnlyApplications(ref ArrayList oKeys)
		{
			Result res = Result.Success;
			ArrayList oRemovedKeys = new ArrayList();
			string errMessage = "";

			for (int i = 0; i < oKeys.Count; i++)
			{
				IPlanningApplication planningApplication = (IPlanningApplication)ServerApplication.NewComponent("Welririx.CDR.Planning.PlanningApplication", null, this.CurrentUser);
				if (planningApplication != null)
				{
					planningApplication.PlanningApplicationKey = Converter.CastToInt(oKeys[i]);
					res = planningApplication.LoadByKey();

					// Keys whose application fails to load or has no data stay in the list and go
					// on to the update.
					if (res.IsSuccess && !res.IsNoDataFound)
					{
						if (planningApplication.ProcessState.ProcessStateKey > 1)
						{
							IConstraint constraint = (IConstraint)ServerApplication.NewComponent("Welririx.CDR.Planning.Constraint", null, this.CurrentUser);
							if (constraint != null)
							{
								bool bUpdate = true;

								DBOperativeCollection dbOperativeCollection = new DBOperativeCollection();
								dbOperativeCollection.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.ConstraintControlType", ComparisonOperator.Equal, CDRConstraintControlEnum.SetFixedFee));
								dbOperativeCollection.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equal, planningApplication.ProcessState.ProcessStateKey));
								res = constraint.Load(dbOperativeCollection);
								if (res.IsSuccess && !res.IsNoDataFound)
								{
									if (constraint.Setting == CDRConstraintsEnum.DisplayOnly || constraint.Setting == CDRConstraintsEnum.Restrict)
									{
										bUpdate = false;
										oRemovedKeys.Add(planningApplication.PlanningApplicationKey);
										errMessage += planningApplication.ApplicationNumber;
										errMessage += "\n";
									}
								}

								// Each later check runs only while no block was found and the
								// previous load succeeded. A failed load therefore also ends the
								// checks for this key without removing it.
								if (bUpdate && res.IsSuccess)
								{
									dbOperativeCollection = new DBOperativeCollection();
									res = constraint.Clear();
									dbOperativeCollection.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.ConstraintControlType", ComparisonOperator.Equal, CDRConstraintControlEnum.ActualValue));
									dbOperativeCollection.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equal, planningApplication.ProcessState.ProcessStateKey));
									res = constraint.Load(dbOperativeCollection);
									if (res.IsSuccess && !res.IsNoDataFound)
									{
										if (constraint.Setting == CDRConstraintsEnum.DisplayOnly || constraint.Setting == CDRConstraintsEnum.Restrict)
										{
											bUpdate = false;
											oRemovedKeys.Add(planningApplication.PlanningApplicationKey);
											errMessage += planningApplication.ApplicationNumber;
											errMessage += "\n";
										}
									}
								}

								if (bUpdate && res.IsSuccess)
								{
									dbOperativeCollection = new DBOperativeCollection();
									res = constraint.Clear();
									dbOperativeCollection.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.ConstraintControlType", ComparisonOperator.Equal, CDRConstraintControlEnum.MaximumWorkType));
									dbOperativeCollection.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equal, planningApplication.ProcessState.ProcessStateKey));
									res = constraint.Load(dbOperativeCollection);
									if (res.IsSuccess && !res.IsNoDataFound)
									{
										if (constraint.Setting == CDRConstraintsEnum.DisplayOnly || constraint.Setting == CDRConstraintsEnum.Restrict)
										{
											bUpdate = false;
											oRemovedKeys.Add(planningApplication.PlanningApplicationKey);
											errMessage += planningApplication.ApplicationNumber;
											errMessage += "\n";
										}
									}
								}
					
								if (bUpdate && res.IsSuccess)
								{
									dbOperativeCollection = new DBOperativeCollection();
									res = constraint.Clear();
									dbOperativeCollection.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.ConstraintControlType", ComparisonOperator.Equal, CDRConstraintControlEnum.MaximumOccupancyType ));
									dbOperativeCollection.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equal, planningApplication.ProcessState.ProcessStateKey));
									res = constraint.Load(dbOperativeCollection);
									if (res.IsSuccess && !res.IsNoDataFound)
									{
										if (constraint.Setting == CDRConstraintsEnum.DisplayOnly || constraint.Setting == CDRConstraintsEnum.Restrict)
										{
											bUpdate = false;
											oRemovedKeys.Add(planningApplication.PlanningApplicationKey);
											errMessage += planningApplication.ApplicationNumber;
											errMessage += "\n";
										}
									}
								}

								if (bUpdate && res.IsSuccess)
								{
									dbOperativeCollection = new DBOperativeCollection();
									res = constraint.Clear();
									dbOperativeCollection.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.ConstraintControlType", ComparisonOperator.Equal, CDRConstraintControlEnum.SetMinimumFee ));
									dbOperativeCollection.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equal, planningApplication.ProcessState.ProcessStateKey));
									res = constraint.Load(dbOperativeCollection);
									if (res.IsSuccess && !res.IsNoDataFound)
									{
										if (constraint.Setting == CDRConstraintsEnum.DisplayOnly || constraint.Setting == CDRConstraintsEnum.Restrict)
										{
											bUpdate = false;
											oRemovedKeys.Add(planningApplication.PlanningApplicationKey);
											errMessage += planningApplication.ApplicationNumber;
											errMessage += "\n";
										}
									}
								}
								if (bUpdate && res.IsSuccess)
								{
									dbOperativeCollection = new DBOperativeCollection();
									res = constraint.Clear();
									dbOperativeCollection.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.ConstraintControlType", ComparisonOperator.Equal, CDRConstraintControlEnum.IntakePriorityScore));
									dbOperativeCollection.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equal, planningApplication.ProcessState.ProcessStateKey));
									res = constraint.Load(dbOperativeCollection);
									if (res.IsSuccess && !res.IsNoDataFound)
									{
										if (constraint.Setting == CDRConstraintsEnum.DisplayOnly || constraint.Setting == CDRConstraintsEnum.Restrict)
										{
											bUpdate = false;
											oRemovedKeys.Add(planningApplication.PlanningApplicationKey);
											errMessage += planningApplication.ApplicationNumber;
											errMessage += "\n";
										}
									}
								}
								if (bUpdate && res.IsSuccess)
								{
									dbOperativeCollection = new DBOperativeCollection();
									res = constraint.Clear();
									dbOperativeCollection.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.ConstraintControlType", ComparisonOperator.Equal, CDRConstraintControlEnum.MaximumNumberOfPlans));
									dbOperativeCollection.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equal, planningApplication.ProcessState.ProcessStateKey));
									res = constraint.Load(dbOperativeCollection);
									if (res.IsSuccess && !res.IsNoDataFound)
									{
										if (constraint.Setting == CDRConstraintsEnum.DisplayOnly || constraint.Setting == CDRConstraintsEnum.Restrict)
										{
											bUpdate = false;
											oRemovedKeys.Add(planningApplication.PlanningApplicationKey);
											errMessage += planningApplication.ApplicationNumber;
											errMessage += "\n";
										}
									}
								}
								if (bUpdate && res.IsSuccess)
								{
									dbOperativeCollection = new DBOperativeCollection();
									res = constraint.Clear();
									dbOperativeCollection.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.ConstraintControlType", ComparisonOperator.Equal, CDRConstraintControlEnum.MaximumNumberOfPages));
									dbOperativeCollection.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equal, planningApplication.ProcessState.ProcessStateKey));
									res = constraint.Load(dbOperativeCollection);
									if (res.IsSuccess && !res.IsNoDataFound)
									{
										if (constraint.Setting == CDRConstraintsEnum.DisplayOnly || constraint.Setting == CDRConstraintsEnum.Restrict)
										{
											bUpdate = false;
											oRemovedKeys.Add(planningApplication.PlanningApplicationKey);
											errMessage += planningApplication.ApplicationNumber;
											errMessage += "\n";
										}
									}
								}

								if (bUpdate && res.IsSuccess)
								{
									dbOperativeCollection = new DBOperativeCollection();
									res = constraint.Clear();
									dbOperativeCollection.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.ConstraintControlType", ComparisonOperator.Equal, CDRConstraintControlEnum.DescriptionOfWorkCondition));
									dbOperativeCollection.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equal, planningApplication.ProcessState.ProcessStateKey));
									res = constraint.Load(dbOperativeCollection);
									if (res.IsSuccess && !res.IsNoDataFound)
									{
										if (constraint.Setting == CDRConstraintsEnum.DisplayOnly || constraint.Setting == CDRConstraintsEnum.Restrict)
										{
											bUpdate = false;
											oRemovedKeys.Add(planningApplication.PlanningApplicationKey);
											errMessage += planningApplication.ApplicationNumber;
											errMessage += "\n";
										}
									}
								}
							}
						}
					}
				}
			}

			// Removal happens after the loop so the indexed walk above sees a list that does not
			// change. Blocked numbers are then shown together, one per line.
			foreach(int tempKey in oRemovedKeys)
			{
				oKeys.Remove(tempKey);	
			}

			if (oRemovedKeys.Count > 0)
			{
				this.OpenMessageBox("The following application(s) cannot be updated: \n" + errMessage);
			}

			return res;
		}

		/// <summary>
		/// Shapes the page from the milestone constraints of the application in CompList, and only
		/// when its ProcessStateKey is above 1; otherwise Success is returned unchanged. For each
		/// constraint type, it loads the constraint and finds its control. Mandatory makes the
		/// control required, Restrict hides it and DisplayOnly disables it. Enforce enables only
		/// the fixed fee and minimum fee boxes. Missing controls and missing constraints are
		/// skipped, and the last load's result is returned.
		/// </summary>
		private Result InitialLoadCheckConstraints()
		{
			Result res = Result.Success;

			IPlanningApplication planningApplication = (IPlanningApplication)CompList.GetByID(m_APPLAN);
			if (planningApplication != null)
			{
				if (planningApplication.ProcessState.ProcessStateKey > 1)
				{
					IConstraint constraint = (IConstraint)ServerApplication.NewComponent("Welririx.CDR.Planning.Constraint", null, this.CurrentUser);
					if (constraint != null)
					{
						DBOperativeCollection dbOperativeCollection = new DBOperativeCollection();
						dbOperativeCollection.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.ConstraintControlType", ComparisonOperator.Equal, CDRConstraintControlEnum.ActualValue ));
						dbOperativeCollection.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equal, planningApplication.ProcessState.ProcessStateKey));
						res = constraint.Load(dbOperativeCollection);
						if (res.IsSuccess && !res.IsNoDataFound)
						{
							// For the actual value box, only Restrict has an effect, hiding it.
							// Mandatory, Enforce and DisplayOnly leave it as it was.
							if (constraint.Setting != CDRConstraintsEnum.None)
							{
								Welririx.UI.Web.Controls.EditBox ebActualVal = (Welririx.UI.Web.Controls.EditBox)this.FindControl("ebActualVal");
								if (ebActualVal != null)
								{
									switch (constraint.Setting)
									{
										case CDRConstraintsEnum.Restrict:
										{
											ebActualVal.Visible = false;
											break;
										}
									}
								}
							}
						}

						dbOperativeCollection = new DBOperativeCollection();
						// Clears the constraint component before each new load so no setting from
						// the previous type carries over.
						constraint.Clear();
						dbOperativeCollection.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.ConstraintControlType", ComparisonOperator.Equal, CDRConstraintControlEnum.SetFixedFee ));
						dbOperativeCollection.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equal, planningApplication.ProcessState.ProcessStateKey));
						res = constraint.Load(dbOperativeCollection);
						if (res.IsSuccess && !res.IsNoDataFound)
						{
							if (constraint.Setting != CDRConstraintsEnum.None)
							{
								Welririx.UI.Web.Controls.EditBox declaredValEditBox = (Welririx.UI.Web.Controls.EditBox) this.FindControl("DeclaredValEditBox");
								if (declaredValEditBox != null)
								{
									switch (constraint.Setting)
									{
										case CDRConstraintsEnum.Mandatory:
										{
											declaredValEditBox.Required = true;
											break;
										}
										case CDRConstraintsEnum.Restrict:
										{
											declaredValEditBox.Visible = false;
											break;
										}
										case CDRConstraintsEnum.Enforce:
										{
											declaredValEditBox.Enabled = true;
											break;
										}
										case CDRConstraintsEnum.DisplayOnly:
										{
											declaredValEditBox.Enabled = false;
											break;
										}
									}
								}
							}
						}

						dbOperativeCollection = new DBOperativeCollection();
						constraint.Clear();
						dbOperativeCollection.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.ConstraintControlType", ComparisonOperator.Equal, CDRConstraintControlEnum.SetMinimumFee ));
						dbOperativeCollection.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equal, planningApplication.ProcessState.ProcessStateKey));
						res = constraint.Load(dbOperativeCollection);
						if (res.IsSuccess && !res.IsNoDataFound)
						{
							if (constraint.Setting != CDRConstraintsEnum.None)
							{
								Welririx.UI.Web.Controls.EditBox sqEditBox = (Welririx.UI.Web.Controls.EditBox) this.FindControl("SquareFtEditBox");
								if (sqEditBox != null)
								{
									switch (constraint.Setting)
									{
										case CDRConstraintsEnum.Mandatory:
										{
											sqEditBox.Required = true;
											break;
										}
										case CDRConstraintsEnum.Restrict:
										{
											sqEditBox.Visible = false;
											break;
										}
										case CDRConstraintsEnum.Enforce:
										{
											sqEditBox.Enabled = true;
											break;
										}
										case CDRConstraintsEnum.DisplayOnly:
										{
											sqEditBox.Enabled = false;
											break;
										}
									}
								}
							}
						}
					
						dbOperativeCollection = new DBOperativeCollection();
						constraint.Clear();
						dbOperativeCollection.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.ConstraintControlType", ComparisonOperator.Equal, CDRConstraintControlEnum.MaximumWorkType ));
						dbOperativeCollection.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equal, planningApplication.ProcessState.ProcessStateKey));
						res = constraint.Load(dbOperativeCollection);
						if (res.IsSuccess && !res.IsNoDataFound)
						{
							if (constraint.Setting != CDRConstraintsEnum.None)
							{
								Welririx.UI.Web.Controls.EditBox wtEditBox = (Welririx.UI.Web.Controls.EditBox) this.FindControl("WorkTypeEditBox");
								if (wtEditBox != null)
								{
									switch (constraint.Setting)
									{
										case CDRConstraintsEnum.Mandatory:
										{
											wtEditBox.Required = true;
											break;
										}
										case CDRConstraintsEnum.Restrict:
										{
											wtEditBox.Visible = false;
											break;
										}
										case CDRConstraintsEnum.DisplayOnly:
										{
											wtEditBox.Enabled = false;
											break;
										}
									}
								}
							}
						}

						dbOperativeCollection = new DBOperativeCollection();
						constraint.Clear();
						dbOperativeCollection.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.ConstraintControlType", ComparisonOperator.Equal, CDRConstraintControlEnum.MaximumNumberOfPlans ));
						dbOperativeCollection.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equal, planningApplication.ProcessState.ProcessStateKey));
						res = constraint.Load(dbOperativeCollection);
						if (res.IsSuccess && !res.IsNoDataFound)
						{
							if (constraint.Setting != CDRConstraintsEnum.None)
							{
								Welririx.UI.Web.Controls.EditBox noPlanEditBox = (Welririx.UI.Web.Controls.EditBox) this.FindControl("NoOfPlanEditBox");
								if (noPlanEditBox != null)
								{
									switch (constraint.Setting)
									{
										case CDRConstraintsEnum.Mandatory:
										{
											noPlanEditBox.Required = true;
											break;
										}
										case CDRConstraintsEnum.Restrict:
										{
											noPlanEditBox.Visible = false;
											break;
										}
										case CDRConstraintsEnum.DisplayOnly:
										{
											noPlanEditBox.Enabled = false;
											break;
										}
									}
								}
							}
						}

						dbOperativeCollection = new DBOperativeCollection();
						constraint.Clear();
						dbOperativeCollection.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.ConstraintControlType", ComparisonOperator.Equal, CDRConstraintControlEnum.MaximumNumberOfPages ));
						dbOperativeCollection.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equal, planningApplication.ProcessState.ProcessStateKey));
						res = constraint.Load(dbOperativeCollection);
						if (res.IsSuccess && !res.IsNoDataFound)
						{
							if (constraint.Setting != CDRConstraintsEnum.None)
							{
								Welririx.UI.Web.Controls.EditBox noPgEditBox = (Welririx.UI.Web.Controls.EditBox) this.FindControl("NoOfPgEditBox");
								if (noPgEditBox != null)
								{
									switch (constraint.Setting)
									{
										case CDRConstraintsEnum.Mandatory:
										{
											noPgEditBox.Required = true;
											break;
										}
										case CDRConstraintsEnum.Restrict:
										{
											noPgEditBox.Visible = false;
											break;
										}
										case CDRConstraintsEnum.DisplayOnly:
										{
											noPgEditBox.Enabled = false;
											break;
										}
									}
								}
							}
						}

						dbOperativeCollection = new DBOperativeCollection();
						constraint.Clear();
						dbOperativeCollection.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.ConstraintControlType", ComparisonOperator.Equal, CDRConstraintControlEnum.IntakePriorityScore ));
						dbOperativeCollection.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equal, planningApplication.ProcessState.ProcessStateKey));
						res = constraint.Load(dbOperativeCollection);
						if (res.IsSuccess && !res.IsNoDataFound)
						{
							if (constraint.Setting != CDRConstraintsEnum.None)
							{
								Welririx.UI.Web.Controls.EditBox priorityEditBox = (Welririx.UI.Web.Controls.EditBox) this.FindControl("PriorityEditBox");
								if (priorityEditBox != null)
								{
									switch (constraint.Setting)
									{
										case CDRConstraintsEnum.Mandatory:
										{
											priorityEditBox.Required = true;
											break;
										}
										case CDRConstraintsEnum.Restrict:
										{
											priorityEditBox.Visible = false;
											break;
										}
										case CDRConstraintsEnum.DisplayOnly:
										{
											priorityEditBox.Enabled = false;
											break;
										}
									}
								}
							}
						}

						dbOperativeCollection = new DBOperativeCollection();
						constraint.Clear();
						dbOperativeCollection.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.ConstraintControlType", ComparisonOperator.Equal, CDRConstraintControlEnum.MaximumOccupancyType ));
						dbOperativeCollection.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equal, planningApplication.ProcessState.ProcessStateKey));
						res = constraint.Load(dbOperativeCollection);
						if (res.IsSuccess && !res.IsNoDataFound)
						{
							if (constraint.Setting != CDRConstraintsEnum.None)
							{
								Welririx.UI.Web.Controls.EditBox occupancyTypeEditBox = (Welririx.UI.Web.Controls.EditBox) this.FindControl("OccupancyTypeEditBox");
								if (occupancyTypeEditBox != null)
								{
									switch (constraint.Setting)
									{
										case CDRConstraintsEnum.Mandatory:
										{
											occupancyTypeEditBox.Required = true;
											break;
										}
										case CDRConstraintsEnum.Restrict:
										{
											occupancyTypeEditBox.Visible = false;
											break;
										}
										case CDRConstraintsEnum.DisplayOnly:
										{
											occupancyTypeEditBox.Enabled = false;
											break;
										}
									}
								}
							}
						}

						dbOperativeCollection = new DBOperativeCollection();
						constraint.Clear();
						dbOperativeCollection.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.ConstraintControlType", ComparisonOperator.Equal, CDRConstraintControlEnum.DescriptionOfWorkCondition ));
						dbOperativeCollection.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equal, planningApplication.ProcessState.ProcessStateKey));
						res = constraint.Load(dbOperativeCollection);
						if (res.IsSuccess && !res.IsNoDataFound)
						{
							if (constraint.Setting != CDRConstraintsEnum.None)
							{
								// Both the description editor and its group box must be found, or
								// this constraint is ignored. Restrict hides both, while the other
								// settings change only the editor.
								Welririx.UI.Web.Controls.HTMLComments htmlComments = (Welririx.UI.Web.Controls.HTMLComments) this.FindControl("HTMLDescOfWork");
								Welririx.UI.Web.Controls.GroupBox groupBox = (Welririx.UI.Web.Controls.GroupBox) this.FindControl("GroupBox2");
								if (htmlComments != null && groupBox != null)
								{
									switch (constraint.Setting)
									{
										case CDRConstraintsEnum.Mandatory:
										{
											htmlComments.Required = true;
											break;
										}
										case CDRConstraintsEnum.Restrict:
										{
											htmlComments.Visible = false;
											groupBox.Visible = false;
											break;
										}
										case CDRConstraintsEnum.DisplayOnly:
										{
											htmlComments.Enabled = false;
											break;
										}
									}
								}
							}
						}
					}
				}
			}

			return res;
		}
		#endregion

		#endregion
	}
}
