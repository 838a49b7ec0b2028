/*
 * Runs a modal dialog for adding or editing one applicant on a planning application. The InitView
 * overloads place a working applicant and the application in CompList under "Applicant" and
 * m_APPLICATION, set Edit and ApplicantChangeAction, then open PlanApplicantEdit.aspx. InitialLoad
 * prepares the responsible-account-holder checkbox and hosts a contact child applet unless a
 * confirmation page is showing. OnPlanApplicantEditSave validates, then may open a confirmation
 * page chosen from the ValidateApplicants result code. The Yes/No handlers finish or cancel
 * through the base class. Dialog state lives in applet state values set by SetDefaultValues and
 * removed by CleanUpStateSettings.
 */
using System;
using System.Linq;
using Welririx.CDR;
using Welririx.CDR.Planning;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data.Paging;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;

namespace Welririx.CDR.Planning
{
    /// <summary>
    /// Summary description for PlanApplicantEditApplet.
    /// </summary>
    public class PlanApplicantEditApplet : Welririx.CDR.CDRChangeApplicantsAppletBase
    {
        //Component names
        private const string m_APPLICATION = "PlanningApplication";
        // Variables
        private const string m_EDIT = "Edit";
        /// <summary>
        /// State keys used with GetStateValue/SaveStateValue; CleanUpStateSettings clears these
        /// same keys.
        /// </summary>
        private const string m_LASTCONTACTKEY = "LastContactKey";
        private const string m_CAPACITY = "Capacity";
        private const string PrimaryApplicantCBCtrlId = "PrimaryApplCheckBox";
        /// <summary>
        /// Control ID handed to SetRespAccountHolderCheckBoxProperties in InitialLoad.
        /// </summary>
        private const string RespAcctHolderCBCtrlId = "cbRespAccountHolder";
        public override Welririx.Core.Result OnCheckApplicantOk()
        {
            Result tmpResult = Welririx.Core.Result.Success;

            // Both components must already be in CompList from an InitView overload; oApplication
            // is dereferenced below without a null check.
            Welririx.CDR.ICommonApplication oApplication = CompList.GetById<Welririx.CDR.ICommonApplication>(m_APPLICATION);
            Welririx.CDR.ICommonApplicant oApplicant = CompList.GetById<Welririx.CDR.ICommonApplicant>("Applicant");

            // On success the modal closes and raises "ApplicantEditSave" with true, the same close
            // used by OnPrimaryCheckYesClick.
            tmpResult = OnCheckApplicantOk(oApplication, oApplicant, oApplication.CommonApplicationType.AccountType);
            if (tmpResult.IsSuccess)
            {
                tmpResult = CloseModalView("ApplicantEditSave", true);
            }
            return tmpResult;
        }
        public override Welririx.Core.Result OnCheckApplicantCancel()
        {
            return OnCheckApplicantCancel(CompList.GetById<Welririx.CDR.ICommonApplicant>("Applicant"));
        }

        // Properties
        protected string CurrentPage
        {
            // Holds PageUrl after InitView and "PrimaryCheck" once a confirmation page opens;
            // InitialLoad compares it with "PrimaryCheck" and "AccountCheck" to decide whether to
            // host the contact applet.
            get { return (string)GetStateValue("CurrentPage"); }
            set { SaveStateValue("CurrentPage", value); }
        }

        protected string CapacityCode
        {
            get { return (string)GetStateValue(m_CAPACITY); }
            set { SaveStateValue(m_CAPACITY, value); }
        }

        protected int LastContactKey
        {
            // The unboxing cast needs a saved int; SetDefaultValues stores 1 so the first read
            // does not fail.
            get { return (int)GetStateValue(m_LASTCONTACTKEY); }
            set { SaveStateValue(m_LASTCONTACTKEY, value); }
        }

        protected override string PageUrl
        {
            // Resolved relative to PagePath, so the dialog page sits in the same folder as the
            // applet's other pages.
            get { return PagePath + "/PlanApplicantEdit.aspx"; }
        }

        protected bool Edit
        {
            // True for the edit-existing flow and false for create. ApplicantEditSave and
            // SaveApplicant branch on it.
            get { return (bool)GetStateValue(m_EDIT); }
            set { SaveStateValue(m_EDIT, value); }
        }

