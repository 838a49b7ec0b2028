/*
 * Builds and resets the Planning applet's session state and server components, keeps a stack of
 * page URLs for back navigation, and handles the associated-site grid. SetDefaultValues creates
 * each component and stores it in CompList under an m_ id; the other methods fetch those
 * components by the same ids and clear, fill or query them. Adding or changing an associated site
 * first records ValidationType (and Param) and then runs ValidateChildApplets, and Continue later
 * switches on that ValidationType to repeat the step. The site popups return an
 * IAssociatedProperty, which ValidateAssociatedSite checks before it enters the
 * AssociatedProperties collection and the grid is reloaded. OnClearClick returns components, state
 * values, tabs and child controls to their starting condition.
 */
using Welririx.Core;
using Welririx.Core.Data.Database.Connection;
using Welririx.CDR;
using Welririx.CDR.Planning;
using Welririx.Core.Business;
using Welririx.Data;
using Welririx.Property;
using Welririx.Property.Related;
using Welririx.Property.User;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using System;

namespace Welririx.CDR.Planning
{
    /// <summary>
    /// Applet base class serves as the base class for Planning application applets.
    /// Presentation layer code resides here.
    /// </summary>
    public partial class PlanningApplet : CDRStartApplicationAppletBase, ILocationBasedStartProcess
    {
        #region Default State Settings
        /// <summary>
        /// Sets default state values of application.
        /// </summary>
        /// <returns>Result</returns>
        protected override Result SetDefaultValues()
        {
            // The base defaults are combined into result; none of the component creation below
            // changes it, so the method's outcome comes from the base call.
            Result result = Result.Success;

            result += base.SetDefaultValues();
            // MainComponent holds the CompList id under which the planning component is added
            // further down.
            MainComponent = m_CDRPlanning;

            //Applicant Grid decorated name expected by common CONTACT control
            ApplicantsGrid = "gPlanApplicantGrid";

            //For contact control
            PrimaryApplicantId = m_COMPID_PRIMARYAPPLICANT;

            // An empty ValidationType matches no case in Continue's switch, so nothing is replayed
            // until a handler sets one.
            ValidationType = String.Empty;
            // OnClearClick reads this TabPageState back and calls ResetTabPages on it with no null
            // check, so this entry must be stored before any clear.
            TabPageState temporaryTabPageState = new TabPageState();
            SaveStateValue("TabPageState", temporaryTabPageState);
            // These keys are removed again in CleanUpStateSettings; any new key saved here needs a
            // matching ClearStateValue there.
            SaveStateValue("LastAPType", String.Empty);

            //Set By DefaultValue
            BulkAddGridFlag = false;
            SaveStateValue("CurrentAPType", "");// Must not be NULL
            SaveStateValue("ValuationCopied", false);
            // htPropKeys begins as a stored null rather than an empty table.
            SaveStateValue("htPropKeys", null);
            SaveStateValue("isGroup", false); // default to false
            GroupAddPending = false; // default to false

            //Initialize the page navigation.
            System.Collections.Stack pageNav = new System.Collections.Stack();
            if (pageNav != null)
            {
                SaveStateValue(m_PAGENAV, pageNav);
            }

            #region getComponentsFromCompFactory
            // CompList is emptied before the components are built, and each block below then adds
            // a component only when its id is not already present, so no id holds two components.
            CompList.Clear();
            //Get Planning
            if (CompList.GetByID(m_CDRPlanning) == null)
            {
                // Components are created from their full type name for the current user and cast
                // to the interface; the null check skips the Add when creation returns nothing.
                IPlanningApplication iPlanning = (IPlanningApplication)(ServerApplication.NewComponent("Welririx.CDR.Planning.PlanningApplication", CurrentUser));

                if (iPlanning != null)
                {
                    // Recursive collection processing is turned on for the planning component and
                    // its inner Application, while AutoLoad and applicant paging are off, so data
                    // is loaded only by explicit calls.
                    iPlanning.ProcessCollectionsRecursively = true;
                    iPlanning.Application.ProcessCollectionsRecursively = true;
                    iPlanning.AutoLoad = false;
                    iPlanning.Applicants.AutoPage = false;
                    iPlanning.OtherApplicants.AutoPage = false;
                    // OnClearClick sets this same key of 1 after clearing, so a cleared form and a
                    // fresh one start with the same key.
                    iPlanning.PlanningApplicationKey = 1; // Set for OOTB datamining
                    CompList.Add(iPlanning, m_CDRPlanning);
                }
            }
            //Get Planning Applicant
            if (CompList.GetByID(m_APPlanAPL) == null)
            {
                IApplicant iApplicant = (IApplicant)(ServerApplication.NewComponent("Welririx.CDR.Planning.Applicant", CurrentUser));
                if (iApplicant != null)
                {
                    iApplicant.AutoLoad = false;
                    CompList.Add(iApplicant, m_APPlanAPL);
                }
            }
            //Get Primary Applicant
            if (CompList.GetByID(m_COMPID_PRIMARYAPPLICANT) == null)
            {
                IApplicant iPrimaryApplicant = (IApplicant)(ServerApplication.NewComponent("Welririx.CDR.Planning.Applicant", CurrentUser));
                if (iPrimaryApplicant != null)
                {
                    iPrimaryApplicant.AutoLoad = false;
                    // The primary applicant starts as Individual; ClearAllComponents and
                    // OnClearClick put this type back after each Clear.
                    iPrimaryApplicant.ApplicantType = PlanningApplicantType.Individual;
                    CompList.Add(iPrimaryApplicant, m_COMPID_PRIMARYAPPLICANT);
                }
            }

            //Get Plan copies component
            if (CompList.GetByID(m_COMPID_PLANCOPIES) == null)
            {
                IPlanCopyCollection iPlanCopies = (IPlanCopyCollection)(ServerApplication.NewComponent("Welririx.CDR.Planning.PlanCopyCollection", CurrentUser));
                if (iPlanCopies != null)
                {
                    CompList.Add(iPlanCopies, m_COMPID_PLANCOPIES);
                }
            }

            //Plan copy component
            if (CompList.GetByID(m_COMPID_PLANCOPY) == null)
            {
                IPlanCopy iPlanCopy = (IPlanCopy)(ServerApplication.NewComponent("Welririx.CDR.Planning.PlanCopy", CurrentUser));
                if (iPlanCopy != null)
                {
                    CompList.Add(iPlanCopy, m_COMPID_PLANCOPY);
                }
            }

            //Linked Applications
            if (CompList.GetByID(m_LINKEDAPPS) == null)
            {
                // The linked-application collection is created through the applet's own
                // NewComponent overload, with no explicit user argument.
                IApplicationRelatedLinkCollection iLinkedApplications = (IApplicationRelatedLinkCollection)NewComponent("Welririx.CDR.ApplicationRelatedLinkCollection");
                if (iLinkedApplications != null)
                {
                    CompList.Add(iLinkedApplications, m_LINKEDAPPS);
                }
            }

            //Template Setup Component
            ITemplateSetup iTemplateSetup = (ITemplateSetup)Welririx.Core.ServerApplication.NewComponent("Welririx.CDR.TemplateSetup", null, CurrentUser);
            if (iTemplateSetup != null)
            {
                iTemplateSetup.PrimaryKey = CDRProductFamily.PLANNINGRESULTS;
                iTemplateSetup.LoadByKey();
                CompList.Add(iTemplateSetup, m_TEMPLATESETUP);
            }
            #endregion
            return result;
        }
        #endregion Default State Settings

