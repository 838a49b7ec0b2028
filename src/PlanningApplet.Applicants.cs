/*
 * Keeps the applicants and linked sites of the planning application stored in the component list
 * under m_CDRPlanning. The primary applicant is also mirrored into its own slot,
 * m_COMPID_PRIMARYAPPLICANT, which the contact control child applet displays; RefreshPrimaryOwner,
 * RefreshPropertyOwners, OnPlanApplicantEditSave and ValidatePrimaryApplicant each rewrite that
 * slot. Two applicants count as duplicates when they share a contact key above 1 and a trimmed
 * capacity code. The edit modal depends on call order: SaveApplicantValues snapshots the
 * applicants into m_COMPID_TEMPAPPLICANTS, and OnPlanApplicantEditSave rebuilds the application's
 * contact links from that snapshot and then drops it. The map drawer handlers add or remove
 * associated address, parcel, property and asset entries.
 */
namespace Welririx.CDR.Planning {
    using Welririx.CDR;
    using Welririx.Core;
    using Welririx.Core.AgencyRegistrar;
    using Welririx.Core.Data.Paging;
    using Welririx.Core.Business;
    using Welririx.AssetManagement;
    using Welririx.Property;
    using Welririx.Resources;
    using Welririx.UI.Web;
    using Welririx.UI.Web.Controls;
    using Welririx.UI.Web.Events;
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public partial class PlanningApplet : CDRStartApplicationAppletBase, ILocationBasedStartProcess {

        /// <summary>
        /// Returns true when some applicant other than the one at m_APPlanAPL is already flagged
        /// primary. With bCheckDuplicate the current applicant must itself be primary. Without it,
        /// it must also not be a duplicate. Example: if the current applicant has key 5 and is
        /// primary, and applicant 9 is also primary, the result is true. If either component is
        /// missing, the result is false.
        /// </summary>
        public bool OnPrimaryApplCheck(bool bCheckDuplicate) {
            bool flag = false;
            IPlanningApplication planningApplication = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
            IApplicant applicant = (IApplicant)CompList.GetByID(m_APPlanAPL);
            if (bCheckDuplicate) {
                if (null != planningApplication && null != applicant) {
                    // The first pass loads every applicant, so the comparing loop below reads
                    // loaded state for the whole collection.
                    foreach (IApplicant applicant2 in ((IPlanningApplicationBase)planningApplication).Applicants) {
                        ((IReadOnlyComponent)applicant2).Load();
                    }
                    foreach (IApplicant applicant3 in ((IPlanningApplicationBase)planningApplication).Applicants) {
                        ((IReadOnlyComponent)applicant3).Load();
                        // The differing ApplicantKey test keeps the current applicant from
                        // matching itself when it is already in the collection.
                        if ((((IApplicantBase)applicant).IsPrimaryApplicant && ((IApplicantBase)applicant3).IsPrimaryApplicant) && (((IApplicantBase)applicant).ApplicantKey != ((IApplicantBase)applicant3).ApplicantKey)) {
                            flag = true;
                            break;
                        }
                    }
                }
            }
            else if (((null != applicant) && (null != planningApplication)) && (((IApplicantBase)applicant).IsPrimaryApplicant && !this.CheckDuplicateApplicant(applicant))) {
                // This branch skips loading and compares the applicants as they are in memory.
                foreach (IApplicant applicant4 in ((IPlanningApplicationBase)planningApplication).Applicants) {
                    if (((IApplicantBase)applicant4).IsPrimaryApplicant && (((IApplicantBase)applicant4).ApplicantKey != ((IApplicantBase)applicant).ApplicantKey)) {
                        flag = true;
                        break;
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// Clears IsPrimaryApplicant on every applicant of the application. This is skipped only
        /// when curAppl is a duplicate and bDuplicate is false. curAppl itself is changed only if
        /// it is one of the collection's members.
        /// </summary>
        private void UncheckPrimaryAppl(IApplicant curAppl, bool bDuplicate) {
            IPlanningApplication planningApplication = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
            bool isDuplicate = CheckDuplicateApplicant(curAppl);
            // This equals !isDuplicate || bDuplicate. For example, a duplicate with bDuplicate
            // false leaves all flags untouched.
            if (!isDuplicate || (isDuplicate && (bDuplicate != false))) {
                if (null != planningApplication) {
                    foreach (IApplicant applicant in ((IPlanningApplicationBase)planningApplication).Applicants) {
                        if (((IApplicantBase)applicant).IsPrimaryApplicant) {
                            ((IApplicantBase)applicant).IsPrimaryApplicant = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns false without adding when the applicant has no contact or is a duplicate; only
        /// the duplicate case shows a message. GetApplicantInfo runs before the duplicate check, so
        /// the check sees whatever it fills in.
        /// </summary>
        private bool AddToCollection(IApplicant objNewAPL) {
            bool flag = true;
            IPlanningApplication planningApplication = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
            if (null != ((IApplicantBase)objNewAPL).Contact) {
                GetApplicantInfo(objNewAPL);
                if (!CheckDuplicateApplicant(objNewAPL)) {
                    ((IComponentCollection)((IPlanningApplicationBase)planningApplication).Applicants).Add(objNewAPL);
                }
                else {
                    base.OpenMessageBox("Duplicate Item Found");
                    flag = false;
                }
            }
            else {
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// Only Contact and OtherContact applicants can be duplicates. A match needs the same
        /// contact key, and that key must be above 1, plus the same capacity code after trimming.
        /// Example: contact 57 with capacity "AGT " matches contact 57 with "AGT"; contact 57 with
        /// "OWN" does not. The string comparison is case-sensitive.
        /// </summary>
        private bool CheckDuplicateApplicant(IApplicant curAppl) {
            bool flag = false;
            if (null != curAppl) {
                IPlanningApplication planningApplication = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
                if (null != planningApplication) {
                    foreach (IApplicant applicant in ((IPlanningApplicationBase)planningApplication).Applicants) {
                        // Both codes are trimmed inside the loop, so trailing spaces in stored
                        // codes never cause a mismatch.
                        string strA = ((IApplicantBase)curAppl).Capacity.Code.Trim();
                        string str2 = ((IApplicantBase)applicant).Capacity.Code.Trim();
                        if ((PlanningApplicantType.Contact == ((IApplicantBase)curAppl).ApplicantType) || (PlanningApplicantType.OtherContact == ((IApplicantBase)curAppl).ApplicantType)) {
                            if ((((IContactBase)((IApplicantBase)curAppl).Contact).ContactKey > 1) && (str2 == strA) && (((IContactBase)((IApplicantBase)applicant).Contact).ContactKey == ((IContactBase)((IApplicantBase)curAppl).Contact).ContactKey)) {
                                flag = true;
                                break;
                            }

                        }
                    }
                }
            }
            return flag;
        }
        /// <summary>
        /// Puts the first primary applicant into the primary slot, loads its contact into the
        /// contact control and sets the applicant-type dropdown and the IsLicensed flag to match.
        /// With no primary applicant, it installs a new blank Contact-type applicant and loads
        /// contact key 1 instead. MakeKey runs after either path. The returned Result is that of
        /// the last child call, or Success.
        /// </summary>
        protected Result RefreshPrimaryOwner() {
            Result NoChange = Result.Success;
            IPlanningApplication c = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
            if (c != null) {
                c.Applicants.DisableAutoPage();
                bool b = false;
                foreach (IApplicant appl in c.Applicants) {
                    if (appl.IsPrimaryApplicant) {
                        // Both branches end with appl in the slot. An existing entry is removed
                        // first, so the ID is held by only one component.
                        if (CompList.GetByID(m_COMPID_PRIMARYAPPLICANT) != null) {
                            IApplicant primary = (IApplicant)CompList.GetByID(m_COMPID_PRIMARYAPPLICANT);
                            CompList.RemoveByID(m_COMPID_PRIMARYAPPLICANT);
                            CompList.Add(appl, m_COMPID_PRIMARYAPPLICANT);
                        }
                        else {
                            CompList.Add(appl, m_COMPID_PRIMARYAPPLICANT);
                        }
                        b = true;
                        VisualDelegate child = FindChild("Welririx.Resources.ContactControlApplet");
                        if (child != null) {
                            NoChange = CallChildApplet(child, "LoadContact", appl.Contact.ContactKey);
                        }
                        // LicensedContact and OtherContact mark the control as licensed.
                        // PropertyOwner and every other type, Contact included, select
                        // "PropertyOwner" and mark it unlicensed.
                        switch (appl.ApplicantType) {
                            case PlanningApplicantType.LicensedContact:
                                SetControlValueContaining("ddbApplicantType", "LicensedContact");
                                SetDelegateProperty(child, "IsLicensed", true);
                                break;
                            case PlanningApplicantType.OtherContact:
                                SetControlValueContaining("ddbApplicantType", "OtherContact");
                                SetDelegateProperty(child, "IsLicensed", true);
                                break;
                            case PlanningApplicantType.PropertyOwner:
                            default:
                                SetControlValueContaining("ddbApplicantType", "PropertyOwner");
                                SetDelegateProperty(child, "IsLicensed", false);
                                break;
                        }
                        // Only the first primary applicant found is used; later ones are ignored.
                        break;
                    }
                }
                // Keys of 1 or less are treated elsewhere in this class as having no contact, so
                // the control shows an empty contact for the placeholder.
                if (!b) {
                    if (CompList.GetByID(m_COMPID_PRIMARYAPPLICANT) != null) {
                        CompList.RemoveByID(m_COMPID_PRIMARYAPPLICANT);
                    }
                    IApplicant temp = (IApplicant)NewComponent("Welririx.CDR.Planning.Applicant");
                    temp.ApplicantType = PlanningApplicantType.Contact;
                    CompList.Add(temp, m_COMPID_PRIMARYAPPLICANT);
                    VisualDelegate contactC = FindChild("Welririx.Resources.ContactControlApplet");
                    if (contactC != null) {
                        NoChange = CallChildApplet(contactC, "LoadContact", 1);
                    }
                }
                MakeKey();
            }
            return NoChange;
        }

        /// <summary>
        /// Refills the site's current owners only when the application's site differs from
        /// LastEnteredSite, or when no site was recorded. It then re-resolves the primary applicant
        /// into the slot and records the site now set. Example: LastEnteredSite is Parcel 42 and
        /// c.Parcel.ParcelKey is now 57, so b becomes true and the owners are refilled for Parcel
        /// 42. A recorded option other than Address, Parcel or Property leaves b false, and nothing
        /// is refilled.
        /// </summary>
        protected Result RefreshPropertyOwners() {
            Result NoChange = Result.Success;
            IPlanningApplication c = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
            if (PrimarySite == "parcel") {
                c.Parcel.LoadByID();
            }
            else if (PrimarySite == "property") {
                c.Property.LoadByID();
            }
            // These defaults go to FillPrimarySiteCurrentOwners when no site was recorded.
            ApplicationSiteOption siteOption = ApplicationSiteOption.NotSet;
            int key = 1;
            bool b = false;
            if (LastEnteredSite != null) {
                if (LastEnteredSite.SiteOption == ApplicationSiteOption.Address) {
                    if (LastEnteredSite.Key != c.Address.AddressKey) {
                        b = true;
                    }
                }
                else if (LastEnteredSite.SiteOption == ApplicationSiteOption.Parcel) {
                    if (LastEnteredSite.Key != c.Parcel.ParcelKey) {
                        b = true;
                    }
                }
                else if (LastEnteredSite.SiteOption == ApplicationSiteOption.Property) {
                    if (LastEnteredSite.Key != c.Property.PropertyKey) {
                        b = true;
                    }
                }
            }
            else {
                b = true;
            }
            if (b == true) {
                if (LastEnteredSite != null) {
                    siteOption = LastEnteredSite.SiteOption;
                    key = LastEnteredSite.Key;
                }
                // += keeps failures from each call in one Result.
                NoChange += SetPrimaryApplicant();
                NoChange += c.FillPrimarySiteCurrentOwners(siteOption, key);
                SiteStruct sTemp = new SiteStruct();

                var pApplicant = CompList.GetById<ICommonApplicant>(m_COMPID_PRIMARYAPPLICANT);
                if (null != pApplicant) {
                    ICommonApplicant curActiveOwner = null;
                    // This assignment replaces the results gathered above with the result of
                    // GetPrimaryApplicant and later calls.
                    NoChange = c.GetPrimaryApplicant(ref curActiveOwner);

                    if (NoChange.IsSuccess) {
                        if (null != curActiveOwner) {
                            // The new owner takes over the account-holder flag of the applicant
                            // that held the slot before it is replaced.
                            curActiveOwner.IsRespAccountHolder = pApplicant.IsRespAccountHolder;
                            VisualDelegate child = FindChild("Welririx.Resources.ContactControlApplet");
                            if (child != null) {
                                NoChange = CallChildApplet(child, "LoadContact", curActiveOwner.Contact.ContactKey);
                            }
                            CompList.RemoveByID(m_COMPID_PRIMARYAPPLICANT);
                            CompList.Add(curActiveOwner, m_COMPID_PRIMARYAPPLICANT);
                        }
                    }

                }

                MakeKey();
                // The site is chosen by priority Address, then Parcel, then Property. Example:
                // AddressKey 1 and ParcelKey 57 record Parcel 57.
                if ((c.Address.AddressKey > 1) || (c.Parcel.ParcelKey > 1) || (c.Property.PropertyKey > 1)) {
                    if (c.Address.AddressKey > 1) {
                        sTemp.SiteOption = ApplicationSiteOption.Address;
                        sTemp.Key = c.Address.AddressKey;
                    }
                    else if (c.Parcel.ParcelKey > 1) {
                        sTemp.SiteOption = ApplicationSiteOption.Parcel;
                        sTemp.Key = c.Parcel.ParcelKey;
                    }
                    else if (c.Property.PropertyKey > 1) {
                        sTemp.SiteOption = ApplicationSiteOption.Property;
                        sTemp.Key = c.Property.PropertyKey;
                    }
                }
                // If no site key was above 1, sTemp.Key keeps its initial value and the stored
                // LastEnteredSite state is cleared. The next call then refills because no site is
                // recorded.
                if (sTemp.Key > 1)
                {
                    LastEnteredSite = sTemp;
                }
                else
                {
                    ClearStateValue("LastEnteredSite");
                }

            }
            return NoChange;
        }

        /// <summary>
        /// Defaults to the non-primary applicant binding.
        /// </summary>
        private void RemoveApplicantChildApplets() {
            RemoveApplicantChildApplets(false);
        }

        /// <summary>
        /// Removes the contact control child only when its Bind path starts with the chosen
        /// component ID: the primary slot when bPrimary is true, otherwise m_APPlanAPL. Only the
        /// child returned by FindChild is examined.
        /// </summary>
        private void RemoveApplicantChildApplets(bool bPrimary) {
            Result NoChange = Result.Success;
            string startString = m_APPlanAPL;
            if (bPrimary == true) {
                startString = m_COMPID_PRIMARYAPPLICANT;
            }
            else {
                startString = m_APPlanAPL;
            }
            VisualDelegate vd2 = FindChild("Welririx.Resources.ContactControlApplet");
            if (vd2 != null) {
                if (vd2.Bind.StartsWith(startString)) {
                    RemoveChild(vd2.AppletID);
                }
            }
        }
        /// <summary>
        /// Sets hasRespAccountHolderChanged when the primary slot applicant differs, by
        /// CompareApplicant, from the collection's responsible account holder. It stays false when
        /// the slot is empty, the lookup fails or no holder is found.
        /// </summary>
        protected override Result HasResponsibleAccountHolderChanged(ref bool hasRespAccountHolderChanged) {
            Result r = Result.Success;
            hasRespAccountHolderChanged = false;
            IApplicant applicantActiveAccountHolder;
            var applicantPrimaryAccountHolder = CompList.GetById<ICommonApplicant>(m_COMPID_PRIMARYAPPLICANT);
            var c = CompList.GetById<IPlanningApplication>(m_CDRPlanning);
            if (null != applicantPrimaryAccountHolder) {
                r += c.Applicants.GetRespAccountHolder(out applicantActiveAccountHolder);
                if (r.IsSuccess && !r.IsNoDataFound) {
                    hasRespAccountHolderChanged = !applicantPrimaryAccountHolder.CompareApplicant(applicantActiveAccountHolder as ICommonApplicant);
                }
            }
            return r;
        }
        #region pageAPPLICANT
        /// <summary>
        /// Closes the modal, drops the applicant contact control, then reloads the grid. The grid
        /// is reloaded even if closing failed, and both results are combined.
        /// </summary>
        public Result OnApplicantModalClose() {
            Result r = CloseView(false);
            RemoveApplicantChildApplets();
            //Now reload the grid
            r += LoadApplicantsGrid();
            return r;
        }

        /// <summary>
        /// Returns false if any control value whose upper-cased key contains both
        /// "UCCAPPLICANTSWAP" and "NAME" holds text other than a single space. Example: "Smith"
        /// gives false. "" or " " leaves true, but two spaces count as text.
        /// </summary>
        private bool EmptyPrimaryApplicant() {
            bool flag = true;
            IDictionaryEnumerator ez = VContext.ControlValues.GetEnumerator();
            if (null != ez) {
                while (ez.MoveNext()) {
                    string key = ez.Key.ToString();
                    key = key.ToUpper();
                    if (key.ToUpper().Contains("UCCAPPLICANTSWAP")) {
                        if (key.ToUpper().Contains("NAME")) {
                            string value = ez.Value.ToString();
                            if (value.Length > 0) {
                                if (value != " ") {
                                    flag = false;
                                }
                            }
                        }
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// Validates the child applets first; both a failure and a warning stop here. It then sets
        /// the primary applicant, rebuilds the key and opens the edit applet with the application.
        /// OnPlanApplicantEditSave runs on save, and SaveApplicantValues is passed as the event
        /// delegate that takes the snapshot. Any exception becomes an error Result with code 1.
        /// </summary>
        public Result OnApplicantRowAdd() {
            Result r = Result.Success;
            r = ValidateChildApplets();
            if (!r.IsSuccess || r.Severity == ResultSeverity.Warning)
                return r;
            try {
                r = SetPrimaryApplicant();
                if (r.IsSuccess) {
                    MakeKey();
                    IPlanningApplication c = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
                    r = CallChildApplet("Welririx.CDR.Planning.PlanApplicantEditApplet", this.OnPlanApplicantEditSave, c, new EventDelegate(this.SaveApplicantValues));
                }
            }
            catch (Exception e) {
                r = new Result(1, ResultSeverity.Error, e, null);
            }
            return r;
        }
        /// <summary>
        /// Same gating as adding a row. It opens the edit applet on the applicant found by key, and
        /// if FindByKey fails or finds nothing, its result is returned without opening. It does not
        /// call MakeKey or catch exceptions.
        /// </summary>
        public Result OnApplicantRowChange(object key) {
            Result r = Result.Success;
            r = ValidateChildApplets();
            if (!r.IsSuccess || r.Severity == ResultSeverity.Warning) {
                return r;
            }
            r = SetPrimaryApplicant();
            if (r.IsSuccess) {
                IPlanningApplication c = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
                if (c != null) {
                    IApplicant appl = null;
                    r = c.Applicants.FindByKey(key, ref appl);
                    if (r.IsSuccess && appl != null) {
                        r = CallChildApplet("Welririx.CDR.Planning.PlanApplicantEditApplet", this.OnPlanApplicantEditSave, appl, c, new EventDelegate(this.SaveApplicantValues));
                    }
                }
            }
            return r;
        }

        /// <summary>
        /// Removal goes through the shared DeleteApplicant helper, which is given the collection
        /// and the grid name.
        /// </summary>
        public void OnApplicantRowDelete() {
            IPlanningApplication c = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
            DeleteApplicant<IApplicantCollection>(c.Applicants, "gPlanApplicantGrid");
        }

        /// <summary>
        /// Sets the flag only on the applicant being edited, and other applicants keep their flags.
        /// UncheckPrimaryAppl is the method that clears the others.
        /// </summary>
        public void OnPlanPrimaryCheckBoxSelect() {
            string curAplKey = m_APPlanAPL;
            IApplicant af = (IApplicant)CompList.GetByID(curAplKey);
            if (af != null) {
                af.IsPrimaryApplicant = true;
            }
        }

        public void OnPlanPrimaryCheckBoxDeselect() {
            string curAplKey = m_APPlanAPL;
            IApplicant af = (IApplicant)CompList.GetByID(curAplKey);
            if (af != null) {
                af.IsPrimaryApplicant = false;
            }
        }

        /// <summary>
        /// Adds nothing to the base behaviour.
        /// </summary>
        protected override Result GetAgencyPageExtension(out AgencyPageExtensionColl coll, out string linkedPageName) {
            return base.GetAgencyPageExtension(out coll, out linkedPageName);
        }

        /// <summary>
        /// Runs the finish checks on the applicant page: validate controls, validate and merge the
        /// primary applicant, run the agency CustomValidate events, then remove applicants whose
        /// contact key is 1 or less. The returned Result is that of the agency events, or of
        /// ValidatePrimaryApplicant when that fails. The result of ValidatePageControls is not
        /// used.
        /// </summary>
        public Result OnApplicantFinishClick() {
            Result r = Result.Success;
            ValidatePageControls();
            IPlanningApplication pln = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
            if (null != pln) {
                r = ValidatePrimaryApplicant();
                if (r.IsSuccess) {
                    // Reacts only to the exact warning text that ValidatePrimaryApplicant adds for
                    // a duplicate.
                    if (r.Severity == ResultSeverity.Warning && r.Description == "Duplicate Applicant") {
                        const string lvValue = "PriApplDuplicate";
                        string dupApplLiteral = "";
                        // Uses the localized text when the string is found, otherwise an English
                        // fallback.
                        Result lvR = LoadLocalString(ref dupApplLiteral, lvValue);
                        if (lvR.IsNoDataFound) {
                            dupApplLiteral = "Duplicate of primary applicant";
                        }
                        SetValidationMessage("ebCapacityType", dupApplLiteral);
                    }
                    object resObj = null;
                    r = ServerApplication.InvokeAllAgencyEvents("Welririx.CDR.Planning.PlanningApplication", "CustomValidate", base.CurrentUser, ref resObj, pln);
                    if (r.IsSuccess || !r.IsSuccess) {
                        //remove blank applicants
                        if (pln.Applicants.Count > 0) {
                            // Blank applicants are gathered first and removed afterwards, so the
                            // collection is not changed while it is being enumerated.
                            ArrayList lst = new ArrayList();
                            foreach (IApplicant appl in pln.Applicants) {
                                if (appl.Contact.ContactKey <= 1) {
                                    lst.Add(appl);
                                }
                            }
                            //Remove any items marked for deletion
                            foreach (object remo in lst) {
                                pln.Applicants.Remove((IApplicant)remo);
                            }
                        }
                    }
                }
            }
            return r;
        }
        /// <summary>
        /// Copies the current applicants into m_COMPID_TEMPAPPLICANTS before the edit applet opens.
        /// OnPlanApplicantEditSave reads the copy and then removes it. It always returns Success,
        /// even when nothing was copied.
        /// </summary>
        public Result SaveApplicantValues(params object[] args) {
            Result r = Result.Success;
            IPlanningApplication pln = CompList.GetById<IPlanningApplication>(m_CDRPlanning);
            if (null != pln) {
                IApplicantCollection applCol = NewComponent<IApplicantCollection>();
                if (null != applCol) {
                    applCol.CopyFrom(pln.Applicants);
                    CompList.Add(applCol, m_COMPID_TEMPAPPLICANTS);
                }
            }
            return r;
        }

        /// <summary>
        /// Rebuilds the application's contact links from the snapshot and sets each applicant's
        /// PlanningApplication to the application. It then mirrors the resolved primary into the
        /// slot and the contact control, or resets the account holder when there is none. Without a
        /// snapshot, only the grid is reloaded.
        /// </summary>
        public Result OnPlanApplicantEditSave(params object[] args) {
            Result r = Result.Success;
            ICommonApplication pln = CompList.GetById<ICommonApplication>(m_CDRPlanning);
            IApplicantCollection applCol = CompList.GetById<IApplicantCollection>(m_COMPID_TEMPAPPLICANTS);
            if (null != pln && null != applCol) {
                ICommonApplicant curActiveOwner = null;
                r = pln.ContactLinks.Clear();
                // The links are re-added even if Clear failed. In that case the primary lookup
                // below is skipped, and the account holder is reset instead.
                foreach (IApplicant appl in applCol) {
                    appl.PlanningApplication = pln as IPlanningApplication;
                    pln.ContactLinks.Add(appl);
                }
                if (r.IsSuccess)
                    r = pln.GetPrimaryApplicant(ref curActiveOwner);

                if (r.IsSuccess && curActiveOwner != null) {
                    CompList.RemoveByID(m_COMPID_PRIMARYAPPLICANT);
                    CompList.Add(curActiveOwner, m_COMPID_PRIMARYAPPLICANT);
                    VisualDelegate child = FindChild("Welririx.Resources.ContactControlApplet");
                    if (child != null) {
                        r = CallChildApplet(child, "LoadContact", ((IApplicant)curActiveOwner).Contact.ContactKey);
                    }


                }
                else {
                    r = ResetAccountHolder(pln, m_COMPID_PRIMARYAPPLICANT);

                }

                // Dropping the snapshot means a later save without a new SaveApplicantValues call
                // leaves the links unchanged.
                CompList.RemoveByID(m_COMPID_TEMPAPPLICANTS);
            }
            r += LoadApplicantsGrid();
            return r;
        }
        /// <summary>
        /// Adds the new applicant only when the current applicant has a contact key above 1 and
        /// AddToCollection accepts it. Only then is the current applicant and its contact cleared,
        /// so the form starts blank. Short-circuiting means AddToCollection is not called when the
        /// earlier tests fail.
        /// </summary>
        public void OnApplicantMsgContinueClick() {
            IApplicant curAplFinal = (IApplicant)CompList.GetByID(m_APPlanAPL);
            IApplicant newAppl = (IApplicant)ServerApplication.NewComponent("Welririx.CDR.Planning.Applicant", null, base.CurrentUser);
            if ((newAppl != null) && (curAplFinal.Contact.ContactKey > 1) && (AddToCollection(newAppl))) {
                curAplFinal.Clear();
                curAplFinal.Contact.Clear();
            }
            LoadApplicantsGrid();
            RemoveApplicantChildApplets();
        }
        /// <summary>
        /// Validates the contact control bound to the primary applicant and writes its PrimaryKey
        /// back to the bound property. It gives the slot applicant the ApplicantKey of the existing
        /// primary and checks it for duplicates. A duplicate adds warning 3491004; otherwise the
        /// old primary is replaced by the slot applicant in the collection. Nothing runs if the
        /// application, slot or new component is missing.
        /// </summary>
        private Result ValidatePrimaryApplicant() {
            Result r = Result.Success;
            IPlanningApplication c = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
            IApplicant curA = (IApplicant)CompList.GetByID(m_COMPID_PRIMARYAPPLICANT);
            IApplicant tempA = (IApplicant)NewComponent("Welririx.CDR.Planning.Applicant");
            if (c != null && curA != null && tempA != null) {
                string child = "";
                string[] lControls = new string[] { "", "" };
                // The slot applicant is flagged primary before validation, so it is primary
                // whether or not it is later added.
                curA.IsPrimaryApplicant = true;
                child = "Welririx.Resources.ContactControlApplet";
                lControls[0] = "PrimaryApplicant.Contact.ContactKey";
                lControls[1] = "PrimaryApplicant.Contact";
                if (ChildDelegates.Count > 0) {
                    foreach (VisualDelegate vd in ChildDelegates) {
                        if (vd.Moniker == child) {
                            // Only the first contact control bound to either primary path is
                            // validated; the break ends the search even when validation fails.
                            if (vd.Bind == lControls[0] || vd.Bind == lControls[1]) {
                                r = CallChildApplet(vd, "OnValidate");
                                if (!r.IsSuccess)
                                    break;
                                SetComponentProperty(vd.Bind, GetDelegateProperty(vd, "PrimaryKey"));
                                break;
                            }
                        }
                    }
                }
                bool dupApp = false;
                if (r.IsSuccess) {
                    foreach (IApplicant af in c.Applicants) {
                        if (af.IsPrimaryApplicant) {
                            // Sharing the existing primary's key lets CheckDuplicateApplicant and
                            // later code treat the slot applicant as that same applicant.
                            curA.ApplicantKey = af.ApplicantKey;
                            break;
                        }
                    }
                    dupApp = CheckDuplicateApplicant(curA);
                    if (dupApp) {
                        r += new Result(3491004, ResultSeverity.Warning, "Duplicate Applicant");
                    }
                    else {
                        // If no applicant is primary, tempA stays the cleared new component. It is
                        // removed only if its contact key is above 1.
                        tempA.Clear();
                        foreach (IApplicant af in c.Applicants) {
                            if (af.IsPrimaryApplicant) {
                                tempA = af;
                                break;
                            }
                        }
                        // An old primary with contact key 1 or less is left in the collection;
                        // OnApplicantFinishClick removes such blank applicants later.
                        if (tempA.Contact.ContactKey > 1) {
                            r += c.Applicants.Remove(tempA);
                        }

                    }
                }

                if (r.IsSuccess && dupApp == false) {
                    curA.IsPrimaryApplicant = true;
                    // An applicant with no contact is flagged primary but not added.
                    if (curA.Contact.ContactKey > 1) {
                        c.Applicants.Add(curA);
                    }

                }
            }
            return r;
        }

        #endregion
        #region COMPONENTSEARCH EVENTS
        /// <summary>
        /// For each selected map component, builds a new associated property of the matching type
        /// and key and passes it to OnAssocPopupClosed as the only argument. Assets count only when
        /// HasAsset is true. A component of any other type still produces a call, with the new
        /// property as created. A value that is not an IComponent only shows a message.
        /// </summary>
        public Result OnSelectFromMapDrawer(ComponentList complist) {
            Result r = Result.Success;
            IPlanningApplication c = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
            IDictionaryEnumerator ezEnumerator = (IDictionaryEnumerator)complist.GetEnumerator();
            if (ezEnumerator != null) {
                while (ezEnumerator.MoveNext()) {
                    object[] ezArgs = new object[1];
                    IComponent ezitm = ezEnumerator.Value as IComponent;
                    IAssociatedProperty NewAssociatedProperty = NewComponent<IAssociatedProperty>();
                    if (ezitm != null) {
                        if (ezitm is IAddress) {
                            NewAssociatedProperty.Address.AddressKey = ((IAddress)ezitm).AddressKey;
                            NewAssociatedProperty.Type = ApplicationSiteOption.Address;
                        }
                        else if (ezitm is IParcel) {
                            NewAssociatedProperty.Parcel.ParcelKey = ((IParcel)ezitm).ParcelKey;
                            NewAssociatedProperty.Type = ApplicationSiteOption.Parcel;
                        }
                        else if (ezitm is IPropertyInformation) {
                            NewAssociatedProperty.Property.PropertyKey = ((IPropertyInformation)ezitm).PropertyKey;
                            NewAssociatedProperty.Type = ApplicationSiteOption.Property;
                        }
                        else if (ezitm is IBaseAsset && HasAsset) {
                            NewAssociatedProperty.Asset.AssetKey = ((IBaseAsset)ezitm).AssetKey;
                            NewAssociatedProperty.Type = ApplicationSiteOption.Asset;
                        }
                        ezArgs[0] = NewAssociatedProperty;
                        OnAssocPopupClosed(ezArgs);
                    }
                    else {
                        OpenMessageBox("Unable to get Component from the CompList.");
                    }
                }
            }
            return r;
        }
        /// <summary>
        /// Matches each selected map component against the application's associated properties by
        /// type and key, removes the matches and refreshes the grid. foundCollection is created
        /// once and never emptied, so it collects matches across all selected items. The returned
        /// Result is that of the last grid refresh.
        /// </summary>
        public Result OnRemoveFromMapDrawer(ComponentList complist) {
            Result r = Result.Success;
            IPlanningApplication c = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
            IDictionaryEnumerator ezEnumerator = (IDictionaryEnumerator)complist.GetEnumerator();
            IAssociatedPropertyCollection foundCollection = (IAssociatedPropertyCollection)NewComponent("Welririx.CDR.Planning.AssociatedPropertyCollection");
            if (ezEnumerator != null) {
                while (ezEnumerator.MoveNext()) {
                    IComponent ezitm = ezEnumerator.Value as IComponent;
                    if (ezitm != null) {
                        foreach (IAssociatedProperty ezAssoc in c.AssociatedProperties) {
                            // A match needs both the property's Type and the component's interface
                            // to agree. For example, an IParcel never matches an Address entry
                            // with the same number.
                            switch (ezAssoc.Type) {
                                case ApplicationSiteOption.Address: {
                                        if (ezitm is IAddress) {
                                            if (ezAssoc.Address.AddressKey == ((IAddress)ezitm).AddressKey) {
                                                foundCollection.Add(ezAssoc);
                                            }
                                        }
                                    }
                                    break;
                                case ApplicationSiteOption.Parcel: {
                                        if (ezitm is IParcel) {
                                            if (ezAssoc.Parcel.ParcelKey == ((IParcel)ezitm).ParcelKey) {
                                                foundCollection.Add(ezAssoc);
                                            }
                                        }
                                    }
                                    break;
                                case ApplicationSiteOption.Property: {
                                        if (ezitm is IPropertyInformation) {
                                            if (ezAssoc.Property.PropertyKey == ((IPropertyInformation)ezitm).PropertyKey) {
                                                foundCollection.Add(ezAssoc);
                                            }
                                        }
                                    }
                                    break;
                                case ApplicationSiteOption.Asset: {
                                        if (ezitm is IBaseAsset) {
                                            if (ezAssoc.Asset.AssetKey == ((IBaseAsset)ezitm).AssetKey) {
                                                foundCollection.Add(ezAssoc);
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                    else {
                        OpenMessageBox("Unable to get PlanningApplication from the CompList.");
                    }
                    // Removal happens after the scan of c.AssociatedProperties, so that collection
                    // is not changed while it is being enumerated.
                    foreach (IAssociatedProperty ezAssoc in foundCollection) {
                        c.AssociatedProperties.Remove(ezAssoc);
                    }
                    r = RefreshAssocPropGrid();
                }
            }
            return r;
        }
        #endregion
    }
}