        /// <summary>
        /// Clears this class's keys before the base cleanup, so a later dialog starts again from
        /// SetDefaultValues.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            ClearStateValue(m_EDIT);
            ClearStateValue(m_LASTCONTACTKEY);
            ClearStateValue(m_CAPACITY);
            ClearStateValue("CurrentPage");
            base.CleanUpStateSettings();
        }

        protected override Result SetDefaultValues()
        {
            Edit = false;
            LastContactKey = 1;
            CapacityCode = "";
            // Tells the base class which CompList IDs to read; they must match the IDs the
            // InitView overloads add.
            this.ApplicationComponentId = m_APPLICATION;
            this.ApplicantComponentId = "Applicant";

            return base.SetDefaultValues();
        }

        /// <summary>
        /// Stores the callback for the parent in SetParentValues, then continues as the create
        /// flow.
        /// </summary>
        public Result InitView(IPlanningApplication planningApplication, EventDelegate SetValues)
        {
            this.SetParentValues = SetValues;
            return InitView(planningApplication);
        }

        /// <summary>
        /// Same as the create overload but for the edit flow.
        /// </summary>
        public Result InitView(IApplicant oApplicant, IPlanningApplication planningApplication, EventDelegate SetValues)
        {
            this.SetParentValues = SetValues;
            return InitView(oApplicant, planningApplication);
        }

        /// <summary>
        /// Edit flow: a new Applicant component is filled by CopyFrom, so the dialog works on that
        /// component rather than the passed applicant object.
        /// </summary>
        public Result InitView(IApplicant oApplicant, IPlanningApplication oPlan)
        {
            Result tmpResult = Result.Success;
            Edit = true;
            this.ApplicantChangeAction = CDRApplicantChangeAction.UpdateApplicant;

            IApplicant tmpApplicant = (IApplicant)this.NewComponent("Welririx.CDR.Planning.Applicant");
            tmpApplicant.CopyFrom(oApplicant);
            tmpApplicant.PlanningApplication = oPlan;

            CompList.Add("Applicant", tmpApplicant);
            CompList.Add(m_APPLICATION, oPlan);
            tmpResult = InitView();
            return tmpResult;
        }

        /// <summary>
        /// Create flow: key 0 and type AdditionalApplicant mark a new non-primary applicant;
        /// MakeKey later assigns the real key.
        /// </summary>
        public Result InitView(IPlanningApplication oPlan)
        {
            Result tmpResult = Result.Success;
            Edit = false;
            IApplicant tmpApplicant = (IApplicant)this.NewComponent("Welririx.CDR.Planning.Applicant");
            tmpApplicant.PlanningApplication = oPlan;
            this.ApplicantChangeAction = CDRApplicantChangeAction.CreateApplicant;
            tmpApplicant.ApplicantKey = 0;
            tmpApplicant.ApplicantType = PlanningApplicantType.AdditionalApplicant;

            CompList.Add("Applicant", tmpApplicant);
            CompList.Add(m_APPLICATION, oPlan);
            tmpResult = InitView();
            return tmpResult;
        }

        public override Result InitView()
        {
            // CurrentPage is set before opening so InitialLoad on the new page knows the edit page
            // is showing; the window is 800 by 636.
            this.CurrentPage = this.PageUrl;
            return this.OpenModalWindow(this.PageUrl, 800, 636, "Planning Applicant");
        }

        protected override Result InitialLoad()
        {
            Result tmpResult = Result.Success;
            Welririx.CDR.ICommonApplication oPlan = CompList.GetById<Welririx.CDR.ICommonApplication>(m_APPLICATION);
            if (oPlan != null)
            {
                // Errors are accumulated with += so a null application adds a Fatal result but
                // loading still continues.
                tmpResult += SetRespAccountHolderCheckBoxProperties(oPlan.CommonApplicationType, RespAcctHolderCBCtrlId);
            }
            else
            {
                tmpResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Fatal, "PlanningApplication component is null in InitialLoad()");
            }

