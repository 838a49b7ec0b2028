/*
 * Applies the current user's access rights and the configured milestone constraints to six areas
 * of the planning application viewer: fees, bonds, job description, applicants, sites and
 * employees. Each area method looks up the same application component in CompList by m_APPL and
 * reads its application type name and current status code. It then checks rights keyed by both
 * values before changing controls found through FindControl, mostly under names built by
 * GetDecoratedName. The job description and sites areas also call GetConstraint, which reads the
 * constraint configured for the current process state and falls back to Optional. Each method
 * starts from a successful Result, and controls that are not found are skipped rather than
 * reported.
 */
#region Using Directives
using System;
using Welririx.Core.Business;
using System.Linq;
using Welririx.Core;
using Welririx.CDR;

using Welririx.UI.Web.Controls;
using Welririx.CDR.Planning;
#endregion Using Directives
namespace Welririx.CDR.Planning
{
	#region Class PlanApplicationViewerApplet

	public partial class PlanApplicationViewerApplet : ApplicationViewerBaseApplet
	{
        #region SetAccessOnFeesArea
        /// <summary>
        /// Enables or disables the fee action links, sets the add and edit rights on the all-fees
        /// grid, and shows or hides three fee grids. If the application is not in CompList, no
        /// control is touched and success is returned.
        /// </summary>
        protected override Result SetAccessOnFeesArea()
        {
            Result l_result = Result.Success;
            // Starts empty so the variable still holds a string when the application component is
            // absent.
            string applicationType = string.Empty;

            IPlanningApplication _compPlanningApplication = (IPlanningApplication)base.CompList.GetByID(m_APPL);
            if (_compPlanningApplication != null)
            {
                // The application type name becomes a path segment in every right checked below,
                // so each application type carries its own set of fee rights.
                applicationType = _compPlanningApplication.ApplicationType.ApplicationType;
            }

            // Control the access for section 1: Payment information
            // Planning's control on accessing the fee area
            // If the application type is not null, then we can proceed with respecting new access rules
            if ( _compPlanningApplication != null && applicationType != null )
            {
                bool bCanPayFees;
                // Two rights paths are passed: one under the application type and one under the
                // current status code. With type T and status S, Pay Fees checks
                // "CDR/Planning/Application Types/T/Application/View Application/View Fees/Pay
                // Fees" and "CDR/Planning/Status Codes/Application/View Application/View Fees/Pay
                // Fees/Status/S".
                bCanPayFees = base.CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + applicationType + "/Application/View Application/View Fees/Pay Fees", "CDR/Planning/Status Codes/Application/View Application/View Fees/Pay Fees/Status/" + _compPlanningApplication.PlanApplicationStatus.Code);
                // The right is applied as the link label's InfoViewerEnabled attribute, so the
                // link stays on the page and only its enabled state follows the right.
                base.SetControlAttribute(GetDecoratedName("labelActFeesPayFeesLink"), "InfoViewerEnabled", "InfoViewerEnable", bCanPayFees);

                bool bCanRefundFees;
                bCanRefundFees = base.CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + applicationType + "/Application/View Application/View Fees/Refund Fees", "CDR/Planning/Status Codes/Application/View Application/View Fees/Refund Fees/Status/" + _compPlanningApplication.PlanApplicationStatus.Code);
                base.SetControlAttribute(GetDecoratedName("labelActFeesRefundFeeLink"), "InfoViewerEnabled", "InfoViewerEnable", bCanRefundFees);


                // Control the access for section 2: Maintenance options 
                Grid grdAllFees = (Grid)FindControl("gAllFees");
                // The all-fees grid is looked up by its plain ID, without GetDecoratedName. When
                // it is absent, its add and edit flags are simply not set.
                if (grdAllFees != null)
                {
                    // HasAccess takes the path as separate segments, with m_COMPID_Application
                    // placed after the type name. The type-level and status-level checks are
                    // joined with &&, so both must pass for the grid to allow adding.
                    grdAllFees.CanAdd = base.CurrentUser.HasAccess("CDR", "Planning", "Application Types", applicationType, m_COMPID_Application, "View Application", "View Fees", "Add") &&
                                       base.CurrentUser.HasAccess("CDR", "Planning", "Status Codes", m_COMPID_Application, "View Application", "View Fees", "Add", "Status", _compPlanningApplication.PlanApplicationStatus.Code);
                    // Editing rows in the grid is governed by the "Adjust Fees" right, not by a
                    // separate edit right.
                    grdAllFees.CanEdit = base.CurrentUser.HasAccess("CDR", "Planning", "Application Types", applicationType, m_COMPID_Application, "View Application", "View Fees", "Adjust Fees") &&
                                         base.CurrentUser.HasAccess("CDR", "Planning", "Status Codes", m_COMPID_Application, "View Application", "View Fees", "Adjust Fees", "Status", _compPlanningApplication.PlanApplicationStatus.Code);
                }

