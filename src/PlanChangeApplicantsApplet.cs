using System;
using System.Collections;
using System.Text.RegularExpressions;

using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.CDR.Planning
{
	/// <summary>
	/// The class is not partial, so helpers called here without a local definition are inherited
	/// members. Examples are CheckContinue(contact), PrimaryCheckYesClickHandler, DeleteApplicants,
	/// IsApprovalNeeded and ChangeAccountTransferType. This class binds them to the planning
	/// components it keeps in CompList.
	/// </summary>
	public class PlanChangeApplicantsApplet : CDRChangeApplicantsAppletBase
	{
		/// <summary>
		/// Control ID of the responsible-account-holder check box that
		/// SetRespAccountHolderCheckBoxProperties configures on the applicant edit pages.
		/// </summary>
		private const string RespAccountHolderCBCtrlId = "cbRespAccountHolder";
		/// <summary>
		/// Grid column IDs that ShowHideRespAccountHolderGridColumn shows or hides on the
		/// applicants grid, and only when the billing license is present.
		/// </summary>
		private const string PrimaryApplicantGridColumnId = "gcPrimaryApplicant";
		private const string RespAcctHolderGridColumnId = "gcRespAccountHolder";

		
		/// <summary>
		/// CompList ID of the planning application. It is also assigned to ApplicationComponentId,
		/// so inherited code that looks up the application by that property finds the same
		/// component.
		/// </summary>
		private const string m_APPPLAN = "PlanningApplication";
		/// <summary>
		/// State key of the page navigation Stack. AddCurrentPage, GetCurrentPage and
		/// GetPreviousPage read and write it, and InitialLoad branches on its top entry.
		/// </summary>
		private const string m_PAGENAV = "PageNav";

		/// <summary>
		/// CheckBeforeAddOrUpdate compares the result code from CDRUtils.ValidateApplicants with
		/// this value. On a match, and only when billing is licensed, it opens the account change
		/// options window instead of saving.
		/// </summary>
		private const long ChangeAccountRequiredCode = 2290988L;
		

		#region common methods

		/// <summary>
		/// Runs the base cleanup first, then removes each state value this class writes. A reopened
		/// applet then starts without an old navigation stack, change mode, swap marker, multi-key
		/// list or finish flag.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
            this.ClearStateValue(m_PAGENAV);
            this.ClearStateValue("Finish");
            this.ClearStateValue("CurrentSwap");
            this.ClearStateValue("parentPage");
            this.ClearStateValue("MultiKeys");
            this.ClearStateValue("ChangeMode");
            this.ClearStateValue("ChangeType");
		}

		/// <summary>
		/// Prepares the components every page of this applet expects. It sets the component IDs,
		/// runs the base defaults, stores an empty navigation stack and fills CompList. Any
		/// exception is shown in an error box, and the method then returns whatever the base call
		/// produced.
		/// </summary>
		protected override Welririx.Core.Result SetDefaultValues()
		{

			Welririx.Core.Result res = Welririx.Core.Result.Success;
			try
			{
                    // Both IDs are assigned before base.SetDefaultValues, so anything the base
                    // reads from these properties during its own setup already sees the planning
                    // IDs.
                    this.ApplicationComponentId = m_APPPLAN;
                    this.ApplicantComponentId = "Applicant";
                    res = base.SetDefaultValues();

                    // page navigation stack
                    System.Collections.Stack tmpStack = new System.Collections.Stack();
                    if (tmpStack != null)
                    {
                        this.SaveStateValue(m_PAGENAV, tmpStack);
                    }


                    // The planning application is added without checking for an existing entry.
                    // The three components below are created only when GetByID finds nothing, so a
                    // second call keeps the existing Applicant, SupervisorApproval and
                    // FailedApplications.
                    this.CompList.Add(this.NewComponent("Welririx.CDR.Planning.PlanningApplication", this.Context.CurrentUser), m_APPPLAN);

                    //Add Applicant to the compList.
                    if (this.CompList.GetByID("Applicant") == null)
                    {
                        // A fresh applicant is created without a key. The key stays at or below 1
                        // until OnUpdateApplicant or GetApplicantDataFromGrid loads a stored one.
                        IApplicant objApplicant = (IApplicant)ServerApplication.NewComponent("Welririx.CDR.Planning.Applicant", null, this.CurrentUser);
                        if (objApplicant != null)
                        {
                            this.CompList.Add(objApplicant, "Applicant");
                        }
                    }

                    //Add SupervisorApproval to the compList.
                    if (this.CompList.GetByID("SupervisorApproval") == null)
                    {
                        // SupervisorApproval holds the supervisor's user name and approval key
                        // that HasBillingAccountChangeBeenApproved checks and
                        // ProcessBillingAccountTransfer receives.
                        ISupervisorApproval objSupervisorApproval = (ISupervisorApproval)ServerApplication.NewComponent("Welririx.CDR.Planning.SupervisorApproval", null, this.CurrentUser);
                        if (objSupervisorApproval != null)
                        {
                            this.CompList.Add(objSupervisorApproval, "SupervisorApproval");
                        }
                    }

                    //Add FailedApplications to the compList.
                    if (this.CompList.GetByID("FailedApplications") == null)
                    {
                        // FailedApplications collects the batch applications that could not be
                        // updated. ShowFailedApplications opens a page that lists them.
                        IPlanningApplicationCollection failedApplications = (IPlanningApplicationCollection)ServerApplication.NewComponent("Welririx.CDR.Planning.PlanningApplicationCollection", null, this.CurrentUser);
                        if (failedApplications != null)
                        {
                            this.CompList.Add(failedApplications, "FailedApplications");
                        }
                    }

            }
			catch (Exception ex)
			{
				this.OpenErrorBox(ex);
			}
			return res;
		}

		/// <summary>
		/// Results are accumulated with +=, so a failure in the base load or the dropdown command
		/// leaves res unsuccessful and skips all page-specific setup below.
		/// </summary>
		protected override Welririx.Core.Result InitialLoad()
		{
			Welririx.Core.Result res = Welririx.Core.Result.Success;

			res += base.InitialLoad();
			// Removes the "---" placeholder entry from the applicant type dropdown. The control
			// name is passed through GetDecoratedName so it matches this applet's control naming.
			res += this.Page.AddCommand(new CmdRemoveDropDownSelection(GetDecoratedName("ddbApplicantType"), "---")); 
			
			if (res.IsSuccess)
			{
				

				// The top of the PageNav stack names the page being built. Each branch below
				// configures only the controls of that page: the applicants list, the applicant
				// edit pages, or the billing account change approval page.
				string pageName = this.GetCurrentPage(m_PAGENAV);

                if (pageName.CompareTo("PlanChangeApplicants.aspx") == 0)
                {
                    string url = (string)this.GetStateValue("parentPage");

                    Grid applicantsGrid = (Grid)this.FindControl("gApplicants");

                    IPlanningApplication planningApplication = (IPlanningApplication)this.CompList.GetByID(m_APPPLAN);

                    // Throughout this class a key must be greater than 1 to count as a stored
                    // record. A planning application with key 0 or 1 is therefore not loaded, and
                    // the grid keeps its default rights and visibility.
                    if (planningApplication != null && planningApplication.PlanningApplicationKey > 1)
                    {
                        res = planningApplication.LoadByKey();

                        if (applicantsGrid != null)
                        {
                            // A. Execute the permission check for this type of user
                            string applGroup = planningApplication.ApplicationType.ApplicationType;

                            // Each grid right is checked with two access paths, one built from the
                            // application type and one from the current status code. For example,
                            // type "Building" checks the path ".../Application
                            // Types/Building/.../Change Applicants/Add" together with
                            // ".../Add/Status/" plus the status code.
                            applicantsGrid.CanAdd = this.CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + applGroup +
                                "/Application/View Application/Action Menu/Change Applicants/Add",
                                "CDR/Planning/Status Codes/Application/View Application/Action Menu/Change Applicants/Add/Status/" +
                                planningApplication.PlanApplicationStatus.Code);

                            applicantsGrid.CanDelete = this.CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + applGroup +
                                "/Application/View Application/Action Menu/Change Applicants/Delete",
                                "CDR/Planning/Status Codes/Application/View Application/Action Menu/Change Applicants/Delete/Status/" +
                                planningApplication.PlanApplicationStatus.Code);

                            applicantsGrid.CanEdit = this.CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + applGroup +
                                "/Application/View Application/Action Menu/Change Applicants/Update",
                                "CDR/Planning/Status Codes/Application/View Application/Action Menu/Change Applicants/Update/Status/" +
                                planningApplication.PlanApplicationStatus.Code);



                            // Hide Grid if there is a constraint
                            if (planningApplication.ProcessState.ProcessStateKey > 1)
                            {
                                IConstraint objConstraint = (IConstraint)ServerApplication.NewComponent("Welririx.CDR.Planning.Constraint", null, this.CurrentUser);
                                if (objConstraint != null)
                                {
                                    // The criteria select the constraint of control type
                                    // View_Applicants that is attached to the application's
                                    // current milestone process state.
                                    DBOperativeCollection criteria = new DBOperativeCollection();
                                    criteria.Add(new IDOperativeByCommonID(
                                        "CDR.Planning",
                                        "Constraint.ConstraintControlType",
                                        Welririx.Core.Data.ComparisonOperator.EqualsTo,
                                        CDRConstraintControlEnum.View_Applicants));

                                    criteria.Add(new IDOperativeByCommonID(
                                        "CDR.Planning",
                                        "Constraint.Milestone.ProcessStateKey",
                                        Welririx.Core.Data.ComparisonOperator.EqualsTo,
                                        planningApplication.ProcessState.ProcessStateKey));


                                    res = objConstraint.Load(criteria);
                                    // When no matching constraint is found, or the load fails, the
                                    // grid's Visible and Enabled settings are left untouched.
                                    if (res.IsSuccess && !res.IsNoDataFound)
                                    {
                                        // ViewHideAction hides the grid regardless of the user's
                                        // rights. Every other setting falls back to the
                                        // view-applicants access check.
                                        if (objConstraint.Setting == CDRConstraintsEnum.ViewHideAction)
                                        {
                                            applicantsGrid.Visible = false;
                                        }
                                        else
                                        {
                                            applicantsGrid.Visible = this.CurrentUser.HaveAccRight(
                                            "CDR/Planning/Application Types/" + applGroup + "/Application/View Application/View Applicants/View Applicants",
                                            "CDR/Planning/Status Codes/Application/View Application/View Applicants/View/Status/" +
                                            planningApplication.PlanApplicationStatus.Code);
                                        }

                                        // Constraint says, "View but not update"
                                        if (objConstraint.Setting == CDRConstraintsEnum.ViewShowButDisable)
                                        {
                                            applicantsGrid.Enabled = false;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Without a milestone, visibility depends only on the
                                // view-applicants access right.
                                applicantsGrid.Visible = this.CurrentUser.HaveAccRight(
                                "CDR/Planning/Application Types/" + applGroup + "/Application/View Application/View Applicants/View Applicants",
                                "CDR/Planning/Status Codes/Application/View Application/View Applicants/View/Status/" +
                                planningApplication.PlanApplicationStatus.Code);
                            }

                            // Hide Billing Columns if the licensing not active
                            if (HasCDRBillingLicense)
                            {
                                // With the billing license present, the primary-applicant and
                                // responsible-account-holder columns are shown or hidden according
                                // to the application type. The grid's state object is passed so
                                // the column settings apply to the rendered grid.
                                ICommonApplication application = CompList.GetById<ICommonApplication>(m_APPPLAN);
                                res += ShowHideRespAccountHolderGridColumn(
                                    applicantsGrid.State,
                                    application.CommonApplicationType,
                                    PrimaryApplicantGridColumnId, RespAcctHolderGridColumnId);
                            }

                        }

                    }
                }
                else if (pageName.CompareTo("PlanApplicantEdit.aspx") == 0 ||
                    pageName.CompareTo("PlanChangeMultiApplicant.aspx") == 0)
                {
                    // Both applicant edit pages need the contact control loaded into the
                    // "uccApplicantSwap" placeholder and the responsible-account-holder check box
                    // configured.
                    IApplicant applicant = (IApplicant)this.CompList.GetByID("Applicant");

                    if (applicant != null)
                    {
                        string controlName = "";
                        string keyName = "";

                        controlName = "Welririx.Resources.ContactControlApplet";
                        keyName = "Applicant.Contact.ContactKey";

                        // Datasource state should be kept.
                        string currentSwap = (string)GetStateValue("CurrentSwap");

                        if (currentSwap.CompareTo("PlanContractor.ascx") == 0)
                        {
                            VisualDelegate contactApplet;

                            if ((contactApplet = this.FindChild(controlName)) != null)
                            {
                                // Any existing contact applet is removed first so the re-added one
                                // is the only child of that type.
                                this.RemoveChild(contactApplet.AppletID);
                            }

                            // The contact control is placed in "uccApplicantSwap" and bound to the
                            // applicant's contact key through the path
                            // "Applicant.Contact.ContactKey".
                            res = this.AddChildAppletEx(null, controlName, "uccApplicantSwap", keyName, true, false);
                            SaveStateValue("CurrentSwap", "PlanOwner.ascx");
                        }

                        this.IsClean = false;

                        // On the batch page the change type defaults to "Add" in both the dropdown
                        // and state. OnPlanApplicantEditSave later overwrites the state value with
                        // the value the user selects.
                        if (pageName.CompareTo("PlanChangeMultiApplicant.aspx") == 0)
                        {
                            DropDownBox ddbChangeType = (DropDownBox)this.FindControl("ddbChangeType");
                            if (ddbChangeType != null)
                            {
                                ddbChangeType.DefaultValue = "Add";
                                this.SaveStateValue("ChangeType", "Add");
                            }

                            // For a batch the planning application in CompList has not been
                            // loaded, so the check box takes its settings from the applicant's own
                            // application type. InitView(ArrayList) set that type's
                            // RespAccountHolder to CDRRespAcct_NoProperty.
                            res += SetRespAccountHolderCheckBoxProperties(((ICommonApplicant)applicant).CommonApplication.CommonApplicationType, RespAccountHolderCBCtrlId);
                        }
                        else
                        {
                            // For a single application the check box follows the type of the
                            // loaded planning application. A missing component adds a
                            // NULLComponent error to the result instead of throwing.
                            ICommonApplication application = CompList.GetById<ICommonApplication>(m_APPPLAN);

                            if (application != null)
                            {
                                res += SetRespAccountHolderCheckBoxProperties(application.CommonApplicationType, RespAccountHolderCBCtrlId);
                            }
                            else
                            {
                                res += new Result(ResultCodesApplet.NULLComponent, ResultSeverity.Err,
                                    "IPlanningApplication component is null in InitialLoad()");
                            }
                        }
                    }
                }
                else if (pageName.CompareTo("PlanPrimaryChkBillAcctChng.aspx") == 0)
                {
                    // On the billing account change page, the supervisor approval fields apply
                    // only when the transfer needs approval. Otherwise they are hidden and made
                    // optional so validation does not ask for them.
                    if (!TransferRequiresApproval())
                    {
                        GroupBox gbSupApproval = (GroupBox)this.FindControl("gbSupApproval");
                        if (gbSupApproval != null)
                        {
                            gbSupApproval.Visible = false;

                            EditBox ebSupUserName = (EditBox)this.FindControl("ebsupusername");
                            if (ebSupUserName != null)
                            {
                                ebSupUserName.Visible = false;
                                // Required is turned off as well as Visible, so page validation
                                // does not fail on a hidden, empty user name.
                                ebSupUserName.Required = false;
                                ebSupUserName.Enabled = false;
                            }

                            EditBox ebSupPassword = (EditBox)this.FindControl("ebSupPassword");
                            if (ebSupPassword != null)
                            {
                                ebSupPassword.Visible = false;
                                ebSupPassword.Enabled = false;
                            }
                        }

                        GroupBox gbComments = (GroupBox)this.FindControl("gbComments");

                        if (gbComments != null)
                        {
                            // The comments group takes the top and left position of the hidden
                            // approval group, filling the space it leaves.
                            gbComments.Style["Top"] = gbSupApproval.Style["Top"];
                            gbComments.Style["Left"] = gbSupApproval.Style["Left"];
                        }
                    }
                }
			}
		
			return res;
		}

		#endregion ------------------------- common methods 


		#region entry methods

		/// <summary>
		/// objKey must be a boxed Int32. Any other type throws InvalidCastException, which ends in
		/// the error box like every other exception here. A failed load is turned into an exception
		/// for the same reason, so the window is not opened and parentPage is not saved.
		/// </summary>
		public Welririx.Core.Result InitView(Object objKey, string page)
		{

			Welririx.Core.Result res = Welririx.Core.Result.Success;
			try
			{
                Int32 key = (Int32)objKey;

                IPlanningApplication planningApplication = (IPlanningApplication)this.CompList.GetByID(m_APPPLAN);
                planningApplication.PlanningApplicationKey = key;
                res = planningApplication.LoadByKey();

                if (res.IsSuccess)
                {
                    // The window opens only after a successful load. The page name is then pushed
                    // so InitialLoad runs the applicants-grid branch, and the mode is set to
                    // "Single" for the save path.
                    res = this.OpenWindow(this.PagePath + "/PlanChangeApplicants.aspx", 800, 636);

                    this.AddCurrentPage(m_PAGENAV, "PlanChangeApplicants.aspx");
                    SaveStateValue("ChangeMode", "Single");

                }
                else
                    throw new System.Exception(res.Description);

                // Saved only on a successful load. InitialLoad reads it back when the applicants
                // page is built.
                this.SaveStateValue("parentPage", page);

			}
			catch (Exception ex)
			{
				this.OpenErrorBox(ex);
			}
			return res;

		}

        /// <summary>
        /// Opens the batch page without loading any planning application. The selected keys are
        /// kept in "MultiKeys" and the mode is set to "Multiple", so a later save goes through
        /// ChangeApplicantInfoForApplications. Only the OpenWindow result is returned.
        /// </summary>
        public Welririx.Core.Result InitView(ArrayList oKeys)
        {
            Welririx.Core.Result res = Welririx.Core.Result.Success;
            res = this.OpenWindow(this.PagePath + "/PlanChangeMultiApplicant.aspx", 800, 636);

            IApplicant applicant = (IApplicant)this.CompList.GetByID("Applicant");

            if (applicant != null)
            {
                // The applicant starts as a contractor license holder. "PlanContractor.ascx" makes
                // InitialLoad load the contact control, and the account-holder setting NoProperty
                // is what the batch page's check box is configured from.
                applicant.ApplicantType = PlanningApplicantType.ContractorLicenseHolder;
                this.SaveStateValue("CurrentSwap", "PlanContractor.ascx");
                applicant.PlanningApplication.ApplicationType.RespAccountHolder =
                    Welririx.CDR.CDRRespAccountHolder.CDRRespAcct_NoProperty;
            }

            this.AddCurrentPage(m_PAGENAV, "PlanChangeMultiApplicant.aspx");

            this.SaveStateValue("MultiKeys", oKeys);
            SaveStateValue("ChangeMode", "Multiple");

            return res;
        }

        public Result OnRespAccountCheckYesClick()
        {
            // Passes to the inherited handler for the "Yes" answer of the
            // responsible-account-holder check.
            return RespAccountCheckYesClickHandler();
        }


        public Result OnRespAccountCheckNoClick()
        {
            Result tempRes = Result.Success;
            try
            {
                // The inherited "No" handler runs on the current applicant, and the applet closes
                // and cancels only if it succeeds. An exception becomes a SpecifiedError result
                // instead of an error box.
                tempRes = OnRespAccountCheckNoClick(CompList.GetById<ICommonApplicant>("Applicant"));
                if (tempRes.IsSuccess)
                {
                    tempRes = CloseAndCancel();
                }

            }
            catch (Exception e)
            {
                tempRes = new Result((long)ResultCodes.SpecifiedError, ResultSeverity.Err, e);
            }

            return tempRes;

        }

        /// <summary>
        /// Lets the contact control add new contacts only for land owner applicants. For example, a
        /// ContractorLicenseHolder sets IsLicensed to false. With no contact applet or no applicant
        /// nothing is changed and Success is returned.
        /// </summary>
        public Result OnSelectApplicantType()
        {
            Result tmpRes = Result.Success;
            bool bIsAllowToAddNew = false;
            IApplicant app = (IApplicant)this.CompList.GetByID("Applicant");
            VisualDelegate del;

            if ((del = this.FindChild("Welririx.Resources.ContactControlApplet")) != null
                && app != null)
            {
                if (app.ApplicantType == Welririx.CDR.Planning.PlanningApplicantType.LandOwner)
                {
                    bIsAllowToAddNew = true;
                }

                SetDelegateProperty(del, "IsLicensed", bIsAllowToAddNew);
            }

            return tmpRes;
        }

        /// <summary>
        /// Called by name from CloseModalView("OnApplicantGridReload") after an applicant change.
        /// It reloads the application so its applicant list is current, then refreshes the grid
        /// only if the control value is actually a GridState.
        /// </summary>
        public Result OnApplicantGridReload()
        {
            Result tempRes = Result.Success;
            ICommonApplication application = CompList.GetById<ICommonApplication>(m_APPPLAN);
            if (application != null)
            {
                tempRes = application.LoadByKey();

                if (GetControlValueContaining("gApplicants") is GridState applicantGrid)
                {
                    applicantGrid.Refresh(true);
                }
            }

            return tempRes;
        }

        public override Result OnPrimaryCheckYesClick(ICommonApplication application, ICommonApplicant applicantToUpdate)
        {
            return base.OnPrimaryCheckYesClick(application, applicantToUpdate);
        }

        public Result OnPrimaryCheckYesClick()
        {
            // Passes the parameterless "Yes" answer of the primary applicant check to the
            // inherited handler.
            return PrimaryCheckYesClickHandler();
        }

        public Result OnPrimaryCheckNoClick()
        {
            Result tempRes = Result.Success;
            try
            {
                // Same pattern as the account-holder "No" answer: run the inherited handler on the
                // current applicant, close and cancel on success, and turn any exception into a
                // SpecifiedError result.
                tempRes = OnPrimaryCheckNoClick(this.CompList.GetById<ICommonApplicant>("Applicant"));
                if (tempRes.IsSuccess)
                {
                    tempRes = CloseAndCancel();
                }

            }
            catch (Exception e)
            {
                tempRes = new Result((long)ResultCodes.SpecifiedError, ResultSeverity.Err, e);
            }

            return tempRes;
        }

        /// <summary>
        /// Checks whether editing can continue, based on the applicant's contact, using the
        /// inherited overload. With no applicant the result stays Success. An exception is shown in
        /// an error box while the result gathered so far is returned.
        /// </summary>
        protected override Result CheckContinue()
        {
            Result res = Result.Success;

            try
            {
                IApplicant applicant = (IApplicant)this.CompList.GetByID("Applicant");
                if (applicant != null)
                {
                    res += CheckContinue(applicant.Contact);
                }
            }
            catch (Exception e)
            {
                OpenErrorBox(e);
            }

            return res;
        }


        /// <summary>
        /// Maps the batch page's change type to an action. A value other than "Add", "Replace" or
        /// "Remove", including null, leaves the action at Update, which
        /// ChangeApplicantInfoForApplications does not handle. "Replace" also marks the new
        /// applicant as primary.
        /// </summary>
        public Result OnChangeMultipleApplicants()
        {
            Result res = Result.Success;

            ICommonApplicant applicant = CompList.GetById<ICommonApplicant>("Applicant");

            ArrayList applicationKeys = GetStateValue<ArrayList>("MultiKeys");
            ApplicantChangeAction = CDRApplicantChangeAction.Update;

            switch (GetControlValue<string>("ddbChangeType"))
            {
                case "Add":
                    ApplicantChangeAction = CDRApplicantChangeAction.Add;
                    break;
                case "Replace":
                    ApplicantChangeAction = CDRApplicantChangeAction.Replace;
                    applicant.IsPrimary = true;
                    break;
                case "Remove":
                    ApplicantChangeAction = CDRApplicantChangeAction.Remove;
                    break;
            }

            IPlanningApplicationCollection failedApplications = CompList.GetById<IPlanningApplicationCollection>("FailedApplications");

            // The failed collection is created if missing and always emptied, so failures from an
            // earlier save are not shown again.
            if (failedApplications == null)
            {
                failedApplications = NewComponent<IPlanningApplicationCollection>();
                CompList.Add((IComponent)failedApplications, "FailedApplications");
            }
            failedApplications.Clear();

            res = OnPlanApplicantEditSave();

            return res;
        }

        /// <summary>
        /// Shared save entry for both modes. It validates the page controls, records the chosen
        /// change type, validates the contact, then branches on "ChangeMode". A null mode saves
        /// nothing.
        /// </summary>
        public Welririx.Core.Result OnPlanApplicantEditSave()
        {
            Welririx.Core.Result res = Welririx.Core.Result.Success;

            IApplicant applicantComponent = (IApplicant)this.CompList.GetByID("Applicant");

            if (this.ValidatePageControls())
            {
                string changeType = (string)this.GetControlValue("ddbChangeType");
                if (changeType != null)
                    this.SaveStateValue("ChangeType", changeType);

                res = this.CallContactOnClose();

                // Both checks must pass: a successful result with Info or Warning severity from
                // contact validation still stops the save.
                if ((res.IsSuccess) && (res.Severity == ResultSeverity.Success))
                {
                    try
                    {
                        string mode = (string)this.GetStateValue("ChangeMode");

                        if (mode != null)
                        {
                            if (mode.CompareTo("Single") == 0)
                            {
                                // CheckBeforeAddOrUpdate returns RequiresConfirmation when it has
                                // opened a prompt or option window. The write is then left to that
                                // window's handlers instead of running here.
                                res += CheckBeforeAddOrUpdate();

                                if (res.IsSuccess)
                                {
                                    // Setting "Finish" to false makes OnApplicantInfoSave return
                                    // to the applicants page instead of finishing the whole
                                    // applet.
                                    this.SaveStateValue("Finish", false);

                                    // Confirmation message will be prompted by CheckBeforeAddOrUpdate()
                                    if (res.Code != (long)ResultCodes.RequiresConfirmation)
                                    {
                                        res = AddOrUpdateApplicantInfo();
                                        if (res.IsSuccess)
                                            res = CloseModalView("OnApplicantGridReload");
                                    }
                                }
                            }
                            else
                            {
                                // Any mode other than "Single" is treated as a batch change across
                                // the keys stored in "MultiKeys".
                                res += ChangeApplicantInfoForApplications();
                            }
                        }
                    }
                    catch (Exception err)
                    {
                        OpenErrorBox(err);
                    }
                }
            }
            return res;

        }


        public Welririx.Core.Result OnApplicantModalClose()
        {
            return this.CloseView(false);
        }



        /// <summary>
        /// Reloads the contact control when the applicant type changes, using the same
        /// "CurrentSwap" rule as InitialLoad: rebuild only while the marker reads
        /// "PlanContractor.ascx", then switch it to "PlanOwner.ascx".
        /// </summary>
        public Welririx.Core.Result OnApplicantTypeSelect()
        {
            Welririx.Core.Result res = Welririx.Core.Result.Success;
            string controlName = "";
            string keyName = "";

            IApplicant applicant = (IApplicant)this.CompList.GetByID("Applicant");

            if (applicant != null)
            {

                controlName = "Welririx.Resources.ContactControlApplet";
                keyName = "Applicant.Contact.ContactKey";

                // Datasource state should be kept.
                string currentSwap = (string)GetStateValue("CurrentSwap");

                if (currentSwap.CompareTo("PlanContractor.ascx") == 0)
                {
                    VisualDelegate contactApplet;

                    if ((contactApplet = this.FindChild(controlName)) != null)
                    {
                        this.RemoveChild(contactApplet.AppletID);
                    }

                    res = this.AddChildAppletEx(null, controlName, "uccApplicantSwap", keyName, true, false);
                    SaveStateValue("CurrentSwap", "PlanOwner.ascx");
                }
            }

            return res;
        }

        public void OnApplicantOptionCancel()
        {
            // Returns to the main applicants page and pushes it, so the next InitialLoad runs the
            // grid branch.
            this.SetViewPage(this.PagePath + "/PlanChangeApplicants.aspx");
            this.AddCurrentPage(m_PAGENAV, "PlanChangeApplicants.aspx");
        }

        public void OnApplicantCancel()
        {

            OnApplicantOptionCancel();
        }
        /// <summary>
        /// Goes back to the page returned by GetPreviousPage and pushes it as the current page. An
        /// empty name means there is no earlier page, and the view is not changed.
        /// </summary>
        public void OnPropertyOwnerEditPrevious()
        {
            string currentPage = "";
            string viewName = "";
            currentPage = this.GetPreviousPage(m_PAGENAV);
            if (currentPage.Length > 0)
            {
                viewName = this.PagePath + "/" + currentPage;
                this.SetViewPage(viewName);
                this.AddCurrentPage(m_PAGENAV, currentPage);
            }
        }




        /// <summary>
        /// Writes the applicant's contact link first and updates the application's account key only
        /// if that write succeeds. The result of the first failing step is returned.
        /// </summary>
        public Welririx.Core.Result AddOrUpdateApplicantInfo()
        {
            Result temp = Result.Success;

            temp = AddOrUpdateContactLinkInformation();
            if (temp.IsSuccess)
            {
                ICommonApplication application = CompList.GetById<ICommonApplication>(m_APPPLAN);
                temp = UpdateAccountKey(application);
            }

            return temp;
        }

        /// <summary>
        /// "Finish" must already hold a bool, for example from OnPlanApplicantEditSave, or the
        /// unboxing cast throws. For example, with bFromPrimaryCheck false and Finish false, a
        /// successful save returns to the applicants page. With bFromPrimaryCheck true it closes
        /// the modal and reloads the grid.
        /// </summary>
        public Welririx.Core.Result OnApplicantInfoSave(bool bFromPrimaryCheck, bool bUnSetPrimaryFlag)
        {
            bool bFinishOrCancel = (bool)GetStateValue("Finish");
            Result result = Result.Success;

            // Clearing IsPrimaryApplicant before the save lets the applicant be stored without
            // taking over the primary role.
            if (bUnSetPrimaryFlag)
            {
                IApplicant applicant = (IApplicant)this.CompList.GetByID("Applicant");
                if (applicant != null)
                {
                    applicant.IsPrimaryApplicant = false;
                }
            }

            result += AddOrUpdateApplicantInfo();

            // A result can count as successful while carrying a severity, so Err and Critical are
            // excluded explicitly before any navigation happens.
            if (result.IsSuccess && result.Severity != ResultSeverity.Err &&
                result.Severity != ResultSeverity.Critical)
            {
                if (!bFromPrimaryCheck)
                {
                    if (bFinishOrCancel)
                    {
                        OnPlanChangeApplicantsFinish();
                    }
                    else
                    {
                        OnApplicantCancel();
                    }
                }
                else
                {
                    CloseModalView("OnApplicantGridReload");
                }
            }

            return result;
        }

        /// <summary>
        /// Same back navigation as OnPropertyOwnerEditPrevious: show the previous page from the
        /// stack and push it as current, or do nothing when no earlier page exists.
        /// </summary>
        public void OnOtherPlanApplicantEditPrevious()
        {
            string currentPage = "";
            string viewName = "";
            currentPage = this.GetPreviousPage(m_PAGENAV);
            if (currentPage.Length > 0)
            {
                viewName = this.PagePath + "/" + currentPage;
                this.SetViewPage(viewName);
                this.AddCurrentPage(m_PAGENAV, currentPage);
            }

        }

        

       
        /// <summary>
        /// Starts adding an applicant. The current applicant is cleared, then replaced in CompList
        /// by a new component linked to the planning application. The application's address decides
        /// how the edit page opens and which default type is used.
        /// </summary>
        public void OnAddApplicant()
        {
            IApplicant applicant = (IApplicant)this.CompList.GetByID("Applicant");
            if (applicant != null)
            {
                applicant.Clear();
            }

            try
            {
                IPlanningApplication planningApplication = (IPlanningApplication)this.CompList.GetByID(m_APPPLAN);
                applicant = (IApplicant)this.CompList.GetByID("Applicant");

                //Add Applicant to the compList.
                if (planningApplication != null && applicant != null)
                {
                    // The old applicant is removed before the new one is added, so "Applicant"
                    // always refers to a single component.
                    this.CompList.Remove(applicant, "Applicant");
                    applicant = (IApplicant)ServerApplication.NewComponent("Welririx.CDR.Planning.Applicant", null, this.CurrentUser);
                    if (applicant != null)
                    {
                        applicant.PlanningApplication = planningApplication;
                        this.CompList.Add(applicant, "Applicant");
                    }

			
                    // An application with a stored address opens the edit page with bDisable=0 and
                    // the owner name, and defaults the applicant to PropertyOwner. Without an
                    // address it opens with bDisable=1 and defaults to ContractorLicenseHolder.
                    if (planningApplication.Address.AddressKey > 1)
                    {
                        string boolKey = "0";
                        string strOwnerName = "";

                        if (applicant.Contact.ContactKey > 1)
                        {
                            // The first and last names are joined with no separator, so "Ann" and
                            // "Lee" give "AnnLee".
                            strOwnerName = applicant.Contact.Identity.FirstName + applicant.Contact.Identity.LastName;
                        }

                        //must be in 1 line
                        string context = "/PlanApplicantEdit.aspx?bDisable=" + boolKey + "&OwnerName=" + strOwnerName;
                        this.OpenModalWindow(this.PagePath + context, 800, 636, "Planning Applicant");
                        this.AddCurrentPage(m_PAGENAV, "PlanApplicantEdit.aspx");


                        //Set default applicant type
                        
                            applicant.ApplicantType = Welririx.CDR.Planning.PlanningApplicantType.PropertyOwner;
                            // Both branches set "PlanContractor.ascx", so the edit page's
                            // InitialLoad rebuilds the contact control for the new applicant.
                            this.SaveStateValue("CurrentSwap", "PlanContractor.ascx");
                        
                    }
                    else
                    {
                        string context2 = "/PlanApplicantEdit.aspx?bDisable=1";
                        this.OpenModalWindow(this.PagePath + context2, 800, 636, "Planning Applicant");
                        this.AddCurrentPage(m_PAGENAV, "PlanApplicantEdit.aspx");
                        applicant.ApplicantType = Welririx.CDR.Planning.PlanningApplicantType.ContractorLicenseHolder;

                        this.SaveStateValue("CurrentSwap", "PlanContractor.ascx");
                    }
                }

			}
			catch (Exception ex)
			{
				this.OpenErrorBox(ex);
			}
		}

        /// <summary>
        /// key must be a boxed Int32. A key above 1 loads that stored applicant and forces the
        /// contact control to be rebuilt. A key of 1 or less opens the edit page with whatever the
        /// current applicant holds.
        /// </summary>
        public void OnUpdateApplicant(Object key)
        {
            IApplicant applicant = (IApplicant)this.CompList.GetByID("Applicant");
            if (applicant != null)
            {
                if ((Int32)key > 1)
                {
                    applicant.ApplicantKey = (Int32)key;
                    applicant.LoadByKey();

                    this.SaveStateValue("CurrentSwap", "PlanContractor.ascx");
                }

                string context = "/PlanApplicantEdit.aspx";
                this.OpenModalWindow(this.PagePath + context, 800, 636, "Planning Applicant");
                this.AddCurrentPage(m_PAGENAV, "PlanApplicantEdit.aspx");

            }
        
        }

        /// <summary>
        /// Only the first deleted key in the grid state is checked against the application's
        /// applicants. The inherited DeleteApplicants then processes the grid. A Critical failure
        /// is replaced by the result of a message box showing the validation message.
        /// </summary>
        public Welririx.Core.Result OnDeleteApplicant()
		{
            Welririx.Core.Result res = Welririx.Core.Result.Success;
            IPlanningApplication planningApplication = CompList.GetById<IPlanningApplication>(m_APPPLAN);
            GridState gridState = GetControlValContaining<GridState>("gApplicants");

            if (gridState != null && gridState.DeletedKeys.Count > 0)
            {
                IApplicant applToDelete = null;
                res = planningApplication.Applicants.FindByKey(gridState.DeletedKeys[0], ref applToDelete);

                if (res.IsSuccess && applToDelete != null)
                {

                    //Data has been changed.Confirm to save or cancel 
                    res = DeleteApplicants<IApplicantCollection>(planningApplication.Applicants, "gApplicants");
                }
            }
            if (!res.IsSuccess && res.Severity == ResultSeverity.Critical)
            {
                res = OpenMessageBox(GetValidationMessage(planningApplication as ICommonApplication, res));
            }

            return res;
        }


        public void OnPlanChangeApplicantsCancel()
        {
             // Drops every component and the navigation stack before closing, so nothing from this
             // session is reused.
             this.CompList.Clear();
             this.SaveStateValue(m_PAGENAV, null);
             CloseView();
       
        }

        public void OnPlanChangeApplicantsFinish()
        {
            // The application is fetched before CompList.Clear, because the lookup would no longer
            // find it afterwards. Its key is handed to CloseView only when a parent delegate
            // exists to receive it.
            IPlanningApplication planningApplication = (IPlanningApplication)this.CompList.GetByID(m_APPPLAN);

            this.CompList.Clear();
            this.SaveStateValue(m_PAGENAV, null);

            if (this.ParentDelegate != null && planningApplication.PlanningApplicationKey > 1)
            {
                this.CloseView(planningApplication.PlanningApplicationKey);
            }
            else
            {
                this.CloseView();
            }
        }


        /// <summary>
        /// Validates the contact only when an applicant exists. Otherwise the result stays Success.
        /// </summary>
        private Welririx.Core.Result CallContactOnClose()
        {
            Welririx.Core.Result localResult = Welririx.Core.Result.Success;
            IApplicant applicant = (IApplicant)this.CompList.GetByID("Applicant");

            if ( applicant != null)
            {
                localResult += ValidateContact();
            }
            return localResult;
        }

        /// <summary>
        /// Loads the applicant selected in the grid into the "Applicant" component. A selected key
        /// of 1 or less loads nothing but still returns Success. No selection shows a prompt and
        /// returns NoDataFound.
        /// </summary>
        private Welririx.Core.Result GetApplicantDataFromGrid()
        {
            Welririx.Core.Result result = Welririx.Core.Result.Success;

            GridState state = this.GetControlValue("gApplicants") as GridState;
            if (state != null && state.SelectedKey != null)
            {
                int key = 0;
                key = (Int32)state.SelectedKey;

                IApplicant lowerComponent = (IApplicant)this.CompList.GetByID("Applicant");

                if (lowerComponent != null && key > 1)
                {
                    lowerComponent.ApplicantKey = key;
                    result = lowerComponent.LoadByKey();
                }
            }
            else
            {
                this.OpenMessageBox("Select a row from the grid.");
                result = Welririx.Core.Result.NoDataFound;

            }

            return result;
        }

        /// <summary>
        /// Deletes the applicant whose key is first in the grid's deleted keys and removes it from
        /// the application's collection only after the delete succeeds.
        /// </summary>
        private Welririx.Core.Result DeleteApplicantDataFromGrid()
        {
            Welririx.Core.Result result = Welririx.Core.Result.Success;

            GridState state = this.GetControlValue("gApplicants") as GridState;


            if (state != null && state.DeletedKeys != null)
            {
                int key = 0;
                key = (Int32)state.DeletedKeys[0];

                if (key > 1)
                {
                    IPlanningApplication master = (IPlanningApplication)this.CompList.GetByID(m_APPPLAN);
                    if (master != null)
                    {
                        foreach (IApplicant item in master.Applicants)
                        {
                            if (item.ApplicantKey == key)
                            {
                                result = item.DeleteApplicant();

                                if (result.IsSuccess)
                                {
                                    master.Applicants.Remove(item);
                                }

                                // The loop stops right after Remove. Continuing a foreach over a
                                // collection that was just changed would generally invalidate its
                                // enumerator.
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                this.OpenMessageBox("Select a row from the grid.");
                result = Welririx.Core.Result.NoDataFound;

            }

            return result;
        }

        /// <summary>
        /// Saves the applicant, then closes either the modal or the view. Both paths call back
        /// OnApplicantGridReload.
        /// </summary>
        public Result OnCloseAndReload(bool isModal)
        {
            Result result = Result.Success;
            result = AddOrUpdateApplicantInfo();

            if (result.IsSuccess)
            {
                if (isModal)
                {
                    result = CloseModalView("OnApplicantGridReload");
                }
                else
                {
                    result = CloseView("OnApplicantGridReload");
                }
            }

            return result;
        }


        /// <summary>
        /// Decides whether a single-application save may go ahead at once. A result with code
        /// RequiresConfirmation means a prompt or option window has been opened and the caller must
        /// not write yet. Any other successful result lets the caller write.
        /// </summary>
        protected override Result CheckBeforeAddOrUpdate()
        {
            Result result = Result.Success;

            ICommonApplicant applicant = CompList.GetById<ICommonApplicant>("Applicant");
            ICommonApplication application = CompList.GetById<ICommonApplication>(m_APPPLAN);

            //Clear the value so if user clicks "No" from prompt that value would be cleared out
            _ChangeApplicantURL = string.Empty;

            if (ValidatePageControls())
            {
                result = ValidateChildApplets();
                // A child applet failure, or an Info-level child result, is reported as
                // RequiresConfirmation, so OnPlanApplicantEditSave skips the write without
                // treating it as an error.
                if (!result.IsSuccess || result.Severity == ResultSeverity.Info)
                    return new Result((long)ResultCodes.RequiresConfirmation, ResultSeverity.Info,
                        "ValidateChildApplet failed");

                if (result.IsSuccess)
                {
                    // Get more detailed information on the Application
                    result = application.LoadByKey();
                }

                if (result.IsSuccess)
                {
                    // Validation always uses the Replace action here, so the returned code tells
                    // which confirmation, if any, replacing the applicant requires.
                    result = CDRUtils.ValidateApplicants(application, application.CommonApplicationType, applicant,
                                                    CDRApplicantChangeAction.Replace);
                    if (result.IsSuccess)
                    {
                        string windowTitle = string.Empty;
                        switch (result.Code)
                        {
                            case (long)ResultCodes.ApplicantChangeConfirmationMessage:
                                _ChangeApplicantURL = PagePath + "/PlanPrimaryCheck.aspx";
                                windowTitle = GetConfirmApplicantChangeWindowTitle((long)ResultCodes.ApplicantChangeConfirmationMessage);
                                break;
                            case (long)ResultCodes.RESPBillingAccountChange:
                                // The regex replaces the last path segment. For example, PagePath
                                // "/Web/CDRPlanning" becomes
                                // "/Web/CDRCommonApplet/RespAccountHolderCheck.aspx", pointing at
                                // a page in the shared applet folder.
                                _ChangeApplicantURL = Regex.Replace(PagePath, @"([^/]+)$",
                                                                    "CDRCommonApplet/RespAccountHolderCheck.aspx");
                                windowTitle = GetConfirmApplicantChangeWindowTitle((long)ResultCodes.RESPBillingAccountChange);
                                break;
                            case (long)ResultCodes.BillingAccountChange:
                                _ChangeApplicantURL = Regex.Replace(PagePath, @"([^/]+)$",
                                                                    "CDRCommonApplet/ChangeApplicantCheck.aspx");
                                windowTitle = GetConfirmApplicantChangeWindowTitle((long)ResultCodes.BillingAccountChange);
                                break;
                            // With the billing license this opens the account change options
                            // window and returns RequiresConfirmation. Without it, the result
                            // keeps the validation code, which is not RequiresConfirmation, so the
                            // caller saves at once.
                            case ChangeAccountRequiredCode:
                                if (HasCDRBillingLicense)
                                {
                                    result = ChangeAccount();
                                    if (result.IsSuccess)
                                    {
                                        result = new Result((long)ResultCodes.RequiresConfirmation, ResultSeverity.Info, "Prompt User");
                                    }
                                }
                                break;
                            default:
                                _ChangeApplicantURL = string.Empty;
                                // Other codes are reset to Success, so an unrecognised
                                // informational code does not hold back the save.
                                result = Result.Success;
                                break;
                        }

                        // A non-empty URL means one of the confirmation cases matched. The page is
                        // pushed for InitialLoad and opened at 600 by 236. A successful open
                        // becomes RequiresConfirmation.
                        if (_ChangeApplicantURL.Length > 0)
                        {
                            AddCurrentPage(m_PAGENAV, _ChangeApplicantURL);

                            // Open up a window to prompt the user if they really want to replace the applicant
                            result = OpenModalWindow(_ChangeApplicantURL, 600, 236, windowTitle);
                            if (result.IsSuccess)
                            {
                                result = new Result((long)ResultCodes.RequiresConfirmation, ResultSeverity.Info, "Displaying Change Applicant confirmation message box.");
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Clears the primary flag on the application's previous primary applicant when it differs
        /// from the current applicant. For example, with previous key 5 and current key 7,
        /// applicant 5 is updated as non-primary. With both at 7, nothing changes.
        /// </summary>
        private Result ClearPrimaryApplicant()
        {
            Result result = Result.Success;
            IPlanningApplication application = (IPlanningApplication)CompList.GetByID(m_APPPLAN);
            IApplicant newPrimaryApplicant = (IApplicant)CompList.GetByID("Applicant");

            if (application != null && newPrimaryApplicant != null)
            {
                IApplicant prevPrimaryApplicant;
                result = application.Applicants.GetPrimaryApplicant(out prevPrimaryApplicant);

                if (result.IsSuccess && prevPrimaryApplicant.ApplicantKey > 1 &&
                    prevPrimaryApplicant.ApplicantKey != newPrimaryApplicant.ApplicantKey)
                {
                    prevPrimaryApplicant.IsPrimaryApplicant = false;
                    result = prevPrimaryApplicant.UpdateApplicant();

                    // A critical milestone-progression failure code from the update is reported to
                    // the user. The result itself is still returned unchanged.
                    if (result.Code == (long)ResultCodes.SPrgMileCrtFailed &&
                        result.Severity == ResultSeverity.Crit)
                    {
                        OpenMessageBox("Next milestone progression failed.");
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Runs the batch change for the keys in "MultiKeys". Add and Replace may first require an
        /// account change. Remove uses the inherited RemoveApplicants. Either way, failed
        /// applications are shown, or the applet closes with "Save" when there are none.
        /// </summary>
        private Result ChangeApplicantInfoForApplications()
        {
            Result result = Result.Success;
            ICommonApplicant updatedApplicant = CompList.GetById<ICommonApplicant>("Applicant");
            IPlanningApplicationCollection failedApplications = CompList.GetById<IPlanningApplicationCollection>("FailedApplications");
            
            if (updatedApplicant != null && failedApplications != null)
            {
                ArrayList applications = GetStateValue<ArrayList>("MultiKeys");

                switch (ApplicantChangeAction)
                {
                    case CDRApplicantChangeAction.Add:
                    case CDRApplicantChangeAction.Replace:
						// Have to check Activity type for all applications being modified
                        result = IsApprovalNeeded<IPlanningApplication>(updatedApplicant, applications, ApplicantChangeAction);

                        // When approval checking fails, the batch stops here and its result is
                        // returned without updating anything.
                        if (!result.IsSuccess)
                            break;

                        // (Result.Code == RequiresConfirmation) means billing account change relevant and a supervisor is required. 
                        if (result.Code == (long)ResultCodes.RequiresConfirmation)
                        {
                            // The account change options window opens, and the batch resumes later
                            // through OnFinalBillingAccountChangePromptMultiple once the user
                            // confirms.
                            result = ChangeAccount();
                        }
                        else
                        {
                            result = UpdateMultipleApplications(failedApplications);
                            // Prompt if there are failures
                            if (failedApplications.Count > 0)
                            {
                                result = ShowFailedApplications();
                            }
                            else
                            {
                                CloseView(true, "Save");
                            }
                        }
                        break;
                    case CDRApplicantChangeAction.Remove:
                        result = RemoveApplicants<IPlanningApplication>(updatedApplicant, applications, failedApplications);
                        if (failedApplications.Count > 0)
                        {
                            result = ShowFailedApplications();
                        }
                        else
                        {
                            CloseView(true, "Save");
                        }
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Add/Update multiple applications at once
        /// </summary>
        /// <param name="failedApplications">list of applications that could not be updated successfully</param>
        private Result UpdateMultipleApplications(IComponentCollection failedApplications)
        {
            // Each key is loaded into a new application component that replaces the
            // "PlanningApplication" entry in CompList. AddOrUpdateApplicantInfo and
            // OnFinalBillingAccountChangePrompt read the application from there, so they act on
            // the application of the current iteration.
            Result result = Result.Success;
            ArrayList applications = GetStateValue<ArrayList>("MultiKeys");
            ISupervisorApproval supApproval = CompList.GetById<ISupervisorApproval>("SupervisorApproval");

            ICommonApplication application = CompList.GetById<IPlanningApplication>(m_APPPLAN) as ICommonApplication;

            if (application == null)
            {
                CompList.Add(m_APPPLAN);
            }

            ICommonApplicant applicant = CompList.GetById < ICommonApplicant>("Applicant");
            // Captured once before the loop, so a value forced to true for one application can be
            // restored for the next.
            bool originalIsRespAccountHolder = applicant.IsRespAccountHolder;

            foreach (object item in applications)
            {
                // Remove the application from the CompList, and then create a new component
                // with the given PK and load it from the AV
                CompList.RemoveByID(m_APPPLAN);

                application = NewComponent<IPlanningApplication>() as ICommonApplication;
                CompList.Add(application, m_APPPLAN);
                application.PrimaryKey = item;

                result = application.LoadByKey();

                // Applications that fail to load or fail ValidateApplicant go straight to the
                // failed collection.
                if (result.IsSuccess && !result.IsNoDataFound)
                {
                    // Confirm that the application applicant
                    // fee and sub types are setup properly
                    result = ValidateApplicant(application, applicant);
                }

                if (result.IsSuccess && !result.IsNoDataFound)
                {
                    applicant.CommonApplication = application;
                    // The applicant key is reset to 1, the value this class uses for a record not
                    // yet saved, before it is written against each application.
                    applicant.PrimaryKey = 1;

                    // && binds tighter than ?:. The value is true when the application type's
                    // account holder is Property and the applicant is primary. Otherwise it
                    // returns to the value captured before the loop, so a Replace on a Property
                    // application makes the applicant the account holder only there.
                    applicant.IsRespAccountHolder =
                        application.CommonApplicationType.RespAccountHolder == CDRRespAccountHolder.CDRRespAcct_Property &&
                        applicant.IsPrimary ? true : originalIsRespAccountHolder;

                    if (result.IsSuccess)
                    {
                        if (HasCDRBillingLicense && applicant.IsRespAccountHolder)
                        {
                            if (applicant.IsRespAccountHolder)
                            {
                                result = CDRUtils.SetRespAccountHolder(application, applicant, application.CommonApplicationType.AccountType);
                            }

                            if (result.IsSuccess)
                            {
                                // Without fees the account is changed and the application updated
                                // directly. With fees the final prompt handler runs with ("Ok",
                                // true). Its second argument stops it from closing a modal, so the
                                // loop keeps going, and the supervisor approval key is then set to
                                // 1.
                                if (application.Application.Fees.Count == 0)
                                {
                                    result = ChangeAccountAndUpdate(application, applicant);
                                }
                                else
                                {
                                    result = OnFinalBillingAccountChangePrompt("Ok", true);
                                    if(result.IsSuccess)
                                    {
                                        supApproval.SupervisorApprovalKey = 1;
                                    }
                                }
                            }
                        }
                        else
                        {
                            result = AddOrUpdateApplicantInfo();
                        }
                    }

                    // Each application whose update fails is recorded. The returned result
                    // reflects only the last key processed, so callers check
                    // failedApplications.Count.
                    if (!result.IsSuccess)
                    {
                        failedApplications.Add(application);
                    }
                }
                else
                {
                    failedApplications.Add(application);
                }
            }
            return result;
        }

        /// <summary>
        /// Removes from the key list the applications whose milestone constraint is
        /// ViewShowButDisable. Each key is loaded into the "PlanningApplication" component, which
        /// is left holding the last one. One message lists the numbers of all removed applications.
        /// </summary>
        private Result RemoveDisplayOnlyApplications(ref ArrayList oApplications)
        {
            Result result = Result.Success;
            ArrayList appToRemoveList = new ArrayList();
            string strAppNum = "";

            // Check to see which applications can be updated (constraint, expired, void, etc)
            for (int i = 0; i < oApplications.Count; i++)
            {
                IPlanningApplication application = (IPlanningApplication)this.CompList.GetByID(m_APPPLAN);
                if (application != null)
                {
                    application.PlanningApplicationKey = Converter.CastToInt(oApplications[i]);
                    result = application.LoadByKey();

                    if (result.IsSuccess && !result.IsNoDataFound)
                    {
                        if (application.ProcessState.ProcessStateKey > 1)
                        {
                            IConstraint objConstraint = (IConstraint)ServerApplication.NewComponent("Welririx.CDR.Planning.Constraint", null, this.CurrentUser);
                            if (objConstraint != null)
                            {
                                DBOperativeCollection criteria = new DBOperativeCollection();
                                criteria.Add(new IDOperativeByCommonID(
                                    "CDR.Planning",
                                    "Constraint.ConstraintControlType",
                                    Welririx.Core.Data.ComparisonOperator.EqualsTo,
                                    CDRConstraintControlEnum.View_Applicants));

                                criteria.Add(new IDOperativeByCommonID(
                                    "CDR.Planning",
                                    "Constraint.Milestone.ProcessStateKey",
                                    Welririx.Core.Data.ComparisonOperator.EqualsTo,
                                    application.ProcessState.ProcessStateKey));

                                result = objConstraint.Load(criteria);
                                if (result.IsSuccess && !result.IsNoDataFound)
                                {
                                    // Constraint says, "View but not update"
                                    if (objConstraint.Setting == CDRConstraintsEnum.ViewShowButDisable)
                                    {
                                        // Keys are collected here and removed after the loop, so
                                        // the list being indexed does not shrink during the scan.
                                        appToRemoveList.Add(application.PlanningApplicationKey);

                                        strAppNum += application.ApplicationNumber;
                                        // Each skipped application number goes on its own line in
                                        // the message, for example "A-1\nA-2\n".
                                        strAppNum += "\n";
                                    }
                                }                                               
                            }
                        }
                    }
                }
            }

            // Remove the application from the list box
            foreach (int appKey in appToRemoveList)
            {
                oApplications.Remove(appKey);
            }

            if (appToRemoveList.Count > 0)
            {
                OpenMessageBox("The following application(s) cannot be updated: \n" + strAppNum);
            }

            return result;
        }

        /// <summary>
        /// Opens the billing account change approval page. Pushing its name makes InitialLoad run
        /// the branch that hides the supervisor fields when no approval is needed.
        /// </summary>
        public void OpenChangeBillAccountApproval()
        {
            string title = "Change Associated Account";

            LoadLocalString(ref title, "PlanPrimaryChkBillAcctChngTitle");

            OpenModalWindow(this.PagePath + "/PlanPrimaryChkBillAcctChng.aspx", 650, 616, title);
            AddCurrentPage(m_PAGENAV, "PlanPrimaryChkBillAcctChng.aspx");
        }

        /// <summary>
        /// Checks the supervisor credentials entered on the approval page. The user name must load
        /// as an existing user marked as supervisor, the password must match, and the user must
        /// hold the change-billing-account right. Each failed step sets a field message or a
        /// message box and returns false.
        /// </summary>
        private bool HasBillingAccountChangeBeenApproved()
        {
            bool bApproved = true;
            Result result = Result.Success;
            ISupervisorApproval supervisorApprovalComponent = (ISupervisorApproval)this.CompList.GetByID("SupervisorApproval");

            if (ValidatePageControls())
            {

                if (supervisorApprovalComponent != null)
                {
                    // A single-space user name counts as empty. For example, " " is rejected here,
                    // while "jdoe" goes on to the load.
                    if(supervisorApprovalComponent.Supervisor.UserName.Length > 0 
                        && supervisorApprovalComponent.Supervisor.UserName.CompareTo(" ") != 0)
                    {
                        result = supervisorApprovalComponent.Supervisor.Load();
                        if (result.IsSuccess && !result.IsNoDataFound)
                        {
                            if (supervisorApprovalComponent.Supervisor.Employee.IsSupervisor == false)
                            {
                                string sInvalidSupervisorErrMsg = "This user name does not belong to a supervisor";

                                LoadLocalString(ref sInvalidSupervisorErrMsg, "BillAcctChangeApprovalInvalidSupervisor");

                                SetValidationMessage("ebSupUserName", sInvalidSupervisorErrMsg);
                                bApproved = false;
                            }
                            else
                            {
                                IAccessUser loadedUser = (IAccessUser)ServerApplication.NewComponent(
                                    "Welririx.Core.AccessControl.AccessUser", null, this.CurrentUser);
                                if (loadedUser != null)
                                {
                                    string strPassword = "";
                                    strPassword = (string)GetControlValue("ebSupPassword");

                                    loadedUser.UserName = supervisorApprovalComponent.Supervisor.UserName;
                                    // A separate access user is loaded by the same name because
                                    // the password comparison and the right check are done on that
                                    // component.
                                    loadedUser.Load();

                                    bool bPassword = true;
                                    result += loadedUser.ComparePassword(strPassword, ref bPassword);
                                    // A failed comparison call rejects approval even before
                                    // bPassword is examined.
                                    if (!result.IsSuccess)
                                        bApproved = false;

                                    if (result.IsSuccess)
                                    {
                                        if (bPassword == true)
                                        {
                                            if (!loadedUser.HaveAccRight(
                                                "CDR/Planning/Supervisor Approval/CDR Billing/Change Billing Account"))
                                            {
                                                string sUserNotApprovedErrMsg = "This user does not have sufficient privileges to change the associated Billing Account";

                                                LoadLocalString(ref sUserNotApprovedErrMsg, "BillAcctChangeApprovalNoPermission");

                                                OpenMessageBox(sUserNotApprovedErrMsg, CmdShowMessageBox.MessageBoxType.OKCancel);
                                                bApproved = false;
                                            }
                                        }
                                        else
                                        {
                                            string sInvalidPasswordErrMsg = "Invalid Password";

                                            LoadLocalString(ref sInvalidPasswordErrMsg, "BillAcctChangeApprovalInvalidPassword");

                                            SetValidationMessage("ebSupPassword", sInvalidPasswordErrMsg);
                                            bApproved = false;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            string sNoUserNameErrMsg = "User name is required";

                            LoadLocalString(ref sNoUserNameErrMsg, "BillAcctChangeApprovalUserNameRequired");

                            SetValidationMessage("ebSupUserName", sNoUserNameErrMsg);
                            bApproved = false;
                        }
                    }
                    else
                    {
                        string sNoUserNameErrMsg = "User name is required";

                        LoadLocalString(ref sNoUserNameErrMsg, "BillAcctChangeApprovalUserNameRequired");

                        SetValidationMessage("ebSupUserName", sNoUserNameErrMsg);
                        bApproved = false;
                    }
                }
                else
                {
                    bApproved = false;
                }
            }
            else
            {
                bApproved = false;
            }

            return bApproved;
        }

        /// <summary>
        /// Supervisor approval is needed only when TransferRequiresApproval says so. Once approved,
        /// or when not needed, the modal closes and calls back OpenFinalBillingAccountChangePrompt
        /// for the final confirmation.
        /// </summary>
        public void OnPrimaryCheckAndBillingAccountChangeOk()
        {
            bool blnBillAcctChangeApproved = false;
            if (TransferRequiresApproval())
            {
                if (HasBillingAccountChangeBeenApproved())
                    blnBillAcctChangeApproved = true;
            }
            else
                blnBillAcctChangeApproved = true;

            if (blnBillAcctChangeApproved)
            {
                CloseModalView("OpenFinalBillingAccountChangePrompt");
            }
        }

        public void OnPrimaryCheckAndBillingAccountChangeCancel()
        {
            CloseAndCancel();
        }

        /// <summary>
        /// Chooses the localized confirmation text by change mode and by the selected transfer
        /// type. Single mode answers to OnFinalBillingAccountChangePrompt and batch mode to
        /// OnFinalBillingAccountChangePromptMultiple. Cancel is the default button, and a null mode
        /// shows nothing.
        /// </summary>
        public void OpenFinalBillingAccountChangePrompt()
        {
            string message = "";

            // Check to see which mode we're in right now
            string mode = (string)this.GetStateValue("ChangeMode");

            if (mode != null)
            {
                if (mode.CompareTo("Single") == 0)
                {
                    switch (ChangeAccountTransferType)
                    {
                        case BillingAccountChangeTransferType.ChangeAndTransferAllFees:
                            message = "You are about to change the account associated with this application. In addition, all fee transactions will be moved from the current account to the new account. This action cannot be undone. Are you sure you want to continue?";
                            message = LoadLocalString("SingleBillAcctChangeWithTransferConfirmPromptMsg");
                            break;
                        case BillingAccountChangeTransferType.ChangeOnly:
                            message = "You are about to change the account associated with this application. No fee transactions will be moved from the current account to the new account. Are you sure you want to continue?";
                            message = LoadLocalString("SingleBillAcctChangeConfirmPromptMsg");
                            break;
                        case BillingAccountChangeTransferType.ChangeAndTransferUnpaidBalances:
                            message = "You are about to change the account associated with this application. In addition, unpaid fee balances will be moved from the current account to the new account. This action cannot be undone. Are you sure you want to continue?";
                            message = LoadLocalString("SingleBillAcctChangeMoveUnpdBalConfirmPromptMsg");
                            break;
                    }

                    OpenMessageBox(message, CmdShowMessageBox.MessageBoxType.OKCancel, OnFinalBillingAccountChangePrompt, CmdShowMessageBox.MessageBoxButton.Cancel);
                }
                else
                {
                    switch (ChangeAccountTransferType)
                    {
                        case BillingAccountChangeTransferType.ChangeAndTransferAllFees:
                            message = "You are about to change the account associated with the selected applications. In addition, all fee transactions will be moved from the current account to the new account. This action cannot be undone. Are you sure you want to continue?";
                            message = LoadLocalString("MultipleBillAcctChangeWithTransferConfirmPromptMsg");
                            break;
                        case BillingAccountChangeTransferType.ChangeOnly:
                            message = "You are about to change the account associated with the selected applications. No fee transactions will be moved from the current account to the new account. Are you sure you want to continue?";
                            message = LoadLocalString("MultipleBillAcctChangeConfirmPromptMsg");
                            break;
                        case BillingAccountChangeTransferType.ChangeAndTransferUnpaidBalances:
                            message = "You are about to change the account associated with the selected applications. In addition, unpaid fee balances will be moved from the current account to the new account. This action cannot be undone. Are you sure you want to continue?";
                            message = LoadLocalString("MultipleBillAcctChangeMoveUnpdBalConfirmPromptMsg");
                            break;
                    }

                    OpenMessageBox(message, CmdShowMessageBox.MessageBoxType.OKCancel, OnFinalBillingAccountChangePromptMultiple, CmdShowMessageBox.MessageBoxButton.Cancel);
                }
            }
        }

        /// <summary>
        /// Pushes the failed-applications page for navigation and opens it at 650 by 616. The
        /// returned result is always Success.
        /// </summary>
        private Result ShowFailedApplications()
        {
             Result result = Result.Success;
            string strTitle = "Failed Applications";
            LoadLocalString(ref strTitle, "PlanChangeApplicantsFailedApplicationsTitle");

            AddCurrentPage(m_PAGENAV, "PlanChangeApplicantsFailedApplications.aspx");
            OpenModalWindow(this.PagePath + "/PlanChangeApplicantsFailedApplications.aspx", 650, 616, strTitle);
            
            return result;
        }


        /// <summary>
        /// Message box callback. The first argument is the button name, and only "Ok" does
        /// anything. The contact link update and the billing account transfer run inside the
        /// transaction "PlanChangePrimaryApplicantAccount", which commits when both succeed and
        /// rolls back otherwise.
        /// </summary>
        public Result OnFinalBillingAccountChangePrompt(params object[] obj)
        {
            Result result = Result.Success;
            bool bTransactionBegun = false;
            IPlanningApplication application = (IPlanningApplication)this.CompList.GetByID(m_APPPLAN);
            IApplicant applicant = (IApplicant)this.CompList.GetByID("Applicant");
            ISupervisorApproval supApproval = (ISupervisorApproval)this.CompList.GetByID("SupervisorApproval");

            if (obj.Length > 0)
            {
                if (obj[0].ToString().Equals("Ok"))
                {
                    try
                    {
                        if (result.IsSuccess && application != null && applicant != null)
                        {
                            string cName = "PlanChangePrimaryApplicantAccount";

                            result = application.BeginTransaction(cName);
                            // Recorded so the exception handler rolls back only a transaction that
                            // was actually begun.
                            bTransactionBegun = result.IsSuccess;

                            if (result.IsSuccess)
                            {
                                this.SaveStateValue("Finish", false);

                                result = AddOrUpdateContactLinkInformation();

                                if (result.IsSuccess)
                                {
                                    // The transfer runs only after the contact link update
                                    // succeeds. It uses the supervisor approval component and the
                                    // transfer type chosen on the options page.
                                    result = application.ProcessBillingAccountTransfer(supApproval, ChangeAccountTransferType);
                                }

                                if (result.IsSuccess)
                                {
                                    result = application.CommitTransaction(cName);
                                }
                                else
                                {
                                    // The rollback result is added to the failure, so the returned
                                    // result keeps the original error.
                                    result += application.RollBackTransaction(cName);
                                }
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        if (bTransactionBegun)
                        {
                            application.RollBackTransaction("PlanChangePrimaryApplicantAccount");
                        }
                        result = new Result((long)ResultCodes.SpecifiedError, ResultSeverity.Err, ex);
                        this.OpenErrorBox(ex);
                    }

                    if (result.IsSuccess)
                    {
                        // A call with only the button value closes the modal and reloads the grid.
                        // UpdateMultipleApplications passes a second argument so its loop
                        // continues without closing anything.
                        if (obj.Length == 1)  //need to close modal window
                        {
                            this.CloseModalView("OnApplicantGridReload");
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Batch counterpart of the final prompt. Only "Ok" runs the updates, but on any answer the
        /// failed list is shown if it has entries, and otherwise the applet closes with "Save".
        /// </summary>
        public Result OnFinalBillingAccountChangePromptMultiple(params object[] obj)
        {
            Result result = Result.Success;
            IPlanningApplicationCollection failedApplications = CompList.GetById<IPlanningApplicationCollection>("FailedApplications");

            if (obj.Length > 0)
            {
                if (obj[0].ToString().Equals("Ok"))
                {
                    result = UpdateMultipleApplications(failedApplications);
                }
            }

            if (failedApplications.Count > 0)
            {
                result = ShowFailedApplications();
            }
            else
            {
                CloseView(true, "Save");
            }

            return result;
        }


        /// <summary>
        /// Batch path that adds the applicant to all selected applications at once. It drops
        /// display-only applications, loads the rest into a new collection, and lets
        /// AddApplicantToAll record failures through the ref collection.
        /// </summary>
        private Result AddApplicantInfoForApplications()
        {
            Result result = Result.Success;
            IPlanningApplicationCollection selectedApplications = (IPlanningApplicationCollection)this.NewComponent("Welririx.CDR.Planning.PlanningApplicationCollection");
            IPlanningApplicationCollection failedApplications = (IPlanningApplicationCollection)this.CompList.GetByID("FailedApplications");
            IApplicant applicant = (IApplicant)this.CompList.GetByID("Applicant");
            ISupervisorApproval supApproval = (ISupervisorApproval)this.CompList.GetByID("SupervisorApproval");
            bool showNoFailedApps = true;
           
            ArrayList selectedAppKeys = new ArrayList();

            if (selectedAppKeys != null && selectedApplications != null && failedApplications != null && applicant != null && supApproval != null)
            {
                failedApplications.Clear();
                selectedAppKeys = (ArrayList)this.GetStateValue("MultiKeys");

                if (selectedAppKeys.Count > 0)
                {
                    result = RemoveDisplayOnlyApplications(ref selectedAppKeys);

                    if (result.IsSuccess && selectedAppKeys.Count > 0)
                    {
                        // Load up each selected application into one component
                        IPlanningApplication planApp;
                        // Each key gets its own new application component, so the collection holds
                        // separate objects. The LoadByKey result is not checked before the
                        // component is added.
                        foreach (int appKey in selectedAppKeys)
                        {
                            planApp = (IPlanningApplication)this.NewComponent("Welririx.CDR.Planning.PlanningApplication");
                            if (planApp != null)
                            {
                                planApp.PlanningApplicationKey = appKey;
                                planApp.LoadByKey();
                                selectedApplications.Add(planApp);
                            }
                        }

                        if (selectedApplications.Count > 0)
                        {
                            selectedApplications.AddApplicantToAll(applicant, supApproval, ChangeAccountTransferType, ref failedApplications);
                        }

                        // Failures are registered under "FailedApplications" and listed in a
                        // modal. Otherwise, or when a required component is missing, the applet
                        // closes with "Save".
                        if (failedApplications.Count > 0)
                        {
                            this.CompList.Add(failedApplications, "FailedApplications");
                            showNoFailedApps = false;

                            string strTitle = "Failed Applications";
                            LoadLocalString(ref strTitle, "PlanChangeApplicantsFailedApplicationsTitle");

                            AddCurrentPage(m_PAGENAV, "PlanChangeApplicantsFailedApplications.aspx");
                            OpenModalWindow(this.PagePath + "/PlanChangeApplicantsFailedApplications.aspx", 650, 616, strTitle);
                        }
                    }
                }
            }
            if (showNoFailedApps)
            {
                CloseView(true, "Save");
            }

            return result;
        }

        public void OnCloseMultipleApplications()
        {
            // Reached through CloseModalView("OnCloseMultipleApplications") from the
            // failed-applications page or the message handler, and closes the whole applet.
            CloseView(true);
        }

        public void OnCloseFailedApplications()
        {
            // Closing the failed-applications modal calls back OnCloseMultipleApplications, so the
            // applet closes too.
            CloseModalView("OnCloseMultipleApplications");
        }

        /// <summary>
        /// Message box callback. Only an "Ok" first argument closes the modal and, through
        /// OnCloseMultipleApplications, the applet.
        /// </summary>
        public Result OnCantDeletePrimaryApplicantMessageOK(params object[] obj)
        {
            Result result = Result.Success;

            if (obj.Length > 0)
            {
                if (obj[0].ToString().Equals("Ok"))
                {
                    CloseModalView("OnCloseMultipleApplications");
                }
            }
            return result;
        }

        #endregion ------------------------- entry methods


        #region ICommonApplet members

        public override Result OnCheckApplicantOk()
        {
            // Passes the applicant check confirmation to the inherited handler.
            return CheckApplicantOkHandler();
        }

        public override Result OnCheckApplicantCancel()
        {
            // The inherited cancel overload receives the current applicant from CompList.
            return OnCheckApplicantCancel(this.CompList.GetById<ICommonApplicant>("Applicant"));
        }

        /// <summary>
        /// Different applets need to override this method to open up AccountChangeOption class
        /// (some applets use commonuisp assembly and some use cdrbillingapplet)
        /// </summary>
        public override Result ChangeAccount()
        {
            // Opens the account change options page at 450 by 425 under a localized title and
            // pushes its name for navigation. The result of opening the window is returned, and
            // the batch or single flow continues from that page's handlers.
            Result result = Result.Success;

            string windowTitle = "Account Change Options";
            LoadLocalString(ref windowTitle, "PlanBillAcctChngOptionPageTitle");
            AddCurrentPage(m_PAGENAV, "PlanBillAcctChngOptionPage.aspx");

            result = OpenModalWindow(PagePath + "/PlanBillAcctChngOptionPage.aspx", 450, 425, windowTitle);
            return result;
        }

        #endregion
    }
}