        #region State Settings
        /// <summary>
        /// Retrieves state settings.
        /// Retrieves state settings that have already been saved, otherwise, retrieves
        /// registered state values and restore them.
        /// </summary>
        /// <returns>Result</returns>
        protected override Result RetrieveStateSettings()
        {
            // Restoring state is left entirely to the base class; this override adds no keys of
            // its own.
            Result result = base.RetrieveStateSettings();
            return result;
        }

        /// <summary>
        /// Save state variables.
        /// </summary>
        /// <param name="final">Flag denoting whether or not to only save values marked as final.</param>
        protected override void SaveStateSettings(bool final)
        {
            // Saving is delegated unchanged, so the final flag is passed straight through to the
            // base.
            base.SaveStateSettings(final);
        }

        /// <summary>
        /// Cleans up sate settings.
        /// Remove all values that are not to be saved / validated in state.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            // The base clean-up runs first, then every applet-specific key is removed; the names
            // must match the strings used with SaveStateValue elsewhere or stale values survive.
            base.CleanUpStateSettings();
            ClearStateValue("IsDetailTabClicked");
            ClearStateValue("SiteTabDecorator");
            ClearStateValue("ContactTabDecorator");
            ClearStateValue("TabPageState");
            ClearStateValue("PrimarySiteKey");
            ClearStateValue("LastSiteKey");
            ClearStateValue("NextTab");
            ClearStateValue("ValidateType");
            ClearStateValue("LastEnteredSite");
            ClearStateValue("LastAPType");
            ClearStateValue("TabPageState");
            ClearStateValue(DATAMINERFLAG);
            ClearStateValue("Applicant_Options");
            ClearStateValue(m_PAGENAV);
            #region Common State Variables