            if (CurrentPage != "PrimaryCheck" && CurrentPage != "AccountCheck")
            {
                IApplicant oApplicant = (IApplicant)CompList.GetByID("Applicant");
                if (oApplicant != null)
                {
                    // On each initial load of the edit page, the application type's
                    // RespAccountHolder is reset to No.
                    oApplicant.CommonApplication.CommonApplicationType.RespAccountHolder = CDRRespAccountHolder.No;

                    //add the contact control applet.
                    string contactControAppletlName = "Welririx.Resources.ContactControlApplet";
                    string primaryKeyFieldName = "Applicant.Contact.ContactKey";
                     // Hosts ContactControlApplet in "uccApplicantSwap", keyed by
                     // Applicant.Contact.ContactKey. This assignment replaces tmpResult instead of
                     // adding to it.
                     tmpResult = AddChildAppletEx(null, contactControAppletlName, "uccApplicantSwap", primaryKeyFieldName
                       , new[] { (object)true, (object)false });
                }
            }

            tmpResult += base.InitialLoad();
            // Removes the "---" placeholder from the applicant-type dropdown after the base load
            // has run.
            tmpResult += Page.AddCommand(new Welririx.UI.Web.Controls.CmdRemoveDropDownSelection(GetDecoratedName("ddbApplicantType"), "---"));

