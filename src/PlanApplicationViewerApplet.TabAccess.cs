/*
 * Applies the current user's access rights to the planning viewer's grids, tabs, action menu and
 * nav-bar buttons. Each check passes HaveAccRight two paths, one built from the application type
 * and one from the application's current status code. The results set grid add, edit, delete and
 * visibility flags, menu item visibility and tab visibility. Tabs are either added to a given
 * TabPane or shown and hidden through CmdShowTab commands. The UseDefaultTab flag links the two:
 * hiding the stored tab through a command makes the next TabPane build select the default tab
 * instead. Where a section is hidden, the remaining grid or container is moved to the area's
 * top-left corner.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Admin.Business;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Security;
using Welririx.ServerControls;
using Welririx.UI.SessionState;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.CDR.Common;
using Welririx.CDR;

namespace Welririx.CDR.Planning
{
  /// <summary>PlanApplicationViewerApplet (ApplicationPart)</summary>
  public partial class PlanApplicationViewerApplet : ApplicationViewerBaseApplet
  {
    /// <summary>Sets Access for the Related Records area</summary>
    private Result SetAccessOnRelatedRecordsArea() {
      // The flags start false and are set only from the checks below. The repositioning step at
      // the end reads them to decide what moves.
      Result myResult = Result.Success;
      string appType = "";
      bool bHasAccess;
      bool bHasParents = false;
      bool bHasChildren = false;
      bool bHasLinkedApps = false;

      // appType starts as "" rather than null, so the following block still runs when no component
      // is found.
      IPlanningApplication planningApplication = (IPlanningApplication)CompList.GetByID(m_APPL);
      if (planningApplication != null)
          appType = planningApplication.ApplicationType.ApplicationType;

      if (appType != null) {
        Grid grParents = (Grid)FindControl(GetDecoratedName("grParents"));

        if (grParents != null) {
          // Add, delete and update on the parents grid each get their own pair of paths. For type
          // A1 and status S1, the add check uses ".../A1/Application/View Application/View Related
          // Records/View Parents/Add" and ".../View Parents/Add/Status/S1".
          grParents.CanAdd = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + appType + "/Application/View Application/View Related Records/View Parents/Add",
                                                      "CDR/Planning/Status Codes/Application/View Application/View Related Records/View Parents/Add/Status/" + planningApplication.PlanApplicationStatus.Code);
          grParents.CanDelete = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + appType + "/Application/View Application/View Related Records/View Parents/Delete",
                                                         "CDR/Planning/Status Codes/Application/View Application/View Related Records/View Parents/Delete/Status/" + planningApplication.PlanApplicationStatus.Code);
          grParents.CanEdit = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + appType + "/Application/View Application/View Related Records/View Parents/Update",
                                                       "CDR/Planning/Status Codes/Application/View Application/View Related Records/View Parents/Update/Status/" + planningApplication.PlanApplicationStatus.Code);
          bHasAccess = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + appType + "/Application/View Application/View Related Records/View Parents/View Parents",
                                                "CDR/Planning/Status Codes/Application/View Application/View Related Records/View Parents/View/Status/" + planningApplication.PlanApplicationStatus.Code);
          // The view right decides both visibility and whether the parents grid counts as shown
          // for repositioning.
          grParents.Visible = bHasAccess;
          bHasParents = bHasAccess;
//Children
          grParents = (Grid)FindControl(GetDecoratedName("grChildren"));
          // The children, linked-application and group checks are nested inside the parents-grid
          // block. If grParents is not found, none of them run and every flag stays false.
          if (grParents != null) {
            grParents.CanAdd = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + appType + "/Application/View Application/View Related Records/View Children/Add",
                                                        "CDR/Planning/Status Codes/Application/View Application/View Related Records/View Children/Add/Status/" + planningApplication.PlanApplicationStatus.Code);
            grParents.CanDelete = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + appType + "/Application/View Application/View Related Records/View Children/Delete",
                                                           "CDR/Planning/Status Codes/Application/View Application/View Related Records/View Children/Delete/Status/" + planningApplication.PlanApplicationStatus.Code);
            grParents.CanEdit = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + appType + "/Application/View Application/View Related Records/View Children/Update",
                                                         "CDR/Planning/Status Codes/Application/View Application/View Related Records/View Children/Update/Status/" + planningApplication.PlanApplicationStatus.Code);
            bHasAccess = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + appType + "/Application/View Application/View Related Records/View Children/View Children",
                                                  "CDR/Planning/Status Codes/Application/View Application/View Related Records/View Children/View/Status/" + planningApplication.PlanApplicationStatus.Code);
            grParents.Visible = bHasAccess;
            bHasChildren = bHasAccess;
          }
//Linked Apps
          UserControlContainer uccRelatedApps = (UserControlContainer)FindControl(GetDecoratedName("uccRelatedApplications"));

          // Linked applications have only a view right, applied to the container's visibility.
          if (uccRelatedApps != null) {
            bHasAccess = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + appType + "/Application/View Application/View Related Records/View Linked Applications/View Linked Applications",
                                                  "CDR/Planning/Status Codes/Application/View Application/View Related Records/View Linked Applications/View/Status/" + planningApplication.PlanApplicationStatus.Code);
            uccRelatedApps.Visible = bHasAccess;
            bHasLinkedApps = bHasAccess;
          }
//Groups
          Grid gApplicationGroups = (Grid)FindControl(GetDecoratedName("gApplicationGroups"));
          // The group view right is checked even when the groups grid is not found, and no flag
          // records it for repositioning.
          bHasAccess = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + appType + "/Application/View Application/View Related Records/View Groups/View Groups",
                                                "CDR/Planning/Status Codes/Application/View Application/View Related Records/View Groups/View/Status/" + planningApplication.PlanApplicationStatus.Code);

          if (gApplicationGroups != null)
            gApplicationGroups.Visible = bHasAccess;
        }
//"Re-position" Tables
        if (!bHasParents && !bHasChildren && !bHasLinkedApps) {
            // With parents, children and linked applications all hidden, the groups grid moves to
            // LEFT 8px, TOP 10px.
            Grid gApplicationGroups = (Grid)FindControl(GetDecoratedName("gApplicationGroups"));
            gApplicationGroups.Attributes.Add("style", "LEFT: 8px;TOP: 10px;POSITION: absolute;");
        }
        else if (!bHasParents && !bHasChildren) {
            // With parents and children hidden but linked applications shown, the
            // linked-application container moves to the top-left.
            UserControlContainer uccRelatedApps = (UserControlContainer)FindControl(GetDecoratedName("uccRelatedApplications"));
            uccRelatedApps.Attributes.Add("style", "LEFT: 8px;TOP: 10px;POSITION: absolute;");
        }
        else if (!bHasParents) {
            // With only parents hidden, the children grid moves to the top-left. When parents are
            // shown, nothing moves.
            Grid gApplicationGroups = (Grid)FindControl(GetDecoratedName("grChildren"));
            gApplicationGroups.Attributes.Add("style", "LEFT: 8px;TOP: 10px;POSITION: absolute;");
        }
      }//end if appType != null
      return myResult;
    }//end SetAccessOnRelatedRecordsArea

    /// <summary>Sets Access for the Logs area</summary>
    private Result SetAccessOnLogsArea() {
      // Same pattern as the related-records area, for the event log and status log grids.
      bool bHasAccess;
      bool bHasLog=false;
      Result myResult = Result.Success;
      string appType = "";

      IPlanningApplication planningApplication = (IPlanningApplication)CompList.GetByID(m_APPL);

      if (planningApplication != null)
          appType = planningApplication.ApplicationType.ApplicationType;

      if (appType != null) {
        Grid grAddHoc = (Grid)FindControl(GetDecoratedName("gEventLog"));

        // The event log grid gets add, delete, update and view rights. bHasLog stays false when
        // the grid is not found.
        if (grAddHoc != null) {
          grAddHoc.CanAdd = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + appType + "/Application/View Application/View Logs/View Event Log/Add",
                                                     "CDR/Planning/Status Codes/Application/View Application/View Logs/View Event Log/Add/Status/" + planningApplication.PlanApplicationStatus.Code);
          grAddHoc.CanDelete = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + appType + "/Application/View Application/View Logs/View Event Log/Delete",
                                                        "CDR/Planning/Status Codes/Application/View Application/View Logs/View Event Log/Delete/Status/" + planningApplication.PlanApplicationStatus.Code);
          grAddHoc.CanEdit = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + appType + "/Application/View Application/View Logs/View Event Log/Update",
                                                      "CDR/Planning/Status Codes/Application/View Application/View Logs/View Event Log/Update/Status/" + planningApplication.PlanApplicationStatus.Code);
          bHasAccess = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + appType + "/Application/View Application/View Logs/View Event Log/View Event Log",
                                                "CDR/Planning/Status Codes/Application/View Application/View Logs/View Event Log/View/Status/" + planningApplication.PlanApplicationStatus.Code);
          grAddHoc.Visible = bHasAccess;
          bHasLog = bHasAccess;
        }
        grAddHoc = (Grid)FindControl(GetDecoratedName("gStatus"));

        if (grAddHoc != null) {
          // The status log has only a view right, with no add, delete or update settings.
          bHasAccess = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + appType + "/Application/View Application/View Logs/View Status Log/View Status Log",
                                                "CDR/Planning/Status Codes/Application/View Application/View Logs/View Status Log/Status/" + planningApplication.PlanApplicationStatus.Code);
          grAddHoc.Visible = bHasAccess;
        }
//"Re-position" Tables
        if (!bHasLog) {
          // When the event log is hidden or missing, the status grid moves up to the top-left.
          grAddHoc = (Grid)FindControl(GetDecoratedName("gStatus"));
          grAddHoc.Attributes.Add("style", "LEFT: 8px;TOP: 10px;POSITION: absolute;");
        }
      }
      return myResult;
    }//end SetAccessOnLogsArea

    /// <summary>
    /// Sets the InfoViewer attribute of the condition status label from the bulk status-change
    /// right. With the right it is "ChangePlCondStatus", and without it the attribute is empty. The
    /// parameterless overload below behaves the same way.
    /// </summary>
    private Result SetAccessOnTabSwap(string id)
    {
      Result myResult = Result.Success;

      IPlanningApplication planningApplication = (IPlanningApplication)CompList.GetByID(m_APPL);
      if(planningApplication != null)
      {
        string appType = planningApplication.ApplicationType.ApplicationType;

        bool bHasAccess = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + appType + "/Application/View Application/View Planning Conditions/Bulk Status Change",
                                                   "CDR/Planning/Status Codes/Application/View Application/View Planning Conditions/Bulk Status Change/Status/" + planningApplication.PlanApplicationStatus.Code);

        string pacName = GetDecoratedName("gPlanConds");
        if (pacName != null)
        {
          // The prefix runs up to and including the last underscore. For example, "a_b_gPlanConds"
          // gives "a_b_", and the label name becomes "a_b_lbPlCondStatus". A name without an
          // underscore gives an empty prefix, because LastIndexOf returns -1.
          pacName = pacName.Substring(0, pacName.LastIndexOf("_") + 1);

          if (!bHasAccess)
          {
            SetControlAttribute(pacName + "lbPlCondStatus", "InfoViewer", "");
          }
          else
          {
            SetControlAttribute(pacName + "lbPlCondStatus", "InfoViewer", "ChangePlCondStatus");
          }
        }
      }
          return myResult;
    }//end  SetAccessOnTabSwap

    #region Nav Bar Buttons
    /// <summary>Sets Access for the Nav Bar Buttons</summary>
    private Result SetNavBarButtonAccess() {
      // Runs the button setters in a fixed order, each only if every earlier one succeeded. The
      // first failure stops the chain and is returned.
      Result myResult = Result.Success;

      // The action button items come first, and later steps run only when they succeed.
      myResult = SetAccessActionButtonItems();

      if (myResult.IsSuccess) {
        myResult = SetAccessMapDrawerButton();
      }

      if (myResult.IsSuccess) {
        myResult = SetSOPButton();
      }

      if (myResult.IsSuccess) {
        myResult = SetCheckStatusButton();
      }
      
      if (myResult.IsSuccess) {
        myResult = SetReportButton();
      }
  
      return myResult;
    }//end SetNavBarButtonAccess
    #endregion Nav Bar Buttons

    /// <summary>
    /// Stores the application type in CurrentApType before tab access is set, so it is in place
    /// during SetAccessOnTabPanes. A missing component adds no tabs.
    /// </summary>
    protected override Result SetAccessFromApType (TabPane tp)
    {
      Result myResult = Result.Success;
      IPlanningApplication planningApplication = (IPlanningApplication)CompList.GetByID(m_APPL);

      if (planningApplication != null)
      {
        string appType = planningApplication.ApplicationType.ApplicationType;
        // CurrentApType is set only when the component exists.
        CurrentApType =  appType;
        myResult += SetAccessOnTabPanes(tp);
      }
      return myResult;
    }//end SetAccessFromApType

    /// <summary>
    /// Same work as the overload that takes an id.
    /// </summary>
    private Result SetAccessOnTabSwap()
    {
      Result myResult = Result.Success;

      IPlanningApplication planningApplication = (IPlanningApplication)CompList.GetByID(m_APPL);

      if(planningApplication != null)
      {
        string appType = planningApplication.ApplicationType.ApplicationType;
          
        bool bHasAccess = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + appType + "/Application/View Application/View Planning Conditions/Bulk Status Change",
                                                   "CDR/Planning/Status Codes/Application/View Application/View Planning Conditions/Bulk Status Change/Status/" + planningApplication.PlanApplicationStatus.Code);

        string pacName = GetDecoratedName("gPlanConds");
        if (pacName != null)
        {
          pacName = pacName.Substring(0, pacName.LastIndexOf("_") + 1);

          if (!bHasAccess)
          {
            SetControlAttribute(pacName + "lbPlCondStatus", "InfoViewer", "");
          }
          else
          {
            SetControlAttribute(pacName + "lbPlCondStatus", "InfoViewer", "ChangePlCondStatus");
          }
        }
      }
      return myResult;
    }
    
    /// <summary>
    /// Shows each Action-menu item according to its own right and enables the Action button only if
    /// at least one item counted toward it. Without view access, no item is checked and the button
    /// is disabled, since bHasAccessAction is still false.
    /// </summary>
    private Result SetAccessActionButtonItems()
    {
      Result myResult = Result.Success;
      bool bHasAccess;
      bool bHasAccessAction = false;

      if (!HasViewAccess) {
        myResult += Page.AddCommand(new CmdSetInternalButtonDisabled("btAction", !bHasAccessAction));
      }
      else {
        IPlanningApplication planningApplication = (IPlanningApplication)CompList.GetByID(m_APPL);

        // This branch dereferences the component, so the component must exist whenever view access
        // is granted.
        if(!planningApplication.IsLoaded) {
            myResult =planningApplication.LoadByKey();
        }
        // An empty load is treated like a failure, and the menu items and button state are then
        // left unset.
        if (myResult.IsSuccess && !myResult.IsNoDataFound) {
          string appType = planningApplication.ApplicationType.ApplicationType;
          string appStatus = planningApplication.PlanApplicationStatus.Code;
          int processStateKey = planningApplication.ProcessState.ProcessStateKey;

          //Change Status / State
          bHasAccess = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + appType + "/Application/View Application/Action Menu/Change Appl Status and State",
                                                "CDR/Planning/Status Codes/Application/View Application/Action Menu/Change Appl Status and State/Status/" + appStatus);
          // Any granted item sets bHasAccessAction. It is never reset to false, so one visible
          // item enables the button.
          if (bHasAccess)
            bHasAccessAction = true;

          myResult += Page.AddCommand(new CmdSetActionButtonCommandsVisibility("btAction", true, "mcChangeStatusState", bHasAccess));

          //Change Job Description
          bHasAccess = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + appType + "/Application/View Application/Action Menu/Change Job Description",
                                                "CDR/Planning/Status Codes/Application/View Application/Action Menu/Change Job Description/Status/" + appStatus);
          if (bHasAccess)
            bHasAccessAction = true;

          myResult += Page.AddCommand(new CmdSetActionButtonCommandsVisibility("btAction", true, "mcChangeApplicationInfo", bHasAccess));

          //Change Sites
          bHasAccess = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + appType + "/Application/View Application/Action Menu/Change Sites/Change Sites",
                                                "CDR/Planning/Status Codes/Application/View Application/Action Menu/Change Sites/View/Status/" + appStatus);
          if (bHasAccess)
            bHasAccessAction = true;

          myResult += Page.AddCommand(new CmdSetActionButtonCommandsVisibility("btAction", true, "mcChangeSites", bHasAccess));

          //Change Applicants
          if (processStateKey > 1) {
            // When a process state exists, its applicant constraint decides first. Any constraint
            // other than Mandatory, Optional or NoOption, such as Disallowed, hides Change
            // Applicants without checking the right.
            CDRConstraintsEnum constraint = GetConstraint(processStateKey, CDRConstraintControlEnum.PdMdRmAp);
            // In this process-state branch the applicants right does not set bHasAccessAction, so
            // Change Applicants alone never enables the button here.
            if (constraint != CDRConstraintsEnum.Mandatory && constraint != CDRConstraintsEnum.Optional && constraint != CDRConstraintsEnum.NoOption) {
              myResult += Page.AddCommand(new CmdSetActionButtonCommandsVisibility("btAction", true, "mcChangeApplicants", false));
            }
            else {
              bHasAccess = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + appType + "/Application/View Application/Action Menu/Change Applicants/Change Applicants",
                                                    "CDR/Planning/Status Codes/Application/View Application/Action Menu/Change Applicants/View/Status/" + planningApplication.PlanApplicationStatus.Code);
              myResult += Page.AddCommand(new CmdSetActionButtonCommandsVisibility("btAction", true, "mcChangeApplicants", bHasAccess));
            }
          }
          else {
            // Without a process state, only the applicants right decides, and it does count toward
            // enabling the button.
            bHasAccess = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + appType + "/Application/View Application/Action Menu/Change Applicants/Change Applicants",
                                                  "CDR/Planning/Status Codes/Application/View Application/Action Menu/Change Applicants/View/Status/" + appStatus);
            if (bHasAccess)
              bHasAccessAction = true;

            myResult += Page.AddCommand(new CmdSetActionButtonCommandsVisibility("btAction", true, "mcChangeApplicants", bHasAccess));
          }

          //Group "Add"
          bHasAccess = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + appType + "/Application/View Application/Action Menu/Group Add/Group Add",
                                                "CDR/Planning/Status Codes/Application/View Application/Action Menu/Group Add/View/Status/" + appStatus);
          if (bHasAccess)
            bHasAccessAction = true;

          myResult += Page.AddCommand(new CmdSetActionButtonCommandsVisibility("btAction", true, "mcGroupAdd", bHasAccess));

          //Supervisor Override
          bHasAccess = planningApplication.ApplicationType.HasSupervisorOverride && HasViewAccess;

          if (bHasAccess)
            bHasAccessAction = true;

          myResult += Page.AddCommand(new CmdSetActionButtonCommandsVisibility("btAction", true, "mcSupervisorOverride", bHasAccess));

          // The button is disabled exactly when no counted item was granted.
          myResult += Page.AddCommand(new CmdSetInternalButtonDisabled("btAction", !bHasAccessAction));
        }
      }
      return myResult;
    }//end SetAccessActionButtonItems

    /// <summary>
    /// Sends a show or hide command for one tab. If the tab being hidden is the one stored in the
    /// tpApplInfo control value, UseDefaultTab is set so the next tab build selects the default
    /// tab.
    /// </summary>
    private Result AddShowTabCmd(string tab, string tabPage, bool bShow)
    {
        Result myResult = Result.Success;
        myResult = Page.AddCommand(new CmdShowTab(tab, tabPage, bShow));//end AddCommand
        // The stored value holds the selected tab's title, so it is compared with tabPage as a
        // title.
        string TabSettingValue = GetControlValue<string>(TabDecorator + "tpApplInfo");

        // Showing a tab, or hiding one that is not selected, leaves UseDefaultTab unchanged.
        if ((TabSettingValue == tabPage) && (!bShow))
        {
            UseDefaultTab = true;
        }
        return myResult;
    }


    /// <summary>
    /// Builds or updates the viewer tabs from per-tab view rights. With a TabPane, it adds a page
    /// for every tab, and pages without rights are hidden by command. Without one, it sends show
    /// and hide commands for the existing tabs.
    /// </summary>
    private Result SetAccessOnTabPanes(TabPane tp)
    {
        Result myResult = Result.Success;

        IPlanningApplication planningApplication = (IPlanningApplication)CompList.GetByID(m_APPL);

        // myResult is still Success at this point, so this block always runs.
        if (myResult.IsSuccess && !myResult.IsNoDataFound) 
        {
            string appType = planningApplication.ApplicationType.ApplicationType;
            string appStatus = planningApplication.PlanApplicationStatus.Code;

            // A blank or single-space application type sets no tabs at all.
            if (appType.Length > 0 && appType != " ")
            {
                #region Get Security flags

                //Application Details
                bool bHasAccessAppDetails = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + appType + "/Application/View Application/View Application Details/View Application Details",
                                                                     "CDR/Planning/Status Codes/Application/View Application/View Application Details/View/Status/" + planningApplication.PlanApplicationStatus.Code);
                //Reviews
                bool bHasAccessReviews = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + appType + "/Application/View Application/View Reviews/View Reviews",
                                                                  "CDR/Planning/Status Codes/Application/View Application/View Reviews/View/Status/" + planningApplication.PlanApplicationStatus.Code);

                //Hearing
                bool bHasAccessHearings = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + appType + "/Application/View Application/View Hearings/View Hearings",
                                                                   "CDR/Planning/Status Codes/Application/View Application/View Hearing/View/Status/" + planningApplication.PlanApplicationStatus.Code);

                //Conditions
                bool bHasAccessConditions = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + appType + "/Application/View Application/View Conditions/View Conditions",
                                                                     "CDR/Planning/Status Codes/Application/View Application/View Conditions/View/Status/" + planningApplication.PlanApplicationStatus.Code);

                //Fees
                bool bHasAccessFees = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + appType + "/Application/View Application/View Fees/View Fees",
                                                               "CDR/Planning/Status Codes/Application/View Application/View Fees/View/Status/" + planningApplication.PlanApplicationStatus.Code);

                //Bonds
                bool bHasAccessBonds = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + appType + "/Application/View Application/View Bonds/View Bonds",
                                                                "CDR/Planning/Status Codes/Application/View Application/View Bonds/View/Status/" + planningApplication.PlanApplicationStatus.Code);

                //Applicants
                bool bHasAccessApplicants = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + appType + "/Application/View Application/View Applicants/View Applicants",
                                                                     "CDR/Planning/Status Codes/Application/View Application/View Applicants/View/Status/" + planningApplication.PlanApplicationStatus.Code);
                // A granted applicants right can still be narrowed by the process state's
                // applicant constraint.
                if (bHasAccessApplicants) 
                {
                    if (planningApplication.ProcessState.ProcessStateKey > 1) 
                    {
                        CDRConstraintsEnum constraint = GetConstraint(planningApplication.ProcessState.ProcessStateKey, CDRConstraintControlEnum.PdMdRmAp);

                        // Disallowed hides both the Applicants tab and the Change Applicants menu
                        // item.
                        if (constraint == CDRConstraintsEnum.Disallowed) 
                        {
                            bHasAccessApplicants = false;
                            myResult = Page.AddCommand(new CmdSetActionButtonCommandsVisibility("btAction", true, "mcChangeApplicants", false));
                        }
                        // Required hides only the menu item and keeps the tab visible.
                        if (constraint == CDRConstraintsEnum.Required) 
                        {
                            myResult = Page.AddCommand(new CmdSetActionButtonCommandsVisibility("btAction", true, "mcChangeApplicants", false));
                        }
                    }
                }

                //Sites
                bool bHasAccessSites = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + appType + "/Application/View Application/View Site Property/View Site Property",
                                                                "CDR/Planning/Status Codes/Application/View Application/View Site Property/View/Status/" + planningApplication.PlanApplicationStatus.Code);
                //Employees
                bool bHasAccessEmployees = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + appType + "/Application/View Application/View Employees/View Employees",
                                                                    "CDR/Planning/Status Codes/Application/View Application/View Employees/View/Status/" + planningApplication.PlanApplicationStatus.Code);

                //Related
                bool bHasAccessRelated = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + appType + "/Application/View Application/View Related Records",
                                                                  "CDR/Planning/Status Codes/Application/View Application/View Related Records/View/Status/" + planningApplication.PlanApplicationStatus.Code);
                //Logs
                bool bHasAccessLogs = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + appType + "/Application/View Application/View Logs/View Logs",
                                                               "CDR/Planning/Status Codes/Application/View Application/View Logs/View/Status/" + planningApplication.PlanApplicationStatus.Code);
                //Attachments
                bool bHasAccessAttachments = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + appType + "/Application/View Application/View Attachments/View Attachments",
                                                                      "CDR/Planning/Status Codes/Application/View Application/View Attachments/View/Status/" + planningApplication.PlanApplicationStatus.Code);

                //Inspections
                bool bHasAccessInspections = CurrentUser.HaveAccRight("CDR/Planning/Application Types/" + appType + "/Application/View Application/View Inspections/View Inspections",
                                                                      "CDR/Planning/Status Codes/Application/View Application/View Inspections/View/Status/" + planningApplication.PlanApplicationStatus.Code);

                #endregion Get Security flags

                // The right flags above are computed the same way for both branches. Only the way
                // they are applied differs.
                if (tp != null) 
                {
                    #region Visibility through TabPane item disabling 
                    // The default tab is always shown and uses m_defaultTabID as its title.
                    myResult += AddInfoViewerTab(tp, "tpgApplViewer1", m_defaultTabID, "Rule_swpJobDescription", "CDR/15x13_ApplicationInformation.gif", true );

                    myResult += AddInfoViewerTab(tp, "tpgApplDetails", "Application Details", "Rule_swpApplicationDetails", "CDR/15x13_ApplicationDetails.gif", bHasAccessAppDetails );

                    myResult += AddInfoViewerTab(tp, "tpgReviews", "Reviews", "Rule_swpReviews", "CDR/15x13_BulildingReview.gif", bHasAccessReviews);

                    myResult += AddInfoViewerTab(tp, "tpgInspections", "Inspections", "Rule_swpInspections", "CDR/15x13_BuildingInspection.gif", bHasAccessInspections);

                    myResult += AddInfoViewerTab(tp, "tbgHearings", "Hearings", "Rule_swpHearings", "CDR/15x13_Hearings.gif", bHasAccessHearings);

                    myResult += AddInfoViewerTab(tp, "tpgConditions", "Conditions", "Rule_swpConditions", "CDR/15x13_Conditions.gif", bHasAccessConditions);

                    myResult += AddInfoViewerTab(tp, "tpgFees", "Fees", "Rule_swpFees", "CDR/15x13_Fees.gif", bHasAccessFees);

                    myResult += AddInfoViewerTab(tp, "tpgBonds", "Bonds", "Rule_swpBonds", "CDR/15x13_BondInfo.gif", bHasAccessBonds);

                    myResult += AddInfoViewerTab(tp, "tpgApplicants", "Applicants", "Rule_swpApplicants", "CDR/15x13_Applicants.gif", bHasAccessApplicants);

                    myResult += AddInfoViewerTab(tp, "tpgSites", "Sites", "Rule_swpProperty", "CDR/15x13_SiteProperty.gif", bHasAccessSites);

                    myResult += AddInfoViewerTab(tp, "tpgEmployees", "Employees", "Rule_swpEmployees", "CDR/15x13_Employee.gif", bHasAccessEmployees);

                    myResult += AddInfoViewerTab(tp, "tpgRelatedRecords", "Related Records", "Rule_swpRelatedRecords", "CDR/15x13_ParentChildren.gif", bHasAccessRelated);

                    myResult += AddInfoViewerTab(tp, "tpgLogs", "Logs", "Rule_swpLogs", "CDR/15x13_Log.gif", bHasAccessLogs);

                    myResult += AddInfoViewerTab(tp, "tpgAttachments", "Attachments", "Rule_swpAttachments", "CDR/15x13_Attachments.gif", bHasAccessAttachments);

                    // Job-description area access is applied only when the tab pane is being
                    // built.
                    myResult += SetAccessOnJobDescriptionArea();

                    #endregion
                }
                else
                {
                    // UseDefaultTab is cleared before the commands, so only a hide command in this
                    // pass can set it again.
                    UseDefaultTab = false;

                    #region Visibility through Addcommand
                    // The Inspections tab appears in both lists, so it is shown or hidden the same
                    // way in either branch.
                    myResult += AddShowTabCmd(TabDecorator + "tpApplInfo", m_defaultTabID, true );

                    myResult += AddShowTabCmd(TabDecorator + "tpApplInfo", "Application Details", bHasAccessAppDetails );

                    myResult += AddShowTabCmd(TabDecorator + "tpApplInfo", "Reviews", bHasAccessReviews);

                    myResult += AddShowTabCmd(TabDecorator + "tpApplInfo", "Inspections", bHasAccessInspections);
                    
                    myResult += AddShowTabCmd(TabDecorator + "tpApplInfo", "Hearings", bHasAccessHearings);

                    myResult += AddShowTabCmd(TabDecorator + "tpApplInfo", "Conditions", bHasAccessConditions);

                    myResult += AddShowTabCmd(TabDecorator + "tpApplInfo", "Fees", bHasAccessFees);

                    myResult += AddShowTabCmd(TabDecorator + "tpApplInfo", "Bonds", bHasAccessBonds);

                    myResult += AddShowTabCmd(TabDecorator + "tpApplInfo", "Applicants", bHasAccessApplicants );

                    myResult += AddShowTabCmd(TabDecorator + "tpApplInfo", "Sites", bHasAccessSites);

                    myResult += AddShowTabCmd(TabDecorator + "tpApplInfo", "Employees", bHasAccessEmployees);

                    myResult += AddShowTabCmd(TabDecorator + "tpApplInfo", "Related Records", bHasAccessRelated);

                    myResult += AddShowTabCmd(TabDecorator + "tpApplInfo", "Logs", bHasAccessLogs);

                    myResult += AddShowTabCmd(TabDecorator + "tpApplInfo", "Attachments", bHasAccessAttachments);

                    // Area access for navigation between records is applied only in the command
                    // branch.
                    myResult += SetAccessOnNextPrevious();

                    #endregion Visibility through Addcommand
                }
            }//end if app type
        }//end if myResult
        return myResult;
    }

    /// <summary>Adds a tab page to the Info Viewer tab pane</summary>
    private Result AddInfoViewerTab(TabPane tp, string id, string title, string method, string icon, bool bShow) 
    {
        // Adds a tab page to the pane even when bShow is false. A hidden page is hidden afterward
        // by command instead of being left out.
        Result myResult = Result.Success;

        TabPage tb = new TabPage(id);
        tb.TabId = id;
        tb.Title = title;
        tb.Icon = icon;
        tb.AppletId = Context.InstanceId;
        // Method names the rule the page runs, and Moniker ties the page back to this applet type.
        tb.Method = method;
        tb.Moniker = "Welririx.CDR.Planning.PlanApplicationViewerApplet";
        tp.Pages.Add(tb);

        // The stored tab setting is compared against the page title, so the tab the user had open
        // stays selected.
        string TabSettingValue = GetControlValue<string>(TabDecorator + "tpApplInfo");

        // UseDefaultTab overrides the stored setting, so the default-titled page becomes current
        // when the stored tab was hidden.
        if (UseDefaultTab)
        {
            TabSettingValue = m_defaultTabID;
        }

        // For example, a stored value of "Fees" makes the Fees page current. With no match on any
        // page, Current is not set here.
        if (TabSettingValue == title) 
        {
            tp.Current = tb;
        }

        // The hide command's result is not added to myResult.
        if (!bShow) 
        {
            Page.AddCommand(new CmdShowTab(TabDecorator + "tpApplInfo", title, bShow));
        }
        return myResult;
    }//end AddInfoViewerTab

    /// <summary>Sets Access for the area of the current tab</summary>
    private Result SetAccessOnNextPrevious(string CurrentTab) 
    {
        // Applies area-level access for the named tab. A null or unrecognised name applies nothing
        // and returns Success.
        Result myResult = Result.Success;

        if (CurrentTab != null) 
        {
            // Keys are exact strings and differ from some tab titles. "ApplicationDetails" and
            // "Related" must be passed, not "Application Details" or "Related Records".
            if (CurrentTab == "ApplicationDetails") 
            {
                myResult += SetAccessOnApplicationDetailsArea();
            }
            else if (CurrentTab == "Reviews") 
            {
                myResult += SetAccessOnReviewsArea();
            }
            else if (CurrentTab == "Hearings") 
            {
                myResult += SetAccessOnHearingsArea();
            }
            else if (CurrentTab == "Conditions") 
            {
                myResult += SetAccessOnConditionsArea();
            }
            else if (CurrentTab == "Fees") 
            {
                myResult += SetAccessOnFeesArea();
            }
            else if (CurrentTab == "Bonds") 
            {
                myResult += SetAccessOnBondsArea();
            }
            else if (CurrentTab == "Applicants") 
            {
                myResult += SetAccessOnApplicantsArea();
            }
            else if (CurrentTab == "Sites") 
            {
                myResult += SetAccessOnSitesArea();
            }
            else if (CurrentTab == "Employees") 
            {
                myResult += SetAccessOnEmployeesArea();
            }
            else if (CurrentTab == "Related") 
            {
                // Inspections and Attachments have no key here, so no area access is applied for
                // them.
                myResult += SetAccessOnRelatedRecordsArea();
            }
            else if (CurrentTab == "Logs") 
            {
                myResult += SetAccessOnLogsArea();
            }
        }
        return myResult;
    }//end SetAccessOnNextPrevious
  }//end PlanApplicationViewerApplet
}//end namespace