            ClearStateValue("CurrentSwap");
            ClearStateValue("ValuationCopied");
            ClearStateValue("PrimarySite");
            ClearStateValue("APType");
            ClearStateValue("PropertyDetailKey");
            ClearStateValue("PropertyDetailID");
            ClearStateValue("PropertyDetailType");
            ClearStateValue("CurrentMode");
            ClearStateValue("DetailCollection");
            ClearStateValue("CurrentAPType");
            ClearStateValue("iAddressKey");
            ClearStateValue("sParcelID");
            ClearStateValue("sPropertyID");
            ClearStateValue("EditPlanCopyPage");
            ClearStateValue("htPropKeys");
            ClearStateValue("isGroup");
            ClearStateValue("groupAddPending");
            #endregion Common State Variables
            // For additional Site Option Requirements and Applicant tab Constraints
            ClearStateValue("PrimarySiteRequired");
            ClearStateValue("PrimarySiteNoShow");
            ClearStateValue("AssocSitesRequired");
            ClearStateValue("AssocSitesDisplayOnly");
            ClearStateValue("ApplicantRequired");
            ClearStateValue(m_BULKADDGRIDFLAG);
            ClearStateValue("CurrentPrimarySwap");
            ClearStateValue("ApplicantConstraint");
            ClearStateValue(m_CurrentTab);
            ClearStateValue("IsPopup");
            ClearStateValue("HasAsset");
            ClearStateValue("Param");
            // The popup source lives in the session, not in applet state, so it is removed there
            // directly.
            VContext.Session.Remove(SessionPopupSource);
        }
        #endregion State Settings

        /// <summary>
        /// Obtains the current page from the page stack.
        /// Assumes that the last page has not been cleared.
        /// </summary>
        /// <returns>Current page URL.</returns>
        private string GetCurrentPage()
        {
            // Reads the top URL without removing it; returns an empty string when the stack entry
            // is null or has no pages.
            string sCurrentPageUrl = "";
            object tempPageNavigation = GetStateValue(m_PAGENAV);
            System.Collections.Stack pageNav = (System.Collections.Stack)tempPageNavigation;
            // A null check is needed because OnHomeClick stores null under m_PAGENAV.
            if (pageNav != null && pageNav.Count > 0)
            {
                sCurrentPageUrl = (string)pageNav.Peek();
            }
            return sCurrentPageUrl;
        }

        /// <summary>
        /// Add the current played page to the page stack
        /// </summary>
        /// <param name="sCurrentPageUrl">Current page URL.</param>
        private void AddCurrentPage(string sCurrentPageUrl)
        {
            //Get the current pageURL
            object tempPageNavigation = GetStateValue(m_PAGENAV);
            // When the stored stack is null the push is skipped silently, so pages added after
            // OnHomeClick are not recorded.
            System.Collections.Stack pageNav = (System.Collections.Stack)tempPageNavigation;
            if (pageNav != null)
            {
                pageNav.Push(sCurrentPageUrl);
            }
        }

        /// <summary>
        /// Obtains the previous page from the page stack.
        /// </summary>
        /// <returns>Previous page URL.</returns>
        private string GetPreviousPage()
        {
            // Pops the current page and then peeks at the one below, which stays on the stack as
            // the new current page.
            string sPreviousPageURL = "";
            object tempPageNavigation = GetStateValue(m_PAGENAV);
            System.Collections.Stack pageNav = (System.Collections.Stack)tempPageNavigation;
            // Example: with pages A, B, C and C on top, C is removed and B is returned; with only
            // A, the stack ends empty and an empty string is returned.
            if (pageNav != null && pageNav.Count > 0)
            {
                //Remove the current page
                pageNav.Pop();
                //Set to last page if available
                if (pageNav.Count > 0)
                {
                    sPreviousPageURL = (string)pageNav.Peek();
                }
            }
            return sPreviousPageURL;
        }


        /// <summary>
        /// Clears out object values in the components.
        /// </summary>
        private void ClearAllComponents()
        {
            // Only the planning, applicant and primary applicant components are cleared; plan
            // copies, linked applications and the template setup keep their values.
            IPlanningApplication iPlanning = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
            IApplicant iApplicant = (IApplicant)CompList.GetByID(m_APPlanAPL);
            IApplicant iPrimaryApplicant = (IApplicant)CompList.GetByID(m_COMPID_PRIMARYAPPLICANT);

            if (iPlanning != null)
            {
                iPlanning.Clear();
            }
            if (iApplicant != null)
            {
                iApplicant.Clear();
            }
            if (iPrimaryApplicant != null)
            {
                iPrimaryApplicant.Clear();
                // The type is set again after Clear so the primary applicant keeps its Individual
                // starting type.
                iPrimaryApplicant.ApplicantType = PlanningApplicantType.Individual;
            }
        }