            return tmpResult;
        }

        /// <summary>
        /// Renumbers keys in collection order starting at 2: three applicants get 2, 3 and 4.
        /// Existing keys are overwritten.
        /// </summary>
        private void MakeKey(IApplicantCollection applicants)
        {
            int iKey = 1;
            foreach (IApplicant oApplicant in applicants)
            {
                iKey++;
                oApplicant.ApplicantKey = iKey;
            }
        }

        /// <summary>
        /// Applicant doesn't want to change to new account. 
        /// </summary>
        /// <returns></returns>
        public Result OnPrimaryCheckNoClick()
        {
            Result tmpResult = Result.Success;

            try
            {
                // Base handler records the refusal; on success the dialog is closed and cancelled.
                tmpResult = OnPrimaryCheckNoClick(CompList.GetById<Welririx.CDR.ICommonApplicant>("Applicant"));
                if (tmpResult.IsSuccess)
                {
                    tmpResult = CloseAndCancel();
                }
            }
            catch (Exception e)
            {
                // Any exception becomes a Fatal result with code -1 instead of propagating to the
                // page.
                tmpResult = new Result(-1L, ResultSeverity.Fatal, e);
            }

            return tmpResult;
        }

        public Result OnPrimaryCheckYesClick()
        {
            Welririx.Core.Result tmpResult = Result.Success;
            try
            {

                Welririx.CDR.ICommonApplication oApplication = CompList.GetById<Welririx.CDR.ICommonApplication>(m_APPLICATION);
                Welririx.CDR.ICommonApplicant oApplicant = CompList.GetById<Welririx.CDR.ICommonApplicant>("Applicant");

                tmpResult = OnPrimaryCheckYesClick(oApplication, oApplicant);
                if (tmpResult.IsSuccess)
                {
                    tmpResult = CloseModalView("ApplicantEditSave", true);
                }
            }
            catch (Exception e)
            {
                tmpResult = new Result(-1L, ResultSeverity.Fatal, e);
            }

            return tmpResult;
        }

        public Result OnRespAccountCheckYesClick()
        {
            Result tmpResult = Result.Success;

            Welririx.CDR.ICommonApplication oApplication = CompList.GetById<Welririx.CDR.ICommonApplication>(m_APPLICATION);
            Welririx.CDR.ICommonApplicant oApplicant = CompList.GetById<Welririx.CDR.ICommonApplicant>("Applicant");

            tmpResult = OnRespAccountCheckYesClick(oApplication, oApplicant, oApplication.CommonApplicationType.AccountType);
            if (tmpResult.IsSuccess)
            {
                // Closes with false as the second argument, unlike the primary-check and
                // applicant-check paths, which pass true.
                tmpResult = CloseModalView("ApplicantEditSave", false);
            }
            return tmpResult;
        }

        public Result OnRespAccountCheckNoClick()
        {
            Result tmpResult = Result.Success;
            try
            {
                tmpResult = OnRespAccountCheckNoClick(CompList.GetById<Welririx.CDR.ICommonApplicant>("Applicant"));
                if (tmpResult.IsSuccess)
                {
                    tmpResult = CloseAndCancel();
                }
            }
            catch (Exception e)
            {
                tmpResult = new Result(-1L, ResultSeverity.Fatal, e);
            }

            return tmpResult;
        }

        /// <summary>
        /// True only when the dialog's applicant is primary and the application already lists a
        /// primary applicant; paging is disabled before the loop.
        /// </summary>
        private bool NeedConfirmation()
        {

            bool bResult = false;

            IApplicant oApplicant = (IApplicant)CompList.GetByID("Applicant");
            IPlanningApplication oPlan = (IPlanningApplication)CompList.GetByID(m_APPLICATION);

            if (oPlan != null && oApplicant != null && oApplicant.IsPrimaryApplicant)
            {
                oPlan.Applicants.DisableAutoPage();
                foreach (IApplicant applicant in oPlan.Applicants)
                {
                    if (applicant.IsPrimaryApplicant)
                    {
                        bResult = true;
                        break;
                    }
                }
            }

            return bResult;
        }

        public Result OnPlanApplicantEditSave()
        {
            Result tmpResult = Result.Success;

            Welririx.CDR.ICommonApplicant oApplicant = CompList.GetById<Welririx.CDR.ICommonApplicant>("Applicant");
            Welririx.CDR.ICommonApplication oApplication = CompList.GetById<Welririx.CDR.ICommonApplication>(m_APPLICATION);

            // Cleared first so a URL from an earlier save cannot decide which confirmation page
            // opens.
            _ChangeApplicantURL = string.Empty;

            if (ValidatePageControls() == true)
            {
                tmpResult = ValidateChildApplets();
                // A child failure or even a warning becomes a RequiresConfirmation warning, and
                // the save stops here.
                if (tmpResult.IsSuccess == false || tmpResult.Severity == ResultSeverity.Warning)
                {
                    return new Result((long)ResultCodes.RequiresConfirmation, ResultSeverity.Warning, "ValidateChildApplet failed");
                }

                // Cross-applicant checks run only when the contact key is above 1 and the child
                // result code is not the one excluded here.
                if (tmpResult.IsSuccess && oApplicant.Contact.ContactKey > 1 && tmpResult.Code != 1274994L)
                {
                    tmpResult = Welririx.CDR.CDRUtils.ValidateApplicants(oApplication, oApplication.CommonApplicationType,
                                                                       oApplicant, this.ApplicantChangeAction);
                    if (tmpResult.IsSuccess)
                    {
                        string sWindowTitle = string.Empty;
                        // The code's offset from BillingAccountChange picks the page: 0 gives
                        // ChangeApplicantCheck, 1 RespAccountHolderCheck, 2 PlanPrimaryCheck. Any
                        // other offset leaves the URL empty and the save goes ahead.
                        switch ((int)(tmpResult.Code - (long)ResultCodes.BillingAccountChange))
                        {
                            case 2: //Case ConfirmAccountCheck: Two applicant exist
                                _ChangeApplicantURL = PagePath + "/PlanPrimaryCheck.aspx";
                                sWindowTitle = GetConfirmApplicantChangeWindowTitle((long)ResultCodes.ApplicantChangeConfirmationMessage);
                                break;

                            case 1: // Case ConfirmRespAccount:
                                // Regex swaps the last path segment, so "/app/Planning" becomes
                                // "/app/CDRCommonApplet/RespAccountHolderCheck.aspx".
                                _ChangeApplicantURL = System.Text.RegularExpressions.Regex.Replace(PagePath, "([^/]+)$", "CDRCommonApplet/RespAccountHolderCheck.aspx");
                                sWindowTitle = GetConfirmApplicantChangeWindowTitle((long)ResultCodes.RESPBillingAccountChange);
                                break;

                            case 0: //Case ConfirmPrimary: We need to switch the primary applicant
                                _ChangeApplicantURL = System.Text.RegularExpressions.Regex.Replace(PagePath, "([^/]+)$", "CDRCommonApplet/ChangeApplicantCheck.aspx");
                                sWindowTitle = GetConfirmApplicantChangeWindowTitle((long)ResultCodes.BillingAccountChange);
                                break;
                        }

                        if (_ChangeApplicantURL.Length > 0) //At least one of these conditions is true
                        {
                            // Marks a confirmation page as showing, so InitialLoad skips the
                            // contact applet and the applicant-type reset.
                            CurrentPage = "PrimaryCheck";
                            tmpResult = OpenModalWindow(_ChangeApplicantURL, 600, 236, sWindowTitle);
                            if (tmpResult.IsSuccess)
                            {
                                // This warning result stops the save below; the Yes handlers on
                                // the confirmation page finish the change later.
                                tmpResult = new Result((long)ResultCodes.RequiresConfirmation, ResultSeverity.Warning,
                                                       "Displaying Change Applicant confirmation message box for EditApplicants.");
                            }
                        }
                    }

                    // Saves directly only when validation passed and no confirmation page was
                    // opened.
                    if (tmpResult.IsSuccess && (tmpResult.Code != (long)ResultCodes.RequiresConfirmation))
                    {
                        tmpResult = ApplicantEditSave();
                    }
                }
            }
            return tmpResult;
        }

        public Result ApplicantEditSave()
        {
            // Edit tells the base save whether to update an existing applicant or add a new one.
            return base.ApplicantEditSave(this.Edit);
        }

        private Result SaveApplicant(IPlanningApplication application, IApplicant applicant)
        {
            Result tmpResult = Result.Success;
            // Only the create flow adds to the collection; in edit mode the applicant is assumed
            // to be already listed.
            if (!this.Edit)
            {
                tmpResult = application.Applicants.Add(applicant);
            }
            if (tmpResult.IsSuccess)
            {
                MakeKey(application.Applicants);
                tmpResult += CloseModalView(true, false);
            }

            return tmpResult;
        }

        public Result OnApplicantModalClose()
        {
            Result tmpResult = Result.Success;

            tmpResult = CloseModalView();

            return tmpResult;
        }

        public Result OnSelectApplicantType()
        {
            Result tmpResult = Result.Success;

            bool isLicensed = false;
            IApplicant applicant = (IApplicant)CompList.GetByID("Applicant");
            // The contact child applet is found by type name; if it is not hosted, nothing is set.
            VisualDelegate tmpChildControl = base.FindChild("Welririx.Resources.ContactControlApplet");
            if (tmpChildControl != null && applicant != null)
            {
                //Property of licensed is only valid for primary applicants
                if (applicant.ApplicantType == PlanningApplicantType.PrimaryApplicant)
                {
                    isLicensed = true;
                }

                // IsLicensed is true only for a PrimaryApplicant and is set back to false for any
                // other type.
                base.SetDelegateProperty(tmpChildControl, "IsLicensed", isLicensed);
            }

            return tmpResult;
        }

        private bool DoesPrimaryApplicantAlreadyExist()
        {
            bool bAlreadyExist = false;

            IApplicant oApplicant = CompList.GetById<IApplicant>("Applicant");
            IPlanningApplication planningApplication = CompList.GetById<IPlanningApplication>(m_APPLICATION);

            if ((planningApplication != null) && (oApplicant != null))
            {
                // True when any applicant in the collection is primary. The dialog's applicant
                // only has to be non-null, not primary.
                bAlreadyExist = planningApplication.Applicants
                                                 .Cast<IApplicant>()
                                                 .Count(planningApplicant =>
                                                           planningApplicant.IsPrimaryApplicant) > 0;
            }

            return bAlreadyExist;
        }

        private bool DoesResonsibleAccountHolderAlreadyExist()
        {
            bool bAlreadyExist = false;

            IApplicant oApplicant = CompList.GetById<IApplicant>("Applicant");
            IPlanningApplication planningApplication = CompList.GetById<IPlanningApplication>(m_APPLICATION);

            if ((planningApplication != null) && (oApplicant != null))
            {
                // Same check as DoesPrimaryApplicantAlreadyExist, but on IsRespAccountHolder.
                bAlreadyExist = planningApplication.Applicants
                                                 .Cast<IApplicant>()
                                                 .Count(planningApplicant =>
                                                           planningApplicant.IsRespAccountHolder) > 0;
            }

            return bAlreadyExist;
        }
    }
}
