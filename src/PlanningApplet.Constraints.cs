/*
 * Reads per-application-type constraint settings and applies them to the applicant, job
 * description and site tabs. It also validates a planning application against the settings marked
 * Mandatory, and provides helpers that copy plan-copy fields, show or hide links, and clear copy
 * boxes, site data, associated sites and applicants. Every constraint lookup goes through
 * GetConstraintSetting, which loads a Constraint row matched by control type and the application's
 * type key. The Apply methods and the Check methods share that source, so the screen and the
 * validation follow the same rules. Components are shared through CompList by id. Validation
 * errors go into three parallel Hashtables keyed by a running index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Property;
using Welririx.AssetManagement;
using Welririx.CDR;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Planning
{
    public partial class PlanningApplet : Welririx.CDR.CDRStartApplicationAppletBase, Welririx.CDR.ILocationBasedStartProcess
    {
        /// <summary>
        /// Find plan copy (PlanCopies) with the copy key, and update with PlanCopy 
        /// </summary>
        private Result FindAndUpdateCopy(int CopyKey)
        {
            // Only an exception changes this to an error; finding no matching copy still returns
            // Success.
            Result result = Result.Success;

            // The collection and the edited copy both come from CompList; if either is missing,
            // nothing is updated and Success is returned.
            IPlanCopyCollection copies = (IPlanCopyCollection)CompList.GetByID(m_COMPID_PLANCOPIES);
            IPlanCopy copy = (IPlanCopy)CompList.GetByID(m_COMPID_PLANCOPY);

            if (copies != null  &&  copy != null)
            {
                try
                {
                    // Every copy whose CopyNumber equals CopyKey is updated, so duplicate numbers
                    // are all overwritten with the same values.
                    foreach (IPlanCopy i in copies)
                    {
                        if (i.CommonPlanCopy.CopyNumber == CopyKey)
                        {
                            // Each field is copied only when its checkbox is ticked. Unboxing a
                            // control value that is not a bool throws InvalidCastException, which
                            // the catch below turns into an error Result.
                            if ((bool)GetControlValue("cbCopyId"))
                            {
                                i.CommonPlanCopy.CopyId = copy.CommonPlanCopy.CopyId;
                            }

                            if ((bool)GetControlValue("cbLocation"))
                            {
                                i.CommonPlanCopy.CurrentLocation.Code = copy.CommonPlanCopy.CurrentLocation.Code;

                                // The date follows the location code just copied: a non-blank code
                                // takes the edited copy's date, while a blank or all-space code
                                // resets the date to the default, so no date is left without a
                                // location.
                                if (!string.IsNullOrEmpty(i.CommonPlanCopy.CurrentLocation.Code.Trim()))
                                {
                                    i.CommonPlanCopy.CurrentLocationDateTime = copy.CommonPlanCopy.CurrentLocationDateTime;
                                }
                                else
                                {
                                    i.CommonPlanCopy.CurrentLocationDateTime = NullDefault.DateTimeDefault;
                                }
                            }

                            if ((bool)GetControlValue("cbVersion"))
                            {
                                i.CommonPlanCopy.Version = copy.CommonPlanCopy.Version;
                            }

                            if ((bool)GetControlValue("cbType"))
                            {
                                i.CommonPlanCopy.PlanCopyType.Code = copy.CommonPlanCopy.PlanCopyType.Code;
                            }
                        }
                    }
                }
                catch (Exception except)
                {
                    // The exception becomes an error Result with code 7 and ends the loop. Copies
                    // updated before the failure keep their new values.
                    result += new Result(7L, ResultSeverity.SevError, except.Message, except);
                }
            }

            return result;
        }

        /// <summary>
        /// Disables the hyperlink and make it non-clickable
        /// </summary>
        private Result DisableHyperLink(string ctlName)
        {
            Result result = Result.Success;

			// The link is hidden through its Visible attribute rather than disabled. The command
			// is queued on the Page, and its Result is merged into the return value.
			result += Page.AddCommand(new CmdSetControlAttribute(ctlName, "Visible", false));
            
            return result;
        }

        /// <summary>
        /// enable an hyperlink - make it clickable
        /// </summary>
        private Result EnableHyperLink(string ctlName)
        {
            Result result = Result.Success;

           // Mirror of DisableHyperLink: queues a command that makes the control visible again.
           result += Page.AddCommand(new CmdSetControlAttribute(ctlName, "Visible", true));
            
            return result;
        }

        /// <summary>
        /// Clear Control Values on the Copy Control
        /// </summary>
        private void ClearControlValues()
        {
			SetControlValue(("ebCopyId"), "");
			SetControlValue(("ebVersion"), "");
			SetControlValue(("ebLocation"), "");
			SetControlValue(("ebType"), "");
			SetControlValue(("ebCopyNo"), "");
			// The date box is reset to the DateTimeDefault value rather than an empty string,
			// unlike the text boxes above.
			SetControlValue(("ebLocationDate"), NullDefault.DateTimeDefault);
        }

        private Result ClearAllSiteInformation()
        {
            // Clears site data but leaves the address and asset child applets in place.
            return ClearAllSiteInformation(false);
        }

        /// <summary>
        /// Clear all site info :- Site, Asset,Parcel, Property
        /// </summary>
        private Result ClearAllSiteInformation(bool bRemoveChild)
        {
            Result result = Result.Success;

            // If the planning component is not in CompList, nothing is cleared and Success is
            // returned.
            IPlanningApplication plannningApp = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);

            if (plannningApp != null)
            {
                //Clear Asset Control
				VisualDelegate assetControlApplet = FindChildContaining("Welririx.AssetManagement.AssetControl_");
                // Casting to object makes this a reference comparison, so any overloaded == on
                // VisualDelegate is bypassed.
                if ((object)assetControlApplet != null)
                {
					// Each step assigns rather than adds to result, so the value finally returned
					// is the one from ClearLinkedLocation.
					result = CallChildApplet(assetControlApplet, "ClearAssetControl");
					if (bRemoveChild)
					{					
						// The child is removed only after it has been told to clear itself, and
						// only when bRemoveChild is true.
						RemoveChild(assetControlApplet.AppletID);
					}					
				}
               
                //Clear the Address
                VisualDelegate siteIdApplet = FindChild("Welririx.Property.AddressFullApplet");
                if ((object)siteIdApplet != null)
                {
					result = CallChildApplet(siteIdApplet, "ClearAddress");
					if (bRemoveChild)
					{					
						RemoveChild(siteIdApplet.AppletID);
					}					
				}

                //Clear Site, Asset,Parcel, Property Infos
                plannningApp.Address.Clear();
                // Address, parcel, property, asset, floor and room are all emptied together, so no
                // part of the old site is left behind.
                plannningApp.Parcel.Clear();
                plannningApp.Property.Clear();

                plannningApp.Asset.Clear();
                plannningApp.BuildingFloor.Clear();
                plannningApp.BuildingRoom.Clear();

                // Linear positions are kept in both feet and meters, so all four values are
                // zeroed.
                plannningApp.LinearFromFeet = 0;
                plannningApp.LinearFromMeters = 0;
                plannningApp.LinearToFeet = 0;
                plannningApp.LinearToMeters = 0;

                result = ClearLinkedLocation();
            }

            return result;
        }

        /// <summary>
        /// Clear All Associated sites (except linked location)
        /// </summary>
        private Result ClearAllAssocSites()
        {
            Result result = Result.Success;

            IPlanningApplication planningApp = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);

            if (planningApp != null)
            {
                // Entries to delete are first gathered into a separate collection, so that removal
                // never happens on the collection being enumerated.
                IAssociatedPropertyCollection assocSites = (IAssociatedPropertyCollection)NewComponent("Welririx.CDR.Planning.AssociatedPropertyCollection", CurrentUser);

                foreach (IAssociatedProperty i in (IAssociatedPropertyCollection)planningApp.AssociatedProperties)
                {
                    // Entries flagged as the linked location are kept; only the others are
                    // removed.
                    if (!i.isLinkedLocation)
                        assocSites.Add(i);
                }

                foreach (IAssociatedProperty i in assocSites)
                {
                    // Result is reassigned on each removal, so it reflects only the last one, or
                    // Success when nothing was removed.
                    result = planningApp.AssociatedProperties.Remove(i);
                }
            }

            return result;
        }

        /// <summary>
        /// Clear All Applicants
        /// </summary>
        private Result ClearAllApplicants()
        {
            Result result = Result.Success;

            IPlanningApplication planningApp = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);

            if (planningApp != null)
            {
                //save a local copy of all applicants
                IApplicantCollection applicants = (IApplicantCollection)NewComponent("Welririx.CDR.Planning.ApplicantCollection", CurrentUser);

                foreach (IApplicant applicant in planningApp.Applicants)
                {
                    applicants.Add(applicant);
                }

                //Remove all applicants from the CDRApplication component's applicants collection
                foreach (IApplicant applicant in applicants)
                {
                    // As in ClearAllAssocSites, only the last removal's Result is returned.
                    result = planningApp.Applicants.Remove(applicant);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns NA with Success when no lookup is made: when the Constraint component or the
        /// planning component is missing, or when the application type key is 1 or less.
        /// </summary>
        private Result GetConstraintSetting(CDRConstraintControlEnum ctl, out CDRConstraintsEnum setting)
        {
            Result result = Result.Success;

            setting = CDRConstraintsEnum.NA;

            IPlanningApplication plannningApp = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);

            // A new Constraint component is created and loaded on every call, so each lookup is a
            // separate load. The Check methods below make up to nine of these per tab.
            IConstraint constraint = (IConstraint)ServerApplication.NewComponent("Welririx.CDR.Planning.Constraint", null, CurrentUser);

            if (constraint != null  &&  plannningApp != null  &&  plannningApp.ApplicationType.ApplicationTypeKey > 1)
            {
                DBOperativeCollection filter = new DBOperativeCollection();

                // Two equality conditions: the control asked about and the current application
                // type. Together they select at most the one setting that Load reads.
                filter.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.ConstraintControlType", ComparisonOperator.Equals, ctl));
                filter.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.ApplicationTypeKey.ApplicationTypeKey", ComparisonOperator.Equals, plannningApp.ApplicationType.ApplicationTypeKey));

                result = constraint.Load(filter);

                // Only a successful load that found data sets the setting. Otherwise setting stays
                // NA and the load's Result is passed back as it is.
                if (result.IsSuccess  &&  ! result.IsNoDataFound)
                {
                    setting = constraint.Setting;
                }
            }

            return result;
        }

        private Result ApplyConstraintOnApplicantTab(bool hasTypeChanged = false)
        {
            Result result = Result.Success;
            string contactAppletID = ("Welririx.Resources.ContactControlApplet");
            string contactComIDPath = ("PrimaryApplicant.Contact.ContactKey");

            CDRConstraintsEnum setting = CDRConstraintsEnum.NA;

            // If the lookup fails, the tab is left as it is, but the account-holder setup and the
            // grid reload below still run.
            result += GetConstraintSetting(CDRConstraintControlEnum.Applicant, out setting);

            if (result != null && result.IsSuccess)
            {
                // What happens depends on whether the contact applet is already a child. If it is
                // missing, it is created; if it is present, it is reconfigured.
                VisualDelegate contactCtrlApplet = FindChild(contactAppletID);
                if ((object)contactCtrlApplet == null)
                {
                    switch (setting)
                    {
                        case CDRConstraintsEnum.Mandatory:
                            // The Mandatory and default cases add the same applet and differ only
                            // in the fifth argument: true here, false in the default case.
                            result = AddChildAppletEx((null), contactAppletID, ContactTabDecorator + "uccApplicantSwap", contactComIDPath, true, false);
                            break;

                        case CDRConstraintsEnum.Nothing:
                            // With Nothing, no contact applet is added; the swap area shows the
                            // blank page instead.
                            result += SwapView(ContactTabDecorator + "uccApplicantSwap", PagePath + "/" + "PlanApplicationBlank.ascx");
                            break;

                        default:
                            result = AddChildAppletEx((null), contactAppletID, ContactTabDecorator + "uccApplicantSwap", contactComIDPath, false, false);
                            break;
                    }
                }
                else
                {
                    switch (setting)
                    {
                        case CDRConstraintsEnum.Mandatory:
                            result += CallChildApplet(contactCtrlApplet, "SetRequired", true);
                            break;

                        case CDRConstraintsEnum.Nothing:
                            // This assignment drops the results gathered so far. The existing
                            // applet is reloaded and then covered by the blank page.
                            result = CallChildApplet(contactCtrlApplet, "LoadContact", 1);
                            result += SwapView(ContactTabDecorator + "uccApplicantSwap", PagePath + "/" + "PlanApplicationBlank.ascx");
                            break;

                        default:
                            result += CallChildApplet(contactCtrlApplet, "SetRequired", false);
                            break;
                    }
                }
            }

            // Runs regardless of the constraint outcome. Both components are fetched by their
            // fixed CompList ids.
            ICommonApplication oApp = CompList.GetById<ICommonApplication>("PlanningApplication");
            ICommonApplicant oApplicant = CompList.GetById<ICommonApplicant>("PrimaryApplicant");

            if (oApp != null && oApplicant != null)
            {
                // The applicant is linked to the application before the responsibility checkbox is
                // set up, which reads the application type.
                oApplicant.CommonApplication = oApp;
                // Set Properties baesd on checking if Billing Type is set to Single Application Acct Holder
                result += SetRespAccountHolderCheckBoxProperties(oApp.CommonApplicationType, oApplicant, RespAcctHolderCBCtrlId, hasTypeChanged);
            }
            else
                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.SevError, "PlanningApplication and or Primary Applicant component is null in ApplyConstraintOnApplicantTab()");

            // Applicant-type handling and the applicants grid reload always run last, after the
            // constraint view has been chosen.
            result += OnSelectApplicantType();
            result += LoadApplicantsGrid();

            return result;
        }

        /// <summary>
        /// Always returns Success; the control calls below are not checked.
        /// </summary>
        private Result SetEditBoxConstraint(string ctlId, CDRConstraintsEnum setting)
        {
            Result result = Result.Success;

		    switch (setting)
		    {
                case CDRConstraintsEnum.Mandatory:
                    SetControlAttribute(ctlId, "Required", true);
                    EnableControl(ctlId, true);
                    SetControlAttribute(ctlId, "Visible", true);
                    break;

                // Hidden keeps the box on screen but disabled, not required and empty.
                case CDRConstraintsEnum.Hidden:
                    SetControlAttribute(ctlId, "Required", false);
                    EnableControl(ctlId, false);
                    SetControlAttribute(ctlId, "Visible", true);
                    SetControlValue(ctlId, "");
                    break;

                // Nothing removes the box from view and also clears its value, so no stale entry
                // is posted.
                case CDRConstraintsEnum.Nothing:
                    SetControlAttribute(ctlId, "Visible", false);
                    SetControlValue(ctlId, "");
                    break;

			    // Optional, NA and any other value leave the control exactly as it was. Nothing
			    // here resets an earlier Mandatory or Hidden state.
			    default:
				    //do nothing
				    break;
		    }

            return result;
        }

        private Result ApplyConstraintOnJobDecsriptionTab()
        {
            Result result = Result.Success;

            CDRConstraintsEnum setting = CDRConstraintsEnum.NA;

            // Each pair reads one setting and applies it to its box. A failed lookup leaves
            // setting at NA, which falls to the no-change default case.
            result += GetConstraintSetting(CDRConstraintControlEnum.WorkType, out setting);
            result += SetEditBoxConstraint(GetDecoratedName("WorkTypeEditBox"), setting);

            result += GetConstraintSetting(CDRConstraintControlEnum.OccupancyType, out setting);
            result += SetEditBoxConstraint(GetDecoratedName("OccupancyTypeEditBox"), setting);

            result += GetConstraintSetting(CDRConstraintControlEnum.SqrFootage, out setting);
            result += SetEditBoxConstraint(GetDecoratedName("SquareFtEditBox"), setting);

            result += GetConstraintSetting(CDRConstraintControlEnum.Priority, out setting);
            result += SetEditBoxConstraint(GetDecoratedName("PriorityEditBox"), setting);

            result += GetConstraintSetting(CDRConstraintControlEnum.NumberOfPlans, out setting);
            result += SetEditBoxConstraint(GetDecoratedName("NoOfPlanEditBox"), setting);

            result += GetConstraintSetting(CDRConstraintControlEnum.NumberOfPages, out setting);
            result += SetEditBoxConstraint(GetDecoratedName("NoOfPgEditBox"), setting);

            result += GetConstraintSetting(CDRConstraintControlEnum.DeclaredValuation, out setting);
            result += SetEditBoxConstraint(GetDecoratedName("DeclaredValEditBox"), setting);

            result += GetConstraintSetting(CDRConstraintControlEnum.CalculatedValuation, out setting);
            result += SetEditBoxConstraint(GetDecoratedName("ebCalculatedVal"), setting);

            // The description field is handled separately because it is an HTML control, and its
            // Nothing case also touches the group box and the component.
            result += GetConstraintSetting(CDRConstraintControlEnum.DescriptionOfPlanning, out setting);

            switch (setting)
            {
                case CDRConstraintsEnum.Mandatory:
                    SetControlAttribute(GetDecoratedName("HTMLDescOfWork"), "Required", true);
					SetControlAttribute(GetDecoratedName("HTMLDescOfWork"), "Enabled", true);
					SetControlAttribute(GetDecoratedName("HTMLDescOfWork"), "Visible", true);
                    break;

                case CDRConstraintsEnum.Hidden:
                    SetControlAttribute(GetDecoratedName("HTMLDescOfWork"), "Required", false);
					SetControlAttribute(GetDecoratedName("HTMLDescOfWork"), "Enabled", false);
					SetControlAttribute(GetDecoratedName("HTMLDescOfWork"), "Visible", true);
					SetControlValue(GetDecoratedName("HTMLDescOfWork"), "");
                    break;

                case CDRConstraintsEnum.Nothing:
                    // Nothing hides the whole gbComments group rather than the HTML control. It
                    // clears Comments directly on the planning component instead of the control
                    // value.
                    SetControlAttribute(GetDecoratedName("gbComments"), "Visible", false);

                    //hide and clean DescOfWork field
                    IPlanningApplication planningApp = (IPlanningApplication)CompList.GetByID(m_CDRPlanning);

                    if (planningApp != null)
                        planningApp.Comments = "";

                    break;

                // Unlike SetEditBoxConstraint, the default case here resets the field to optional,
                // enabled and visible.
                default:
					SetControlAttribute(GetDecoratedName("HTMLDescOfWork"), "Required", false);
					SetControlAttribute(GetDecoratedName("HTMLDescOfWork"), "Enabled", true);
					SetControlAttribute(GetDecoratedName("HTMLDescOfWork"), "Visible", true);
				    break;
            }

            return result;
        }

        //apply the constraint setting to all grids
        private Result ApplyConstraintOnSiteTab()
        {
            Result result = Result.Success;

            CDRConstraintsEnum setting = CDRConstraintsEnum.NA;

            // The site type dropdown is reset to PrimarySite before the primary-site constraint is
            // applied.
            if (GetDecoratedName("ddbSiteType") != null)
                SetControlValue(GetDecoratedName("ddbSiteType"), PrimarySite);

            // Primary Site
            result = GetConstraintSetting(CDRConstraintControlEnum.PrimarySite, out setting);

            if (result.IsSuccess)
            {
                switch (setting)
                {
                    case CDRConstraintsEnum.Mandatory:
                        {
							// When the address applet exists, it is told whether it is required.
							// When it does not, SwapInfoControl is given the setting, and its
							// outcome is not added to result.
							VisualDelegate sites = FindChild("Welririx.Property.AddressFullApplet");

							if (sites != null)
								result += CallChildApplet(sites, "SetRequired", true);
							else
								SwapInfoControl(setting);

							result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ddbSiteType"), "Visible", true));
						}

						break;

					case CDRConstraintsEnum.Nothing:
						// Nothing removes the site child applets as well as clearing the data,
						// then shows the blank page and hides the dropdown.
						result += ClearAllSiteInformation(true);
						result += SwapView(SiteTabDecorator + "ctlInfo", PagePath + "/" + "PlanDetailBlankPage.ascx");
						result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ddbSiteType"), "Visible", false));
						break;

					default:
						{
							VisualDelegate sites = FindChild("Welririx.Property.AddressFullApplet");

							if (sites != null)
								result += CallChildApplet(sites, "SetRequired", false);
							else
								SwapInfoControl(setting);
						}
						
						break;
                }
            }


            // Associated sites
            CDRConstraintsEnum assocSetting = CDRConstraintsEnum.NA;
            // Result is reassigned again, so a primary-site outcome is not carried into the
            // associated-site step.
            result = GetConstraintSetting(CDRConstraintControlEnum.AssocSite, out assocSetting);
            // The grid's saved state is used when available. Otherwise the settings are applied to
            // the Grid control found on the page.
            GridState gridAssocSites = (GridState)GetControlValue(GetDecoratedName("grAssocProp"));

            if (result.IsSuccess)
            {
                if (gridAssocSites != null)
                {
                    switch (assocSetting)
                    {
                        // Hidden makes the associated-site grid read-only; every other setting,
                        // including NA, allows add, edit and delete.
                        case CDRConstraintsEnum.Hidden:
                            gridAssocSites.CanAdd = false;
                            gridAssocSites.CanEdit = false;
                            gridAssocSites.CanDelete = false;
                            break;

                        case CDRConstraintsEnum.Mandatory:
                        case CDRConstraintsEnum.Optional:
                        default:
                            gridAssocSites.CanAdd = true;
                            gridAssocSites.CanEdit = true;
                            gridAssocSites.CanDelete = true;
                            break;
                    }

                    // Only the saved-state path refreshes the grid. The control path just sets the
                    // flags.
                    result += gridAssocSites.Refresh(true);
                }
                else
                {
                    Grid assocSitesGrid = FindControl<Grid>(GetDecoratedName("grAssocProp"));

                    if (assocSitesGrid != null)
                    {
                        switch (assocSetting)
                        {
                            case CDRConstraintsEnum.Hidden:
                                assocSitesGrid.CanAdd = false;
                                assocSitesGrid.CanEdit = false;
                                assocSitesGrid.CanDelete = false;
                                break;

                            case CDRConstraintsEnum.Mandatory:
                            case CDRConstraintsEnum.Optional:
                            default:
                                assocSitesGrid.CanAdd = true;
                                assocSitesGrid.CanEdit = true;
                                assocSitesGrid.CanDelete = true;
                                break;
                        }
                    }
                }
            }

			// Both site grids are reloaded whether or not the lookups succeeded.
			result += LoadSitesGrids();

            return result;
        }

        #region validation

        /// <summary>
        /// Validation error kinds. The Check methods in this file use only ConstraintError,
        /// PrimarySiteError and AssociatedSiteError.
        /// </summary>
        public enum eValidationErrors
        {
            ApplicantError,
            ApplicantNameError,
            ApplicantAddrError,
            PrimarySiteError,
            AssociatedSiteError,
            CopiesError,
            TrackNumberErrorIssuedLessThan,
            TrackNumberInvalidRange,
            TrackNumberSelectBeginning,
            TrackNumberEmpty,
            BeginningHasSelectError,
            ConstraintError,
            ContactInvalidError,
            ApplicantAddressMandatory,
            ApplicantNameMandatory,
            ApplicationLimitReached,
            ApplicationTypeError,
            GrantingBodyError,
            PlanningError,
            SubmitPlanningOnApproved,
            PlanningIssued,
            TrackNumberIssuedSelected,
            TrackNumberIssuedInvalidIssued,
            ContactRequired,
            ContactNameReqd,
            ContactPhoneReqd,
            ContactEmailReqd,
            AgencyError,
            ApplicationError
        }

        /// <summary>
        /// The array holds three parallel Hashtables keyed by the same index: error kind at 0,
        /// message at 1, description at 2. Hashtable.Add throws ArgumentException on a duplicate
        /// key, so ndx must be unused in all three. Callers start from the count of table 0; for
        /// example, two earlier errors give a first index of 2.
        /// </summary>
        private void AddToValidationList(Hashtable[] ValidationErrorList, int ndx, eValidationErrors error, string msg, string desc)
        {
            ValidationErrorList[0].Add(ndx, (object)error);
            ValidationErrorList[1].Add(ndx, msg);
            ValidationErrorList[2].Add(ndx, desc);
        }


        /// <summary>
        /// Check Constraint on Job Description Tab
        /// </summary>
        private bool CheckConstraintOnJobDecsriptionTab(Hashtable[] ValidationErrorList, IPlanningApplication oPlan, ref Result res)
        {
            bool result = true;

            CDRConstraintsEnum setting = CDRConstraintsEnum.NA;

            // New entries continue after any errors already listed by other checks.
            int errNdx = ValidationErrorList[0].Count;

            // res gathers every lookup, and each check is gated on res.IsSuccess as it stands at
            // that point.
            res += GetConstraintSetting(CDRConstraintControlEnum.WorkType, out setting);

            // An error is added only when the type is Mandatory and the code is empty. For
            // example, a Mandatory setting with WorkType code "" adds an entry and returns false.
            if (res.IsSuccess && (setting == CDRConstraintsEnum.Mandatory && oPlan.WorkType.Code.Length <= 0))
            {
                string errMsg = "Work Type is required";

                if (ValidationErrorList != null)
                {
                    AddToValidationList(ValidationErrorList, errNdx++, eValidationErrors.ConstraintError, errMsg, "");
                    result = false;
                }
            }

            res += GetConstraintSetting(CDRConstraintControlEnum.OccupancyType, out setting);

            if (res.IsSuccess && (setting == CDRConstraintsEnum.Mandatory && oPlan.OccupancyType.Code.Length <= 0))
            {
                string errMsg = "Occupancy Type is required";

                if (ValidationErrorList != null)
                {
                    AddToValidationList(ValidationErrorList, errNdx++, eValidationErrors.ConstraintError, errMsg, "");
                    result = false;
                }
            }

            res += GetConstraintSetting(CDRConstraintControlEnum.SqrFootage, out setting);

            // Zero or a negative area counts as missing when Square footage is Mandatory.
            if (res.IsSuccess && (setting == CDRConstraintsEnum.Mandatory && !(oPlan.BuildingArea > 0)))
            {
                string errMsg = "Square footage is required";

                if (ValidationErrorList != null)
                {
                    AddToValidationList(ValidationErrorList, errNdx++, eValidationErrors.ConstraintError, errMsg, "");
                    result = false;
                }
            }

            res += GetConstraintSetting(CDRConstraintControlEnum.Priority, out setting);

            if (res.IsSuccess && (setting == CDRConstraintsEnum.Mandatory && oPlan.Priority.Code.Length <= 0))
            {
                string errMsg = "Priority is required";

                if (ValidationErrorList != null)
                {
                    AddToValidationList(ValidationErrorList, errNdx++, eValidationErrors.ConstraintError, errMsg, "");
                    result = false;
                }
            }

            res += GetConstraintSetting(CDRConstraintControlEnum.NumberOfPlans, out setting);

            // A count of 0 or less counts as missing.
            if (res.IsSuccess && (setting == CDRConstraintsEnum.Mandatory && oPlan.NumberOfPlans <= 0))
            {
                string errMsg = "Number of Plannings is required";

                if (ValidationErrorList != null)
                {
                    AddToValidationList(ValidationErrorList, errNdx++, eValidationErrors.ConstraintError, errMsg, "");
                    result = false;
                }
            }

            res += GetConstraintSetting(CDRConstraintControlEnum.NumberOfPages, out setting);

            if (res.IsSuccess && (setting == CDRConstraintsEnum.Mandatory && oPlan.NumberOfPages <= 0))
            {
                string errMsg = "Number of Pages is required";

                if (ValidationErrorList != null)
                {
                    AddToValidationList(ValidationErrorList, errNdx++, eValidationErrors.ConstraintError, errMsg, "");
                    result = false;
                }
            }

            res += GetConstraintSetting(CDRConstraintControlEnum.DeclaredValuation, out setting);

            // The decimal valuation must be strictly above zero; 0.0 counts as missing.
            if (res.IsSuccess && (setting == CDRConstraintsEnum.Mandatory && !(oPlan.DeclaredValuation > 0.0M)))
            {
                string errMsg = "Declared Valuation is required";

                if (ValidationErrorList != null)
                {
                    AddToValidationList(ValidationErrorList, errNdx++, eValidationErrors.ConstraintError, errMsg, "");
                    result = false;
                }
            }

            res += GetConstraintSetting(CDRConstraintControlEnum.CalculatedValuation, out setting);

            if (res.IsSuccess && (setting == CDRConstraintsEnum.Mandatory && !(oPlan.CalculatedValuation > 0.0M)))
            {
                string errMsg = "Calculated Valuation is required";

                if (ValidationErrorList != null)
                {
                    AddToValidationList(ValidationErrorList, errNdx++, eValidationErrors.ConstraintError, errMsg, "");
                    result = false;
                }
            }

            res += GetConstraintSetting(CDRConstraintControlEnum.DescriptionOfPlanning, out setting);

            // Comments are trimmed, so a description made only of spaces counts as missing.
            if (res.IsSuccess && (setting == CDRConstraintsEnum.Mandatory && oPlan.Comments.Trim() == ""))
            {
                string errMsg = "Description of planning is required";

                if (ValidationErrorList != null)
                {
                    AddToValidationList(ValidationErrorList, errNdx++, eValidationErrors.ConstraintError, errMsg, "");
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Check Constraint on Applicant Tab
        /// </summary>
        private bool CheckConstraintOnApplicantTab(Hashtable[] ValidationErrorList, IPlanningApplication oPlan, ref Result res)
        {
            bool result = true;

            CDRConstraintsEnum setting = CDRConstraintsEnum.NA;

            int errNdx = ValidationErrorList[0].Count;

            // This check runs only under the billing licence and does not depend on any
            // constraint. The first applicant flagged IsRespAccountHolder satisfies it; with none
            // flagged, a localized error is added.
            if (CurrentUser.HasPurchasedServerLicense("CDR Billing"))
            {
                IApplicant oApp = null;

                oApp = oPlan.Applicants.Cast<IApplicant>()
                    .FirstOrDefault(x => x.IsRespAccountHolder == true);

                if (oApp == null)
                {
                    string errMsg = LoadLocalString("AccountHolderRequired", GetType().BaseType);
                    AddToValidationList(ValidationErrorList, errNdx++, eValidationErrors.ConstraintError, errMsg, "");
                    result = false;
                }

            }

            res += GetConstraintSetting(CDRConstraintControlEnum.Applicant, out setting);

            if (res != null && res.IsSuccess)
            {
                if (setting == CDRConstraintsEnum.Mandatory && oPlan.Applicants.Count <= 0)
                {
                    string errMsg = "";

                    // The message comes from the localized resources, with the English text used
                    // only when the resource is not found.
                    Result loadResult = LoadLocalString(ref errMsg, "ReqdApplicant");
                    if (loadResult.IsNoDataFound)
                        errMsg = "Applicant is required";

                    // errNdx is not incremented here because this is the last entry this method
                    // can add.
                    AddToValidationList(ValidationErrorList, errNdx, eValidationErrors.ConstraintError, errMsg, "");
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Check Constraint on Site Tab
        /// </summary>
        private bool CheckConstraintOnSiteTab(Hashtable[] ValidationErrorList, IPlanningApplication oPlan, ref Result res)
        {
            bool result = true;

            CDRConstraintsEnum setting = CDRConstraintsEnum.NA;
            CDRConstraintsEnum assocSetting = CDRConstraintsEnum.NA;

            int errNdx = ValidationErrorList[0].Count;

            //primary site
            res += GetConstraintSetting(CDRConstraintControlEnum.PrimarySite, out setting);

            // The primary site counts as missing only when all four keys are 1 or less. Any one
            // real key is enough: for example, AddressKey 1 with ParcelKey 57 passes.
            if (res.IsSuccess && (setting == CDRConstraintsEnum.Mandatory && oPlan.Address.AddressKey <= 1 &&
                            oPlan.Asset.AssetKey <= 1 && oPlan.Parcel.ParcelKey <= 1 && oPlan.Property.PropertyKey <= 1))
            {
                string errMsg = "";

                Result loadResult = LoadLocalString(ref errMsg, "ReqdPrimarySite");

                if (loadResult.IsNoDataFound)
                    errMsg = "Primary Site is required";

                AddToValidationList(ValidationErrorList, errNdx++, eValidationErrors.PrimarySiteError, errMsg, "");
                result = false;
            }

            //associated sites
            res += GetConstraintSetting(CDRConstraintControlEnum.AssocSite, out assocSetting);

            // When associated sites are Mandatory, at least one associated site must be present.
            if (res.IsSuccess && (assocSetting == CDRConstraintsEnum.Mandatory && oPlan.AssociatedSites.Count <= 0))
            {
                string errMsg = "";

                Result loadResult = LoadLocalString(ref errMsg, "ReqdAssocSite");

                if (loadResult.IsNoDataFound)
                    errMsg = "Associated Site is required";

                // errNdx is used without incrementing because no further entry follows.
                AddToValidationList(ValidationErrorList, errNdx, eValidationErrors.AssociatedSiteError, errMsg, "");
                result = false;
            }

            return result;
        }

    } // PlanningApplet

    #endregion validation
}