        /// <summary>
        /// Sets the licensed flag on the contact control according to the selected applicant type.
        /// </summary>
        /// <returns>Result</returns>
        public Result OnSelectApplicantType()
        {
            // The result is always Success; the method only updates the contact control's
            // IsLicensed property.
            Result result = Result.Success;
            bool IsLicensed = false;

            VisualDelegate ociDelegate = FindChild("Welririx.Resources.ContactControlApplet");
            if (ociDelegate != null)
            {
                // The dropdown value may arrive as a string or as the enum, so both forms are
                // compared against Licensed, the string form through the enum's ToString name.
                if (GetControlValue(GetDecoratedName("ddbApplicantType")) is string)
                {
                    // Example: a value of "Licensed" sets IsLicensed true; any other string sets
                    // it false.
                    if (((string)GetControlValue(GetDecoratedName("ddbApplicantType"))) == PlanningApplicantType.Licensed.ToString())
                    {
                        IsLicensed = true;
                    }
                    // When the value is neither a string nor the enum, such as null, IsLicensed is
                    // left as it was on the contact control.
                    SetDelegateProperty(ociDelegate, "IsLicensed", IsLicensed);
                }
                else if (GetControlValue(GetDecoratedName("ddbApplicantType")) is PlanningApplicantType)
                {
                    if (((PlanningApplicantType)GetControlValue(GetDecoratedName("ddbApplicantType"))) == PlanningApplicantType.Licensed)
                    {
                        IsLicensed = true;
                    }
                    SetDelegateProperty(ociDelegate, "IsLicensed", IsLicensed);
                }
            }

            return result;
        }
        /// <summary>
        /// Handles two things in turn: first the popup named by VContext.SourceID, then the step
        /// recorded in ValidationType.
        /// </summary>
        public Result Continue()
        {
            Result result = Result.Success;
            if (VContext.SourceID.Contains("Welririx.Property.AddressFullApplet"))
            {
                // The out argument is overwritten by GetPrimaryKey, so the starting value of 1
                // only matters if that call leaves it unset.
                int UniqueTime = 1;
                result = GetPrimaryKey("Welririx.Property.AddressFullApplet", out UniqueTime);
                // Example: PrimarySite "P" and UniqueTime 3 give "P_3"; if LastSiteKey still holds
                // "P_1" the data-miner flag is reset to false and LastSiteKey becomes "P_3".
                PrimarySiteKey = PrimarySite + "_" + UniqueTime.ToString();
                if (PrimarySiteKey != LastSiteKey)
                {
                    SaveStateValue(DATAMINERFLAG, false);
                    LastSiteKey = PrimarySiteKey;
                }
                // The popup handler's result is added to the key lookup result instead of
                // replacing it.
                result += OnAddressPopupClosed(UniqueTime);
            }
            else if (VContext.SourceID.Contains("Welririx.Resources.ContactControlApplet"))
            {
                // For the contact popup the primary applicant is stored first and MakeKey runs
                // afterwards, each time this source returns.
                result = SetPrimaryApplicant();
                MakeKey();
            }
            // TypeChange and any unlisted or empty value do nothing here; the other cases repeat
            // the step that started validation.
            switch (ValidationType)
            {
                case ("TypeChange"):
                    {
                        break;
                    }
                case ("Save"):
                    {
                        // Save is raised again as the OnSaveClick event through CallEventProc
                        // rather than by a direct method call.
                        result += VisualApplet.CallEventProc(VContext, "OnSaveClick");
                        break;
                    }
                case ("Tab"):
                    {
                        // The tab change asked for earlier is carried out by moving tpApplInfo to
                        // the stored NextTab.
                        result += this.SetCurrentTab("tpApplInfo", NextTab);
                        break;
                    }
                case ("AddAssocProp"):
                    {
                        result += OnAssocPropAdd();
                        break;
                    }
                case ("ChangeAssocProp"):
                    {
                        // Param holds the arguments OnAssocPropChange received, so the same
                        // associated-site key is used on this second pass.
                        result += OnAssocPropChange(Param);
                        break;
                    }
            }
            return result;
        }
        /// <summary>
        /// rfreshAssocPropGrid - called from OnFillAssociatedProperties
        /// </summary>
        /// <returns></returns>
        public Result RefreshAssocPropGrid()
        {
            // The starting NoDataFound is replaced, so the grid loader's result is what the caller
            // receives.
            Result result = Result.NoDataFound;
            result = LoadSitesGrids();
            return result;
        }

