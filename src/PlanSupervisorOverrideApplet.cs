/*
 * Shows a supervisor override dialog for a planning application and, on save, moves the
 * application to its next process state. InitView loads the application by key into the component
 * that SetDefaultValues registered and opens the modal page. InitialLoad decides whether the
 * current user may override, fills the from and to milestones, and locks the credential boxes when
 * that access is held. OnSupervisorOverrideSave either uses the current user or verifies the
 * supervisor's password and access, then calls ProcessNextState and closes the window.
 */
using System;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Planning
{
	public class PlanSupervisorOverrideApplet : ChildVisualApplet
	{
		#region Constants
		private const string m_SUPOVR		= "SupervisorApproval";
		private const string m_APPL			= "PlanningApplication";
		#endregion

		#region Fields - Clear on Cleanup
		protected bool HasSupervisorOverrideAccess
		{
			// Returns false when unset. It is set in InitialLoad and read again on save, so it is
			// kept in state and cleared in CleanUpStateSettings.
			get { return (GetStateValue("HasSupervisorOverrideAccess") != null) && (bool)GetStateValue("HasSupervisorOverrideAccess"); }
			set { SaveStateValue("HasSupervisorOverrideAccess", value); }
		}
		#endregion

		#region Constructor
		public PlanSupervisorOverrideApplet() : base()
		{
		}
		#endregion Constructor
		
		#region InitView, SetDefaultValues, CleanUpStateSettings, InitialLoad, OnSupervisorOverrideSave
		public Result InitView(int key)
		{
			Result res = Result.Success;

			// Keys of 1 or less are rejected with a message, and nothing is loaded.
			if (key > 1)
			{
				IPlanningApplication planApplication = (IPlanningApplication)CompList.GetByID(m_APPL);
				planApplication.PlanningApplicationKey = key;
				res = planApplication.LoadByKey();
				if (res.IsSuccess)
				{
					// A successful load with no matching row reports an invalid key; a failed load
					// returns its result without opening the window.
					if (!res.IsNoDataFound)
					{
						res = OpenModalWindow(this.PagePath + "/PlanSupervisorOverride.aspx", 720, 586, "Supervisor Override");
					}
					else
						res = OpenMessageBox("Invalid Planning Application Key");
				}
			}
			else
				res = OpenMessageBox("Invalid Planning Application Key");

			return res;
		}

		protected override Result SetDefaultValues()
		{
			Result res = Result.Success;

			res = base.SetDefaultValues();
			if (res.IsSuccess)
			{
				// Components are added only when missing, so repeated calls keep already loaded
				// ones under the same ids.
				if (CompList.GetByID(m_SUPOVR) == null)
				{
					ISupervisorApproval superOverride = NewComponent<ISupervisorApproval>();
					if (superOverride != null)
						CompList.Add(superOverride, m_SUPOVR);
				}

				if (CompList.GetByID(m_APPL) == null)
				{
					IPlanningApplication planningAppl = NewComponent<IPlanningApplication>();
					if (planningAppl != null)
						CompList.Add(planningAppl, m_APPL);
				}
			}

			return res;
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue("HasSupervisorOverrideAccess");
		}

		protected override Result InitialLoad()
		{
			Result res = Result.Success;
			IPlanningApplication comp = (IPlanningApplication)CompList.GetByID(m_APPL);

			if (comp != null)
			{
				if (comp.IsLoaded)
				{
					// Override needs both permissions: one under the application's type and one
					// under its current status code.
					HasSupervisorOverrideAccess = ((this.CurrentUser.HasAccess("CDR", "Planning", "Application Types", comp.ApplicationType.ApplicationType, "Application", "View Application", "Action Menu", "Supervisor Override")) &&
						(this.CurrentUser.HasAccess("CDR", "Planning", "Status Codes", "Application", "View Application", "Action Menu", "Supervisor Override", "Status", comp.PlanApplicationStatus.Code)));

					if (!HasSupervisorOverrideAccess)
						HasSupervisorOverrideAccess = false;

					// An entitled user needs no credentials, so the boxes show that user's name
					// and a masked placeholder and are disabled.
					if (HasSupervisorOverrideAccess)
					{
						EditBox eb = (EditBox)this.FindControl("ebUserName");
						if (eb != null)
						{
							eb.Value = this.CurrentUser.UserName;
							eb.Enabled = false;
						}

						eb = (EditBox)this.FindControl("ebPassword");
						if (eb != null)
						{
							eb.Value = "*********";
							eb.Enabled = false;
						}
					}
					ISupervisorApproval superOverride = (ISupervisorApproval)CompList.GetByID(m_SUPOVR);

					if (superOverride != null)
					{
						// The from milestone is the application's current process state. The to
						// milestone is the next state, or a Code of "Not Available" when there is
						// none, in which case MilestoneTo is not loaded.
						superOverride.MilestoneFrom.ProcessStateKey = comp.ProcessState.ProcessStateKey;
						res = superOverride.MilestoneFrom.LoadByKey();

						if (res.IsSuccess)
						{
							IApplicationProcessState retProcState;
							res = comp.GetNextProcessState(out retProcState);
							if (retProcState != null)
							{
								superOverride.MilestoneTo.ProcessStateKey = retProcState.ProcessStateKey;
								res = superOverride.MilestoneTo.LoadByKey();
							}
							else
								superOverride.MilestoneTo.Code = "Not Available";
						}
					}	
					else
						res = OpenMessageBox("Cannot find BuildingApplication object from CompList");
				}
				else
					res = OpenMessageBox("PlanningApplication is not loaded");
			}
			else
				res = OpenMessageBox("Cannot find PlanningApplication object from CompList");

			return res;
		}

		public Result OnSupervisorOverrideSave()
		{
			Result res = Result.Success;
			Boolean validUser = false;

			Welririx.Core.AccessControl.IAccessUser buildingUser = (Welririx.Core.AccessControl.IAccessUser)ServerApplication.NewComponent(typeof(Welririx.Core.AccessControl.AccessUser), null, CurrentUser);
			IPlanningApplication comp = (IPlanningApplication)CompList.GetByID(m_APPL);

			if (buildingUser != null)
			{
				if (comp != null)
				{
					ISupervisorApproval superOverride = (ISupervisorApproval)CompList.GetByID(m_SUPOVR);
					if (superOverride != null)
					{
						// Users without override access must name a supervisor. That user is
						// loaded by name, the ebPassword value is checked with ComparePassword,
						// and the same two permissions are tested for the supervisor.
						if (!HasSupervisorOverrideAccess)
						{
							string pass = "";
							pass = (string)GetControlValue("ebPassword");

							buildingUser.UserName = superOverride.Supervisor.UserName;
							res = buildingUser.Load();
							if (res.IsSuccess)
							{
								if (!res.IsNoDataFound)
								{
									bool isValidPass = true;
									// isValidPass starts true and is updated through the ref
									// argument; a false value leads to the invalid password
									// message.
									res = res + buildingUser.ComparePassword(pass, ref isValidPass);
									if (res.IsSuccess)
									{
										if (isValidPass)
										{
											validUser = (buildingUser.HasAccess("CDR", "Planning", "Application Types", comp.ApplicationType.ApplicationType, "Application", "View Application", "Action Menu", "Supervisor Override")) &&
												(buildingUser.HasAccess("CDR", "Planning", "Status Codes", "Application", "View Application", "Action Menu", "Supervisor Override", "Status", comp.PlanApplicationStatus.Code));

											if (validUser)
												superOverride.Supervisor = buildingUser;
											else
												res = SetValidationMessage("ebUsername", LoadLocalString("NoAccess"));
										}
										else
											res = SetValidationMessage("ebPassword", LoadLocalString("InvalidPassword"));
									}
								}
								else
									res = SetValidationMessage("ebUsername", LoadLocalString("InvalidUsername"));
							}
						}
						else
							superOverride.Supervisor = this.CurrentUser;

						// The state change runs only when validation left res successful and
						// either the supervisor passed the checks or the current user holds
						// access. The window closes only after ProcessNextState succeeds.
						if (res.IsSuccess && (validUser || HasSupervisorOverrideAccess))
						{
							res = comp.ProcessNextState(superOverride);
							if (res.IsSuccess)
								res = CloseModalView();
						}
					}
				}
				else
					res = OpenMessageBox("Cannot retrieve PlanningApplication from CompList");
			}
			else
				res = OpenMessageBox("Cannot Create AccessUser Component");

			return res;
		}
		#endregion InitView, SetDefaultValues, CleanUpStateSettings, InitialLoad, OnSupervisorOverrideSave
	}
}