                // Control the access for section 2: Maintenance options
                bool bCanRecalFees;
                // Same type-plus-status pattern, keyed on "Recalculate Fees", for the recalculate
                // link in the maintenance section.
                bCanRecalFees = base.CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + applicationType + "/Application/View Application/View Fees/Recalculate Fees", "CDR/Planning/Status Codes/Application/View Application/View Fees/Recalculate Fees/Status/" + _compPlanningApplication.PlanApplicationStatus.Code);
                base.SetControlAttribute(GetDecoratedName("labelMaintRecalcFeeLink"), "InfoViewerEnabled", "InfoViewerEnable", bCanRecalFees);

                bool bCanWaive;
                // Same pattern, keyed on "Waive Fees", for the waive link.
                bCanWaive = base.CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + applicationType + "/Application/View Application/View Fees/Waive Fees", "CDR/Planning/Status Codes/Application/View Application/View Fees/Waive Fees/Status/" + _compPlanningApplication.PlanApplicationStatus.Code);
                base.SetControlAttribute(GetDecoratedName("labelMaintWaiveFeeLink"), "InfoViewerEnabled", "InfoViewerEnable", bCanWaive);

                // Control the access for section 3: Act/Refund fees 
                // Refund Overpayment
                bool bCanRefundOverpayment;
                // Same pattern, keyed on "Refund Overpayment", for the refund-overpayment link.
                bCanRefundOverpayment = base.CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + applicationType + "/Application/View Application/View Fees/Refund Overpayment", "CDR/Planning/Status Codes/Application/View Application/View Fees/Refund Overpayment/Status/" + _compPlanningApplication.PlanApplicationStatus.Code);
                base.SetControlAttribute(GetDecoratedName("labelActFeesRefundOverpaymentLink"), "InfoViewerEnabled", "InfoViewerEnable", bCanRefundOverpayment);

                // Transfer Overpayment
                bool bCanTransferOverpayment;
                // Same pattern, keyed on "Transfer Overpayment", for the transfer link.
                bCanTransferOverpayment = base.CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + applicationType + "/Application/View Application/View Fees/Transfer Overpayment", "CDR/Planning/Status Codes/Application/View Application/View Fees/Transfer Overpayment/Status/" + _compPlanningApplication.PlanApplicationStatus.Code);
                base.SetControlAttribute(GetDecoratedName("labelActFeesTransferOverpaymentLink"), "InfoViewerEnabled", "InfoViewerEnable", bCanTransferOverpayment);

                //View All Deposit Accounts
                bool bCanViewAllDepositAccounts;
                // The type path for this link ends in "View Fees/View Fees/View Fees", and the
                // status path uses the "View" action, not a deposit-specific action.
                bCanViewAllDepositAccounts = base.CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + applicationType + "/Application/View Application/View Fees/View Fees/View Fees", "CDR/Planning/Status Codes/Application/View Application/View Fees/View/Status/" + _compPlanningApplication.PlanApplicationStatus.Code);
                // This control name is built by prefixing DecoratorTabPane, whereas the
                // neighbouring links use GetDecoratedName.
                base.SetControlAttribute(base.DecoratorTabPane + "labelActFeesViewAllDepositsLink", "InfoViewerEnabled", "InfoViewerEnable", bCanViewAllDepositAccounts);

                //Refund Deposits
                bool bCanRefundDeposits;
                // Same pattern, keyed on "Refund Deposits".
                bCanRefundDeposits = base.CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + applicationType + "/Application/View Application/View Fees/Refund Deposits", "CDR/Planning/Status Codes/Application/View Application/View Fees/Refund Deposits/Status/" + _compPlanningApplication.PlanApplicationStatus.Code);
                base.SetControlAttribute(GetDecoratedName("labelActFeesRefundDepositsLink"), "InfoViewerEnabled", "InfoViewerEnable", bCanRefundDeposits);

                //Clear Deposits
                bool bCanClearDeposits;
                // Same pattern, keyed on "Clear Deposits".
                bCanClearDeposits = base.CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + applicationType + "/Application/View Application/View Fees/Clear Deposits", "CDR/Planning/Status Codes/Application/View Application/View Fees/Clear Deposits/Status/" + _compPlanningApplication.PlanApplicationStatus.Code);
                base.SetControlAttribute(GetDecoratedName("labelActFeesClearDepositsLink"), "InfoViewerEnabled", "InfoViewerEnable", bCanClearDeposits);

                //Reverse last payment
                bool bCanReverseLastPayment;
                // Same pattern, keyed on "Reverse Last Payment".
                bCanReverseLastPayment = base.CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + applicationType + "/Application/View Application/View Fees/Reverse Last Payment", "CDR/Planning/Status Codes/Application/View Application/View Fees/Reverse Last Payment/Status/" + _compPlanningApplication.PlanApplicationStatus.Code);
                base.SetControlAttribute(GetDecoratedName("labelReverseLastPaymentLink"), "InfoViewerEnabled", "InfoViewerEnable", bCanReverseLastPayment);

                //Void Last Payment
                bool bCanVoidLastPayment;
                // The void link is keyed on the "Void Payment" right.
                bCanVoidLastPayment = base.CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + applicationType + "/Application/View Application/View Fees/Void Payment", "CDR/Planning/Status Codes/Application/View Application/View Fees/Void Payment/Status/" + _compPlanningApplication.PlanApplicationStatus.Code);
                base.SetControlAttribute(GetDecoratedName("labelVoidLastPaymentLink"), "InfoViewerEnabled", "InfoViewerEnable", bCanVoidLastPayment);


                // If Auto confirmation is on, make the "Confirm Payment" invisible
                if (l_result.IsSuccess)
                {
                    // A template setup component is created on each call, under the current user.
                    // If it cannot be created, the confirm link keeps its visibility.
                    ITemplateSetup templateSetup = (ITemplateSetup)ServerApplication.NewComponent("Welririx.CDR.TemplateSetup", null, CurrentUser);
                    if (templateSetup != null)
                    {
                        // Keying by the planning product family loads the planning template
                        // settings before the auto-confirmation flag is read.
                        templateSetup.PrimaryKey = CDRProductFamily.PLANNING;

                        // The load result is added into l_result, so a failed load becomes part of
                        // what this method returns.
                        l_result += templateSetup.LoadByKey();

                        // The link is hidden only when the load succeeded, found a row and has
                        // automatic confirmation on. When no data is found, the link stays
                        // visible.
                        if (l_result.IsSuccess && !l_result.IsNoDataFound && templateSetup.IsAutomaticConfirmationOn)
                            l_result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("labelConfirmPaymentLink"), "Visible", false));
                    }
                }

                //Control the access for "Confirm payment" link
                bool bCanConfirmPayment;
                // Enablement is set from the right whether or not the link was hidden above,
                // because visibility and InfoViewerEnabled are separate attributes.
                bCanConfirmPayment = base.CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + applicationType + "/Application/View Application/View Fees/Confirm Payment", "CDR/Planning/Status Codes/Application/View Application/View Fees/Confirm Payment/Status/" + _compPlanningApplication.PlanApplicationStatus.Code);
                base.SetControlAttribute(GetDecoratedName("labelConfirmPaymentLink"), "InfoViewerEnabled", "InfoViewerEnable", bCanConfirmPayment);

                // Control the access whether Fee Transactions Grid "Fee Transactions > View Fee Transactions > View"(access) is visible or not
                bool bCanViewFeeTransactionsAccess = false;
                // The grid's visibility is set only when the grid exists. The flag stays false
                // unless both the type-level "View Fee Transactions" right and the status-level
                // "View" right pass.
                Grid gridFeeTransactions = (Grid)FindControl(GetDecoratedName("gFeeTransactions"));
                if (gridFeeTransactions != null)
                {
                    if (base.CurrentUser.HasAccess("CDR", "Planning", "Application Types", applicationType, m_COMPID_Application, "View Application", "View Fees", "View Fee Transactions", "View Fee Transactions"))
                    {
                        if (base.CurrentUser.HasAccess("CDR", "Planning", "Status Codes", m_COMPID_Application, "View Application", "View Fees", "View Fee Transactions", "View", "Status", _compPlanningApplication.PlanApplicationStatus.Code))
                        {
                            bCanViewFeeTransactionsAccess = true;
                        }
                    }
                    gridFeeTransactions.Visible = bCanViewFeeTransactionsAccess;
                }

                // Control the access whether Deposit Accounts Grid "Fee Deposits > View Fee Deposits > View"(access) is visible or not
                bCanViewFeeTransactionsAccess = false;
                // The flag was reset to false just before this reuse. Without that reset, a true
                // value left from the transactions grid would show the deposit grid even without
                // deposit rights.
                gridFeeTransactions = (Grid)FindControl(GetDecoratedName("gDepositAccts"));
                if (gridFeeTransactions != null)
                {
                    if (base.CurrentUser.HasAccess("CDR", "Planning", "Application Types", applicationType, m_COMPID_Application, "View Application", "View Fees", "View Fee Deposits", "View Fee Deposits"))
                    {
                        if (base.CurrentUser.HasAccess("CDR", "Planning", "Status Codes", m_COMPID_Application, "View Application", "View Fees", "View Fee Deposits", "View", "Status", _compPlanningApplication.PlanApplicationStatus.Code))
                        {
                            bCanViewFeeTransactionsAccess = true;
                        }
                    }
                    gridFeeTransactions.Visible = bCanViewFeeTransactionsAccess;
                }

                // Control the access whether Payment Files Grid "Fee Payment > View Fee Payments > View"(access) is visible or not
                bCanViewFeeTransactionsAccess = false;
                // Same reset-and-check pattern as the two grids above, here for the payments grid
                // with "View Fee Payments".
                gridFeeTransactions = (Grid)FindControl(GetDecoratedName("gFeePayments"));
                if (gridFeeTransactions != null)
                {
                    if (base.CurrentUser.HasAccess("CDR", "Planning", "Application Types", applicationType, m_COMPID_Application, "View Application", "View Fees", "View Fee Payments", "View Fee Payments"))
                    {
                        if (base.CurrentUser.HasAccess("CDR", "Planning", "Status Codes", m_COMPID_Application, "View Application", "View Fees", "View Fee Payments", "View", "Status", _compPlanningApplication.PlanApplicationStatus.Code))
                        {
                            bCanViewFeeTransactionsAccess = true;
                        }
                    }
                    gridFeeTransactions.Visible = bCanViewFeeTransactionsAccess;
                }
            }

            // Returns success unless adding the template-setup load or the hide command produced a
            // failure.
            return l_result;
        }
        #endregion

        #region SetAccessOnBondsArea
        /// <summary>
        /// This function controls the access for "Bonds" Area.
        /// </summary>
        /// <returns></returns>
        Result SetAccessOnBondsArea()
        {
            // Sets the bonds grid's add, delete and visibility from type-plus-status rights. If
            // the application is not in CompList, nothing changes.
            Result l_result = Result.Success;
            string applicationType = string.Empty; 
            bool bCanViewBonds = false;

            IPlanningApplication _compPlanningApplication = (IPlanningApplication)base.CompList.GetByID(m_APPL);
            if (_compPlanningApplication != null)
            {
                applicationType = _compPlanningApplication.ApplicationType.ApplicationType; 
            }
            // Control the access for the Bond Section
            if (_compPlanningApplication != null && applicationType != null)
            {
                // The view right is computed even when the grid is missing, but it is only used
                // for the grid's visibility.
                Grid grdBonds = (Grid)FindControl(GetDecoratedName("grBonds"));

                //Check the access "Bonds > View Bonds > View Bonds" [Maintain]
                bCanViewBonds = base.CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + applicationType + "/Application/View Application/View Bonds/View Bonds", "CDR/Planning/Status Codes/Application/View Application/View Bonds/View/Status/" + _compPlanningApplication.PlanApplicationStatus.Code);

                // The rights paths end in "Add", "Delete" and, for the status path, "View". No
                // edit right is applied, so the grid's CanEdit keeps whatever value it already
                // has.
                if (grdBonds != null)
                {
                    // Grid is ADD if and only if access option "Bonds > View Bonds > Add" and applicationStatus=add are TRUE
                    grdBonds.CanAdd = base.CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + applicationType + "/Application/View Application/View Bonds/Add", "CDR/Planning/Status Codes/Application/View Application/View Bonds/Add/Status/" + _compPlanningApplication.PlanApplicationStatus.Code);

                    // Grid is DELETE if and only if access option "Bonds > View Bonds > Delete" and applicationStatus=delete are TRUE
                    grdBonds.CanDelete = base.CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + applicationType + "/Application/View Application/View Bonds/Delete", "CDR/Planning/Status Codes/Application/View Application/View Bonds/Delete/Status/" + _compPlanningApplication.PlanApplicationStatus.Code);

                    // Grid is VISIBLE if and only if access option "Bonds > View Bonds > View" andapplicationStatus=view are TRUE
                    grdBonds.Visible = bCanViewBonds;
                }
            }
            // No step in this method changes the result, so it always returns success.
            return l_result;
        }
        #endregion SetAccessOnBondsArea
        #region SetAccessOnJobDescriptionArea
        // Planning Configuration Tool: [Application Requirements] now controls Job Description fields
        private CDRConstraintsEnum GetConstraint(int milestoneKey, CDRConstraintControlEnum control)
        {
            // Optional is the fallback when the current process state has no constraint for the
            // requested control.
            CDRConstraintsEnum access = CDRConstraintsEnum.Optional;

            // Reads the constraint collection for the given milestone key and keeps the first
            // entry whose control type matches. If more than one entry matches, later ones are
            // ignored.
            IConstraint constraint = (from x in GetConstraints<IConstraintCollection>(milestoneKey).Cast<IConstraint>()
                                      where x.ConstraintControlType == control
                                      select x).FirstOrDefault();

            if (constraint != null)
            {
                // The configured setting, such as Hidden, Mandatory or ReadOnly, replaces the
                // Optional default.
                access = constraint.Setting;
            }

            return access;
        }

        /// <summary>
        /// This function controls the access for "Job Description" Area.
        /// </summary>
        /// <returns></returns>
        Result SetAccessOnJobDescriptionArea()
        {
            Result l_result = Result.Success;
            // Only the process state is read here; the application type and status code play no
            // part in the job description area.
            IPlanningApplication _compPlanningApplication = (IPlanningApplication)base.CompList.GetByID(m_APPL);

            #region Planning Configuration Tool: [Application Requirements] now controls Job Description fields

            // Constraints apply only once the process state key is above 1. At key 1 or below, all
            // job description fields keep their default visibility and required flags.
            if (_compPlanningApplication != null && _compPlanningApplication.ProcessState.ProcessStateKey > 1)
            {
                // For example, with process state key 3 and a Hidden work-type constraint, both
                // the work type box and its description box are hidden.
                CDRConstraintsEnum access = this.GetConstraint(_compPlanningApplication.ProcessState.ProcessStateKey, CDRConstraintControlEnum.ApplicationWorkType);

                if (access == CDRConstraintsEnum.Hidden)
                {
                    // Each box is null-checked on its own, so a missing description box does not
                    // stop the code box from being hidden.
                    EditBox ebWorkType = (EditBox)this.FindControl(GetDecoratedName("ebWorkType"));

                    if (ebWorkType != null)
                    {
                        ebWorkType.Visible = false;
                    }

                    EditBox ebWorkTypeDesc = (EditBox)this.FindControl(GetDecoratedName("ebWorkTypeDesc"));

                    if (ebWorkTypeDesc != null)
                    {
                        ebWorkTypeDesc.Visible = false;
                    }
                }
                else if (access == CDRConstraintsEnum.Mandatory)
                {
                    // Mandatory marks only the code box as required; the description box is left
                    // as is. Settings other than Hidden and Mandatory leave both unchanged.
                    EditBox ebWorkType = (EditBox)this.FindControl(GetDecoratedName("ebWorkType"));

                    if (ebWorkType != null)
                    {
                        ebWorkType.Required = true;
                    }
                }

                // Occupancy type follows the same Hidden/Mandatory handling as work type,
                // including hiding its description box.
                access = this.GetConstraint(_compPlanningApplication.ProcessState.ProcessStateKey, CDRConstraintControlEnum.ApplicationOccupancyType);

                if (access == CDRConstraintsEnum.Hidden)
                {
                    EditBox ebOccupancyType = (EditBox)this.FindControl(GetDecoratedName("ebOccupancyType"));

                    if (ebOccupancyType != null)
                    {
                        ebOccupancyType.Visible = false;
                    }

                    EditBox ebOccupancyTypeDesc = (EditBox)this.FindControl(GetDecoratedName("ebOccupancyTypeDesc"));

                    if (ebOccupancyTypeDesc != null)
                    {
                        ebOccupancyTypeDesc.Visible = false;
                    }
                }
                else if (access == CDRConstraintsEnum.Mandatory)
                {
                    EditBox ebOccupancyType = (EditBox)this.FindControl(GetDecoratedName("ebOccupancyType"));

                    if (ebOccupancyType != null)
                    {
                        ebOccupancyType.Required = true;
                    }
                }

                // Building area has a single box and no description box, so Hidden hides just that
                // box.
                access = this.GetConstraint(_compPlanningApplication.ProcessState.ProcessStateKey, CDRConstraintControlEnum.ApplicationBuildingArea);

                if (access == CDRConstraintsEnum.Hidden)
                {
                    EditBox ebBuildingArea = (EditBox)this.FindControl(GetDecoratedName("ebBuildingArea"));

                    if (ebBuildingArea != null)
                    {
                        ebBuildingArea.Visible = false;
                    }
                }
                else if (access == CDRConstraintsEnum.Mandatory)
                {
                    EditBox ebBuildingArea = (EditBox)this.FindControl(GetDecoratedName("ebBuildingArea"));

                    if (ebBuildingArea != null)
                    {
                        ebBuildingArea.Required = true;
                    }
                }

                // Priority is handled like work type: Hidden hides the code and description boxes,
                // and Mandatory requires the code box only.
                access = this.GetConstraint(_compPlanningApplication.ProcessState.ProcessStateKey, CDRConstraintControlEnum.ApplicationPriority);

                if (access == CDRConstraintsEnum.Hidden)
                {
                    EditBox ebPriority = (EditBox)this.FindControl(GetDecoratedName("ebPriority"));

                    if (ebPriority != null)
                    {
                        ebPriority.Visible = false;
                    }

                    EditBox ebPriorityDesc = (EditBox)this.FindControl(GetDecoratedName("ebPriorityDesc"));

                    if (ebPriorityDesc != null)
                    {
                        ebPriorityDesc.Visible = false;
                    }
                }
                else if (access == CDRConstraintsEnum.Mandatory)
                {
                    EditBox ebPriority = (EditBox)this.FindControl(GetDecoratedName("ebPriority"));

                    if (ebPriority != null)
                    {
                        ebPriority.Required = true;
                    }
                }

                // Number of plans: single box, same Hidden/Mandatory handling.
                access = this.GetConstraint(_compPlanningApplication.ProcessState.ProcessStateKey, CDRConstraintControlEnum.ApplicationNumberOfPlans);

                if (access == CDRConstraintsEnum.Hidden)
                {
                    EditBox ebNoOfPlans = (EditBox)this.FindControl(GetDecoratedName("ebNoOfPlans"));

                    if (ebNoOfPlans != null)
                    {
                        ebNoOfPlans.Visible = false;
                    }
                }
                else if (access == CDRConstraintsEnum.Mandatory)
                {
                    EditBox ebNoOfPlans = (EditBox)this.FindControl(GetDecoratedName("ebNoOfPlans"));

                    if (ebNoOfPlans != null)
                    {
                        ebNoOfPlans.Required = true;
                    }
                }

                // Number of pages: single box, same Hidden/Mandatory handling.
                access = this.GetConstraint(_compPlanningApplication.ProcessState.ProcessStateKey, CDRConstraintControlEnum.ApplicationNumberOfPages);

                if (access == CDRConstraintsEnum.Hidden)
                {
                    EditBox ebNoOfPages = (EditBox)this.FindControl(GetDecoratedName("ebNoOfPages"));

                    if (ebNoOfPages != null)
                    {
                        ebNoOfPages.Visible = false;
                    }
                }
                else if (access == CDRConstraintsEnum.Mandatory)
                {
                    EditBox ebNoOfPages = (EditBox)this.FindControl(GetDecoratedName("ebNoOfPages"));

                    if (ebNoOfPages != null)
                    {
                        ebNoOfPages.Required = true;
                    }
                }

                // Declared valuation: single box, same Hidden/Mandatory handling.
                access = this.GetConstraint(_compPlanningApplication.ProcessState.ProcessStateKey, CDRConstraintControlEnum.ApplicationDeclaredValuation);

                if (access == CDRConstraintsEnum.Hidden)
                {
                    EditBox ebDeclaredValuation = (EditBox)this.FindControl(GetDecoratedName("ebDeclaredValuation"));

                    if (ebDeclaredValuation != null)
                    {
                        ebDeclaredValuation.Visible = false;
                    }
                }
                else if (access == CDRConstraintsEnum.Mandatory)
                {
                    EditBox ebDeclaredValuation = (EditBox)this.FindControl(GetDecoratedName("ebDeclaredValuation"));

                    if (ebDeclaredValuation != null)
                    {
                        ebDeclaredValuation.Required = true;
                    }
                }

                access = this.GetConstraint(_compPlanningApplication.ProcessState.ProcessStateKey, CDRConstraintControlEnum.ApplicationComments);

                if (access == CDRConstraintsEnum.Hidden)
                {
                    HTMLComments ebComments = (HTMLComments)this.FindControl(GetDecoratedName("ebComments"));
                    Label lblComments = (Label)this.FindControl(GetDecoratedName("lblComments"));

                    // The comments editor and its label are hidden together, and only when both
                    // are found. If either is missing, neither is hidden.
                    if (ebComments != null && lblComments != null)
                    {
                        ebComments.Visible = false;
                        lblComments.Visible = false;
                    }
                }
                else if (access == CDRConstraintsEnum.Mandatory)
                {
                    // Mandatory sets Required on the editor only; the label is not changed.
                    HTMLComments ebComments = (HTMLComments)this.FindControl(GetDecoratedName("ebComments"));

                    if (ebComments != null)
                    {
                        ebComments.Required = true;
                    }
                }
            }
            #endregion

            // No step here changes the result, so success is always returned.
            return l_result;
        }
        #endregion SetAccessOnJobDescriptionArea

        #region SetAccessOnApplicantsArea
        /// <summary>
        /// This function controls the access for "Applicants" Area.
        /// </summary>
        /// <returns></returns>
        Result SetAccessOnApplicantsArea()
        {

            // Controls the applicants grid's outer container and the visibility of its account
            // holder column.
            Result l_result = Result.Success;
            string applicationType = string.Empty; 
            IPlanningApplication _compPlanningApplication = (IPlanningApplication)base.CompList.GetByID(m_APPL);
            if (_compPlanningApplication != null)
            {
                applicationType = _compPlanningApplication.ApplicationType.ApplicationType; 
            }

            // Control the access for the Applicants Section
            if (_compPlanningApplication != null && applicationType != null)
            {
                Grid grdApplicants = (Grid)FindControl(GetDecoratedName("gApplicants"));

                // Visibility is applied to the grid's "_Outer" wrapper, so the whole section
                // hides, not just the grid. The column helper receives the grid state and the
                // application's common type, and both results are added into l_result.
                if (grdApplicants != null)
                {
                    //Check the access "Applicants > View Applicants > View Applicants" [Information Display]
                    l_result += this.ShowControl(GetDecoratedName("gApplicants") + "_Outer", base.CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + applicationType + "/Application/View Application/View Applicants/View Applicants", "CDR/Planning/Status Codes/Application/View Application/View Applicants/View/Status/" + _compPlanningApplication.PlanApplicationStatus.Code));

                    // Control the visibility of RESP. ACCOUNT HOLDER column
                    l_result += ShowHideRespAccountHolderGridColumn(grdApplicants.State, (_compPlanningApplication as ICommonApplication).CommonApplicationType, PrimaryApplicantGridColumnId, RespAccountHolderGridColumnId);
                }
            }
            // Returns the combined result of the show and column calls, or success if the grid or
            // the application was not found.
            return l_result;
        }
        #endregion SetAccessOnApplicantsArea

        #region SetAccessOnSitesArea
        /// <summary>
        /// This function controls the access for "Sites" Area.
        /// </summary>
        /// <returns></returns>
        Result SetAccessOnSitesArea()
        {

            // Applies add, delete, edit and view rights to the associated sites grid and view
            // rights to the linked sites grid, with milestone constraints overriding visibility.
            Result l_result = Result.Success;
            string applicationType = string.Empty; 
            IPlanningApplication _compPlanningApplication = (IPlanningApplication)base.CompList.GetByID(m_APPL);
            if (_compPlanningApplication != null)
            {
                applicationType = _compPlanningApplication.ApplicationType.ApplicationType; 
            }

            // Control the access for the Sites Section
            if (_compPlanningApplication != null && applicationType != null)
            {
                #region Planning Application Constraints
                // Get the constraints for Site Area
                CDRConstraintsEnum linkSites = GetConstraint(_compPlanningApplication.ProcessState.ProcessStateKey, CDRConstraintControlEnum.Site);
                // Both constraints are read before any grid is checked. They affect the grids only
                // after the milestone test below.
                CDRConstraintsEnum linkedSites = GetConstraint(_compPlanningApplication.ProcessState.ProcessStateKey, CDRConstraintControlEnum.LinkedSite);
                // True when the process state key is above 1, the same threshold the job
                // description area uses.
                bool bAfterMilestone = _compPlanningApplication.ProcessState.ProcessStateKey > 1 ? true : false;
                #endregion Planning Application Constraints

                // Nothing above changes l_result, so this block always runs once the application
                // is found.
                if (l_result.IsSuccess)
                {
                    // Despite its name, this holds the application's status code, which is the
                    // final segment of each status-level check.
                    string SiteType = (_compPlanningApplication.PlanApplicationStatus.Code);

                    Grid grdAssocProp = (Grid)FindControl(GetDecoratedName("grAssocProp"));
                    if (grdAssocProp != null)
                    {
                        // Associated sites:Check if user has an access to "View Associated Sites" [Maintain]
                        bool bCanViewAssocProp = base.CurrentUser.HasAccess("CDR", "Planning", "Application Types", applicationType, m_COMPID_Application, "View Application", "View Site Property", "View Associated Sites", "View Associated Sites") &&
                            (base.CurrentUser.HasAccess("CDR", "Planning", "Status Codes", m_COMPID_Application, "View Application", "View Site Property", "View Associated Sites", "View", "Status", SiteType));

                        // Each of the four actions needs both its type-level and status-level
                        // HasAccess check to pass.
                        bool bAddAssocProp = base.CurrentUser.HasAccess("CDR", "Planning", "Application Types", applicationType, m_COMPID_Application, "View Application", "View Site Property", "View Associated Sites", "Add") &&
                            (base.CurrentUser.HasAccess("CDR", "Planning", "Status Codes", m_COMPID_Application, "View Application", "View Site Property", "View Associated Sites", "Add", "Status", SiteType));

                        bool bDeleteAssocProp = base.CurrentUser.HasAccess("CDR", "Planning", "Application Types", applicationType, m_COMPID_Application, "View Application", "View Site Property", "View Associated Sites", "Delete") &&
                            (base.CurrentUser.HasAccess("CDR", "Planning", "Status Codes", m_COMPID_Application, "View Application", "View Site Property", "View Associated Sites", "Delete", "Status", SiteType));

                        bool bUpdateAssocProp = base.CurrentUser.HasAccess("CDR", "Planning", "Application Types", applicationType, m_COMPID_Application, "View Application", "View Site Property", "View Associated Sites", "Update") &&
                            (base.CurrentUser.HasAccess("CDR", "Planning", "Status Codes", m_COMPID_Application, "View Application", "View Site Property", "View Associated Sites", "Update", "Status", SiteType));

                        // The rights are applied even when the grid is later hidden or disabled by
                        // the constraints.
                        grdAssocProp.CanAdd = bAddAssocProp;
                        grdAssocProp.CanDelete = bDeleteAssocProp;
                        grdAssocProp.CanEdit = bUpdateAssocProp;

                        #region Planning Application Constraints
                        // Hide the grid after the milestone when the site constraint is hidden
                        if (bAfterMilestone && linkSites == CDRConstraintsEnum.Hidden)
                        {
                            // After the milestone, a Hidden site constraint hides the grid even
                            // when the user has the view right. Before the milestone, only the
                            // right decides visibility.
                            grdAssocProp.Visible = false;
                        }
                        else
                        {
                            grdAssocProp.Visible = bCanViewAssocProp;
                        }

                        // Make the grid readonly after the milestone when the site constraint is readonly
                        if (bAfterMilestone && linkSites == CDRConstraintsEnum.ReadOnly)
                        {
                            // ReadOnly disables the grid but leaves it visible. This code never
                            // sets Enabled back to true.
                            grdAssocProp.Enabled = false;
                        }
                        #endregion Planning Application Constraints
                    }

                    // Linked sites:Check if user has an access to "View Linked Sites" [Maintain]
                    grdAssocProp = (Grid)FindControl(GetDecoratedName("grLinkSite"));
                    // The linked sites grid gets only a visibility setting, driven by its own
                    // LinkedSite constraint. Its add, delete and edit flags are not set here.
                    if (grdAssocProp != null)
                    {
                        bool bCanViewAssocProp = base.CurrentUser.HasAccess("CDR", "Planning", "Application Types", applicationType, m_COMPID_Application, "View Application", "View Site Property", "View Linked Sites", "View Linked Sites") &&
                            (base.CurrentUser.HasAccess("CDR", "Planning", "Status Codes", m_COMPID_Application, "View Application", "View Site Property", "View Linked Sites", "View", "Status", SiteType));

                        #region Planning Application Constraints
                        // Hide the grid after the milestone when the linked site constraint is hidden
                        if (bAfterMilestone && linkedSites == CDRConstraintsEnum.Hidden)
                        {
                            // After the milestone, a Hidden linked-site constraint overrides the
                            // view right, just as for associated sites.
                            grdAssocProp.Visible = false;
                        }
                        else
                        {
                            grdAssocProp.Visible = bCanViewAssocProp;
                        }
                        #endregion Planning Application Constraints
                    }
                }
            }
            // No step changes l_result, so this method always returns success.
            return l_result;
        }
        #endregion SetAccessOnSitesArea

        #region SetAccessOnEmployeesArea
        /// <summary>
        /// This function controls the access for "Employees" Area.
        /// </summary>
        /// <returns></returns>
        Result SetAccessOnEmployeesArea()
        {

            // Sets the employees grid's add, delete, edit and visibility from type-plus-status
            // rights. If the application is not in CompList, nothing changes.
            Result l_result = Result.Success;
            string applicationType = string.Empty; 
            bool bCanViewEmployees = false;

            IPlanningApplication _compPlanningApplication = (IPlanningApplication)base.CompList.GetByID(m_APPL);
            if (_compPlanningApplication != null)
            {
                applicationType = _compPlanningApplication.ApplicationType.ApplicationType; 
            }

            // Control the access for the Employees Section
            if (_compPlanningApplication != null && applicationType != null)
            {
                // If the grid is not found, none of the four rights is checked.
                Grid grdEmployees = (Grid)FindControl(GetDecoratedName("gEmployees"));

                #region Planning Employees applet constraints
                if (grdEmployees != null)
                {
                    // Grid is ADD if and only if access option "Employees > View Employees > Add" and applicationStatus=add are TRUE
                    grdEmployees.CanAdd = base.CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + applicationType + "/Application/View Application/View Employees/Add", "CDR/Planning/Status Codes/Application/View Application/View Employees/Add/Status/" + _compPlanningApplication.PlanApplicationStatus.Code);

                    // Grid is DELETE if and only if access option "Employees > View Employees > Delete" and applicationStatus=delete are TRUE
                    grdEmployees.CanDelete = base.CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + applicationType + "/Application/View Application/View Employees/Delete", "CDR/Planning/Status Codes/Application/View Application/View Employees/Delete/Status/" + _compPlanningApplication.PlanApplicationStatus.Code);

                    // Grid is Update if and only if access option "Employees > View Employees > Update" and applicationStatus=update are TRUE
                    grdEmployees.CanEdit = base.CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + applicationType + "/Application/View Application/View Employees/Update", "CDR/Planning/Status Codes/Application/View Application/View Employees/Update/Status/" + _compPlanningApplication.PlanApplicationStatus.Code);

                    // Grid is VISIBLE if and only if access option "Employees > View Employees > View Employees" andapplicationStatus=view are TRUE
                    bCanViewEmployees = base.CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + applicationType + "/Application/View Application/View Employees/View Employees", "CDR/Planning/Status Codes/Application/View Application/View Employees/View/Status/" + _compPlanningApplication.PlanApplicationStatus.Code);
                    // The view right uses "View Employees" in the type path but "View" in the
                    // status path, matching the pattern used in the other areas.
                    grdEmployees.Visible = bCanViewEmployees;
                }
                #endregion
            }
            // No step changes the result, so success is always returned.
            return l_result;
        }
        #endregion SetAccessOnEmployeesArea

    }
	#endregion
}