        /// <summary>
        /// Fill the association properties grid for the planning application.
        /// </summary>
        /// <returns></returns>
        public Result OnFillAssociatedProperties()
        {
            Result result = Result.Success;

            // The marker stays in state whenever validation fails or warns, and is cleared only
            // when the fill goes ahead.
            SaveStateValue("CHECKCONTINUECAMEFROM", "OnFillAssociatedProperties");
            result = ValidateChildApplets();
            // A warning stops the fill even when the result counts as success.
            if (!(result.Severity == ResultSeverity.Warning) &&
                result.IsSuccess)
            {
                ClearStateValue("CHECKCONTINUECAMEFROM");

                IPlanningApplication iPlanning = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
                if (iPlanning != null)
                {
                    // AutoLoad is switched off so the collection holds what
                    // FillAssociatedProperties puts there and is not reloaded on its own.
                    iPlanning.AssociatedProperties.AutoLoad = false;
                    iPlanning.ProcessCollectionsRecursively = true;

                    if (result.IsSuccess)
                        result = iPlanning.FillAssociatedProperties();
                }

                // The grid is reloaded only after a successful fill; on failure it keeps its
                // previous rows.
                if (result.IsSuccess)
                {
                    RefreshAssocPropGrid();
                }
                else if (result.Description.Equals("No primary sites found. Unable to load associated properties.") ||
                          result.Description.Equals("More than one primary site found. Unable to load associated properties."))
                {
                    OpenMessageBox(result.Description);
                    result = Result.Success;
                }
            }
            return result;
        }

        /// <summary>
        /// Event method for Delete associated site
        /// </summary>
        public Result OnAssocPropDelete()
        {
            // result ends up holding the outcome of the last deletion attempted; the grid is
            // reloaded on every path, including when the component or grid state is missing.
            Result result = Result.Success;
            IPlanningApplication iPlanning = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);

            if (iPlanning != null)
            {
                GridState gsAssocProp = (GridState)GetControlValue(GetDecoratedName("grAssocProp"));
                if (gsAssocProp != null)
                {
                    // CheckInDatabase sets IsLoaded, which decides whether deletions go to storage
                    // or only to the in-memory collection.
                    iPlanning.CheckInDatabase();
                    if (iPlanning.IsLoaded)
                    {
                        foreach (object key in gsAssocProp.DeletedKeys)
                        {
                            IAssociatedProperty assoc_prop = (IAssociatedProperty)NewComponent("Welririx.CDR.Planning.AssociatedProperty");
                            // Each deleted grid key is cast to int, so the grid's keys must be
                            // boxed integers.
                            assoc_prop.AssociatedPropertyKey = (int)key;
                            result = assoc_prop.DeleteAssociatedProperty();
                            if (result.IsSuccess)
                            {
                                // After each successful delete the collection is emptied and
                                // reloaded for this application's key, so it matches storage
                                // before the next key is handled.
                                iPlanning.AssociatedProperties.Clear();
                                iPlanning.AssociatedProperties.PlanningApplication = iPlanning.PlanningApplicationKey;
                                iPlanning.AssociatedProperties.Load();
                            }
                        }
                    }
                    else
                    {
                        foreach (object key in gsAssocProp.DeletedKeys)
                        {
                            // For an application not yet in the database, removing the entries
                            // from the collection is all the deletion needed.
                            iPlanning.AssociatedProperties.RemoveByKey(key);
                        }
                    }
                }
                else
                {
                    OpenMessageBox("Could not get GridState.");
                }
            }
            else
            {
                OpenMessageBox("Could not get Planning Application from CompList.");
            }
            RefreshAssocPropGrid();
            return result;
        }

        /// <summary>
        /// This method will determine whether or not the site is a duplicate.  
        /// If it's a duplicate, it will display a messagebox and return false.
        /// If it is not a duplicate it will return true.
        /// </summary>
        /// <param name="oProp">IAssociatedProperty</param>
        private bool ValidateAssociatedSite(IAssociatedProperty oProp)
        {
            // Returns true only when the site is neither a duplicate nor the same as the
            // application's primary site; when the planning component is missing it returns false
            // without a message.
            Result result = Result.Success;
            bool ret = false;
            string sNoDup = "AssocLinked";
            string sNoPrimary = "AssocAsPrimary";
            IPlanningApplication iPlanning = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);

            if (iPlanning != null)
            {
                // A NoDataFound result means no duplicate was found; any other result counts as a
                // duplicate and shows the AssocLinked message.
                result = iPlanning.isAssocPropADuplicate(oProp);
                if (result.IsNoDataFound)
                {
                    bool IsPrimary = false;
                    // The site is compared with the application's own site of the same kind; a
                    // type outside these four cases is never treated as primary.
                    switch (oProp.Type)
                    {
                        case ApplicationSiteOption.PRIMARYADDRESS:
                            {
                                if (iPlanning.Address.AddressKey == oProp.Address.AddressKey)
                                {
                                    IsPrimary = true;
                                }
                                break;
                            }
                        case ApplicationSiteOption.PRIMARYPARCEL:
                            {
                                if (iPlanning.Parcel.ParcelKey == oProp.Parcel.ParcelKey)
                                {
                                    IsPrimary = true;
                                }
                                break;
                            }
                        case ApplicationSiteOption.PRIMARYPROPERTY:
                            {
                                if (iPlanning.Property.PropertyKey == oProp.Property.PropertyKey)
                                {
                                    IsPrimary = true;
                                }
                                break;
                            }
                        case ApplicationSiteOption.PRIMARYASSET:
                            // An asset matches only when asset, floor and room keys agree and all
                            // four linear values agree after rounding to 4 decimals; for example
                            // 12.34561 and 12.34564 both become 12.3456 and count as equal.
                            if (iPlanning.Asset.AssetKey == oProp.Asset.AssetKey &&
                                iPlanning.BuildingFloor.FloorDetailKey == oProp.BuildingFloor.FloorDetailKey &&
                                iPlanning.BuildingRoom.RoomDetailKey == oProp.BuildingRoom.RoomDetailKey &&
                                Math.Round(iPlanning.LinearFromFeet, 4) == Math.Round(oProp.LinearFromFeet, 4) &&
                                Math.Round(iPlanning.LinearFromMeters, 4) == Math.Round(oProp.LinearFromMeters, 4) &&
                                Math.Round(iPlanning.LinearToFeet, 4) == Math.Round(oProp.LinearToFeet, 4) &&
                                Math.Round(iPlanning.LinearToMeters, 4) == Math.Round(oProp.LinearToMeters, 4))
                            {
                                IsPrimary = true;
                            }                            
                            break;
                    }

                    if (!IsPrimary)
                    {
                        ret = true;
                    }
                    else
                    {
                        OpenMessageBox(LoadLocalString(sNoPrimary));
                    }
                }
                else
                {
                    OpenMessageBox(LoadLocalString(sNoDup));
                }
            }
            return ret;
        }

        /// <summary>
        /// <para>Event method for AssocPropChange</para>
        /// <para>Open a site list choose box and save information in the component</para>
        /// </summary>
        public Result OnAssocPropChange(params object[] obj)
        {
            // ValidationType and Param are stored before validation so Continue can call this
            // method again with the same arguments.
            IPlanningApplication iPlanning = (IPlanningApplication)this.CompList.GetByID(m_CDRPlanning);
            Result result = Result.Success;

            ValidationType = "ChangeAssocProp";
            Param = obj;

            result = ValidateChildApplets();

            if (result.IsSuccess && (!(result.Severity == ResultSeverity.Warning)) && iPlanning != null)
            {
                IAssociatedProperty oAssocProp = NewComponent<IAssociatedProperty>();
                // obj[0] is the associated-property key of the grid row being changed.
                result = iPlanning.AssociatedProperties.FindByKey<IAssociatedProperty>(obj[0], ref oAssocProp);
                IAssociatedProperty oCopyAssocProp = NewComponent<IAssociatedProperty>();
                // The popup edits a separate component filled by CopyFrom; the stored entry is
                // replaced only when OnAssocChangeClosed accepts the result.
                result += oCopyAssocProp.CopyFrom(oAssocProp);
                result += CallChildApplet("Welririx.CDR.Planning.PlanAssociatedPropertySelectApplet",
                                                        new EventDelegate(OnAssocChangeClosed), oCopyAssocProp);
            }
            return result;
        }

        /// <summary>
        /// Event method to Associated property site after closing site list choose box
        /// </summary>
        public Result OnAssocChangeClosed(params object[] obj)
        {
            Result result = Result.Success;
            // With no arguments or a null site the popup is treated as cancelled and Success is
            // returned with no change.
            if (obj.Length > 0)
            {
                IAssociatedProperty oProp = (IAssociatedProperty)obj[0];

                if (oProp != null)
                {
                    IPlanningApplication iPlanning = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
                    if (iPlanning != null && ValidateAssociatedSite(oProp))
                    {
                        IAssociatedProperty assocProp = NewComponent<IAssociatedProperty>();
                        // The change is done as remove-then-add under the AssociatedPropertyKey
                        // carried over by CopyFrom, so the entry keeps its key.
                        result = iPlanning.AssociatedProperties.RemoveByKey(oProp.AssociatedPropertyKey);
                        result += iPlanning.AssociatedProperties.Add(oProp);
                        result += RefreshAssocPropGrid();
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// <para>Event method to Add an associated property for the planning application</para>
        /// </summary>
        public Result OnAssocPropAdd()
        {
            Result result = Result.Success;
            // ValidationType is stored before validation so Continue can start this add again.
            ValidationType = "AddAssocProp";

            result = ValidateChildApplets();

            if (result.IsSuccess &&
                ! (result.Severity == ResultSeverity.Warning))
            {
                result = CallChildApplet("Welririx.CDR.Planning.PlanAssociatedPropertySelectApplet",
                                                        new EventDelegate(OnAssocPopupClosed));
            }

            return result;
        }

        /// <summary>
        /// Event method to Associated property site after closing site list choose box
        /// </summary>
        public Result OnAssocPopupClosed(params object[] obj)
        {
            Result result = Result.Success;
            if (obj.Length > 0)
            {
                IAssociatedProperty oProp = (IAssociatedProperty)obj[0];

                if (oProp != null)
                {
                    // Only one of the four site types whose key for that type is above 1 is
                    // accepted; for example an address selection with AddressKey 1 is ignored with
                    // no message.
                    if ((oProp.Type == ApplicationSiteOption.PRIMARYADDRESS &&
                          oProp.Address.AddressKey > 1) ||
                         ((oProp.Type == ApplicationSiteOption.PRIMARYASSET &&
                          oProp.Asset.AssetKey > 1)) ||
                         ((oProp.Type == ApplicationSiteOption.PRIMARYPARCEL &&
                          oProp.Parcel.ParcelKey > 1)) ||

                         ((oProp.Type == ApplicationSiteOption.PRIMARYPROPERTY &&
                          oProp.Property.PropertyKey > 1)))
                    {
                        IPlanningApplication iPlanning = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
                        if (iPlanning != null)
                        {
                            // The new entry gets the collection's next free key before validation,
                            // so the duplicate check sees its final key; added entries are marked
                            // as not linked.
                            oProp.AssociatedPropertyKey = iPlanning.AssociatedProperties.NextAvailableKey;
                            oProp.isLinkedLocation = false;
                            if (ValidateAssociatedSite(oProp))
                            {
                                // The add result is replaced by the grid reload result, so only
                                // the reload outcome is returned.
                                result = iPlanning.AssociatedProperties.Add(oProp);
                                result = RefreshAssocPropGrid();
                            }
                        }
                    }
                }
            }
            return result;
        }
        #region Event Methods
        /// <summary>
        /// <para>Event method to set APStatus, and return back to previous page when close button is clicked</para>
        /// </summary>
        public void OnAPStatusClose()
        {
            // Closing the status view behaves exactly like the Home button.
            OnHomeClick();
        }

        /// <summary>
        /// Overridden the HOME button click for the Planning application event
        /// </summary>
        public void OnHomeClick()
        {
            // All components are dropped from CompList, so they exist again only after
            // SetDefaultValues rebuilds them.
            if (CompList != null)
            {
                CompList.Clear();
            }

            //Clear the Page navigation
            SaveStateValue(m_PAGENAV, null);
            // Call base method
            ReturnToHomePage();
        }
        #endregion Event Methods

        /// <summary>
        /// Acts only when the stored current tab is tpgApplDetails, and falls back to the initial
        /// tab when the application has no type or HasStartDetails is false; the result is always
        /// Success.
        /// </summary>
        private Result SetActiveTab(IPlanningApplication oApp)
        {
            Result result = Result.Success;
            String sTabID = (string)GetStateValue(m_CurrentTab);
            switch (sTabID)
            {
                case ("tpgApplDetails"):
                    {
                        if (oApp.ApplicationType.ApplicationType.Length > 0)
                        {
                            // Get details collection and if none, set Inital tab so as to not see app child tab
                            if (!HasStartDetails(oApp))
                            {
                                SetInitialTab(oApp);
                            }
                        }
                        else
                        {
                            SetInitialTab(oApp);
                        }

                        break;
                    }
            }

            return result;
        }

        /// <summary>
        /// Clears out all the main components and re-establishes
        /// delegate and control relationships.
        /// </summary>
        /// <returns>A Success result if successful.</returns>
        public Result OnClearClick()
        {
            // Any exception is shown in an error box and converted to Success, so the caller
            // continues as if the clear worked.
            Result result = Result.Success;

            try
            {
                //Clear the flag
                IsDetailTabClicked = false;
                // The planning and primary applicant components are used without null checks; a
                // missing one raises an exception, which the catch below reports.
                IPlanningApplication iPlanning = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);
                IApplicant iPrimaryApplicant = (IApplicant)CompList.GetByID(m_COMPID_PRIMARYAPPLICANT);
                IApplicationDetailCollection iDetailCollection = (IApplicationDetailCollection)GetStateValue("DetailCollection");
                IPlanCopyCollection iPlansCollection = (IPlanCopyCollection)CompList.GetByID(m_COMPID_PLANCOPIES);

                SetControlValue(GetDecoratedName("APTypeEditBox"), "");
                result = iPlanning.Clear();
                // The key is set back to 1 right after Clear, matching the value SetDefaultValues
                // gives.
                iPlanning.PlanningApplicationKey = 1;// Set for OOTB datamining
                result += iPlanning.ClearAgencyChildren();

                result += iPrimaryApplicant.Clear();
                iPrimaryApplicant.ApplicantType = PlanningApplicantType.Individual;

                if (iDetailCollection != null)
                {
                    result += iDetailCollection.Clear();
                }

                if (iPlansCollection != null)
                {
                    result += iPlansCollection.Clear();
                }

                result += iPlanning.AssociatedSites.Clear();
                result += iPlanning.LinkedSites.Clear();
                result += iPlanning.Applicants.Clear();

                SaveStateValue(DATAMINERFLAG, false);

                SaveStateValue("CurrentAPType", "");
                SaveStateValue("ValuationCopied", false);

                // Tab pages are reset, then a command shows the Details tab in the browser;
                // SetActiveTab may still choose the initial tab from the stored current tab.
                TabPageState state = (TabPageState)GetStateValue("TabPageState");
                state.ResetTabPages();
                //Unable to Call webmethod from trusted assembly so Add command and then set the state variable in OnTabChanged
                result += base.Page.AddCommand(new Welririx.UI.Web.Controls.CmdShowTab(GetDecoratedName("tpApplInfo"), "Details", false));
                result += SetActiveTab(iPlanning);

                // Example: PrimarySite "P" gives "P_1" for both keys, so a later address popup
                // returning UniqueTime 1 does not reset the data-miner flag in Continue, while 2
                // does.
                PrimarySiteKey = this.PrimarySite + "_1"; // Should be initial value on clear
                LastSiteKey = PrimarySiteKey;

                this.SaveStateValue(DATAMINERFLAG, false);

                // Asset control ids are gathered in a first pass and removed in a second, so
                // ChildDelegates is not changed while the foreach walks it.
                System.Collections.ArrayList arlistChildDeleName = new System.Collections.ArrayList();
                // Clear all Asset Controls
                foreach (VisualDelegate childApplets in ChildDelegates)
                {
                    if (childApplets.AppletID.Contains("Welririx.AssetManagement.AssetControl"))
                    {
                        arlistChildDeleName.Add(childApplets.AppletID);
                    }
                }

                foreach (string childAppName in arlistChildDeleName)
                {
                    base.RemoveChild(childAppName);
                }

                // On the sites tab only the site constraints are reapplied; on other tabs the
                // address and contact child applets are reloaded with 0.
                if (((string)GetStateValue(m_CurrentTab)) == "tpgApplSites")
                {
                    ApplyConstraintOnSiteTab();
                }
                else
                {
                    // Start Show Relative Address, Address Description
                    VisualDelegate AddressAdapterApplet = FindChild("Welririx.Property.AddressFullApplet");
                    if (AddressAdapterApplet != null)
                    {
                        result += CallChildApplet(AddressAdapterApplet, "LoadAddressAdapter", 0);
                    }
                    // End Show Relative Address, Address Description
                    VisualDelegate ociDelegate = FindChild("Welririx.Resources.ContactControlApplet");
                    if (ociDelegate != null)
                    {
                        result += CallChildApplet(ociDelegate, "LoadContact", 0);
                    }
                }

                // The applicant grid is only refreshed when its tab is showing; otherwise the
                // applicant-tab constraints are applied with false.
                if (((string)GetStateValue(m_CurrentTab)) != "tpgApplApplicants")
                {
                    ApplyConstraintOnApplicantTab(false);
                }
                else
                {
                    GridState gsGrid = (GridState)GetControlValContaining("gPlanApplicantGrid");
                    if (gsGrid != null)
                    {
                        gsGrid.Refresh();
                    }
                }

                this.ClearStateValue("LastEnteredSite");
                result += ClearAllSiteInformation();

                // Re-apply the constraints on controls to ensure all controls are cleared
                APTypeChanged(iPlanning);

                // Save stays disabled after a clear until it is enabled again elsewhere.
                result += base.Page.AddCommand(new Welririx.UI.Web.Controls.CmdSetActionButtonAttribute("btnSave", true, "enabled", "false"));//SAVEDISABLED code was added;we should wait until updated save method from asset applet is invoked

                PerformToWindow = true;
            }
            catch (System.Exception ex)
            {
                OpenErrorBox(ex);
                result = Welririx.Core.Result.Success;
            }

            return result;
        }
    }
}
