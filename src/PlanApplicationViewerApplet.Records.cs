/*
 * Drives the planning application viewer: it fills the header status labels, handles actions on
 * the planning-condition, hearing, event-log and project grids, and sets field constraints for the
 * current process state. Each handler gets its working components from CompList by id, mainly the
 * application under m_APPL. Most actions open a child applet or modal page and pass a callback,
 * such as ReloadPlanCondGrid or RefreshHearingGrid, that reloads the grid and the application when
 * it closes. The event-log and project editors share the session state value "IsAddNotUpdate". The
 * opening handler sets it, the save handler reads it to choose between adding and updating, and it
 * is cleared after the save or when the editor closes.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.CDR;
using Welririx.Billing;
using Welririx.AddressManagement;
using Welririx.Resources;
using Welririx.Security;
using UI = Welririx.UI.Web.Controls;
using UIE = Welririx.UI.Web.Events;
using Welririx.Utility.E1.UI;
using Welririx.CDR.Project;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.AssetManagement;

namespace Welririx.CDR.Planning
{
    using UI = Welririx.UI.Web.Controls;
    public partial class PlanApplicationViewerApplet : ApplicationViewerBaseApplet
    {
        /// <summary>
        /// After the base header is set, fills up to three status labels and the billing account
        /// label. Each label is first looked up by its decorated name and set directly. If that
        /// control is missing, the text goes through SetControlValueContaining on the plain name
        /// instead. Resource-loading results are added to the base result with +=, so one failure
        /// shows in the returned Result.
        /// </summary>
        protected override Result SetHeaderAreaText()
        {
            Result result = Result.Success;
            result = base.SetHeaderAreaText();

            // If the application component is not in CompList, no header label is touched and only
            // the base result is returned.
            IPlanningApplication app = (IPlanningApplication)CompList.GetByID(m_APPL);

            // (1) Change application status
            if (app != null)
            {
                String stat1 = null;
                // The TTStatus1 resource is used as a format string with the status code as its
                // only argument. When the resource is missing or empty, the label keeps its
                // current text.
                result += LoadLocalString(ref stat1, "TTStatus1");
                if (stat1 != null && stat1.Length > 0)
                {
                    stat1 = string.Format(stat1, app.PlanApplicationStatus.Code);
                    Welririx.UI.Web.Controls.Label l = (Welririx.UI.Web.Controls.Label)FindControl(GetDecoratedName("labelAppStat1"));
                    if (l != null)
                    {
                        l.Text = stat1;
                    }
                    else
                    {
                        SetControlValueContaining("labelAppStat1", stat1);
                    }
                }

                String stat2 = null;
                // Only one status-2 text is chosen, in this order: finalized date, then process
                // state, then the no-state text. NullDefault.DateTimeDefault marks an application
                // that is not finalized. For example, an unfinalized application in state "REVIEW"
                // gets TTStatusState formatted with "REVIEW".
                if (app.FinalizedDateTime != NullDefault.DateTimeDefault)
                {
                    result += LoadLocalString(ref stat2, "TTStatus2");
                    stat2 = string.Format(stat2, app.FinalizedDateTime);
                }
                else if (app.ProcessState.Code.Length > 0)
                {
                    result += LoadLocalString(ref stat2, "TTStatusState");
                    stat2 = string.Format(stat2, app.ProcessState.Code);
                }
                else
                {
                    result += LoadLocalString(ref stat2, "TTNoState");
                }
                if (stat2 != null && stat2.Length > 0)
                {
                    UI.Label l = (UI.Label)FindControl(GetDecoratedName("labelAppStat2"));
                    if (l != null)
                    {
                        l.Text = stat2;
                    }
                    else
                    {
                        SetControlValueContaining("labelAppStat2", stat2);
                    }
                }

                // (3) 
                String stat3 = null;
                result += LoadLocalString(ref stat3, "TTStatus3");
                if (stat3 != null && stat3.Length > 0)
                {
                    // The "N" format adds the culture's group separators and default decimal
                    // digits, so an unpaid total of 1234.5 shows as "1,234.50" under en-US.
                    stat3 = string.Format(stat3, app.Application.TotalUnpaidFees.ToString("N"));
                    UI.Label l = (UI.Label)FindControl(GetDecoratedName("labelAppStat3"));
                    if (l != null)
                    {
                        l.Text = stat3;
                    }
                    else
                    {
                        SetControlValueContaining("labelAppStat3", stat3);
                    }
                }

                // (3) account number
                SetAccountNumber(app.Application.Account);
                // The account label is filled from the component registered as "Account" after
                // SetAccountNumber has run. If that lookup returns null, neither the label nor its
                // tooltip changes.
                IAccount account = (IAccount)CompList.GetByID("Account");
                if (account != null)
                {
                    UI.Label ctlLinkAccountNumber = FindControl<UI.Label>(GetDecoratedName("labelBillingAccountNumber"));
                    if (ctlLinkAccountNumber != null)
                    {
                        ctlLinkAccountNumber.Text = account.Number;
                    }
                    else
                    {
                        SetControlValueContaining("labelBillingAccountNumber", account.Number);
                    }
                    // The tooltip always carries the responsible account holder's name, whether
                    // the text went to the label directly or through the fallback.
                    SetControlAttribute(GetDecoratedName("labelBillingAccountNumber"), "ToolTip", GetResponsibleAccountHolderName());
                }
            }

            return result;
        }

        /// <summary>
        /// Runs as the close callback of the planning-condition child applets and is also called
        /// directly by RefreshProjectGrid. It rebuilds the condition collection only when the
        /// "gPlanConds" grid exists. It then advances the process state only on request and reloads
        /// the application only if everything so far succeeded.
        /// </summary>
        public Result ReloadPlanCondGrid(params object[] obj)
        {
            Result result = Result.Success;

            // Reload planning conditions grid and reload application
            IPlanningApplication app = (IPlanningApplication)CompList.GetByID(m_APPL);
            UI.GridState planCondGridState = (UI.GridState)GetControlValueContaining("gPlanConds");
            if (planCondGridState != null)
            {
                // The collection is cleared, keyed to this application and then loaded again, so
                // the grid shows only this application's current conditions. Refresh(true) then
                // rebinds the grid.
                app.PlanningConditions.Clear();
                app.PlanningConditions.PlanningApplication = app.PlanningApplicationKey;
                app.PlanningConditions.Load();
                planCondGridState.Refresh(true);
            }
            // Only an exact, case-sensitive "Update" string as the first argument calls
            // ProcessNextState. A call with no arguments, as from RefreshProjectGrid, just
            // reloads.
            if (obj.Length > 0 && obj[0] is string && ((string)obj[0]).Equals("Update"))
            {
                result = app.ProcessNextState();
            }
            if (result.IsSuccess)
            {
                result = OnApplicationReload();
            }
            return result;
        }

        /// <summary>
        /// Builds two access-right paths, one from the application type and one from the status
        /// code. For type "Site" and status "OPEN", the second path ends in ".../Create
        /// New/Status/OPEN". The rights result does not block the selector. It is passed to it as a
        /// flag, so the child applet decides what to allow.
        /// </summary>
        public Result OnPlanCondAdd()
        {
            Result result = Result.Success;
            IPlanningApplication app = (IPlanningApplication)CompList.GetByID(m_APPL);

            bool canCreate = CurrentUser.HaveAccRight(
                "CDR/Planning/Application Types/" + app.ApplicationType.ApplicationType
                + "/Application/View Application/View Conditions/View Planning Conditions/Create New",
                "CDR/Planning/Status Codes/Application/View Application/View Conditions/View Planning Conditions/Create New/Status/"
                + app.PlanApplicationStatus.Code);

            // The child applet reads these arguments by position: product family, application key,
            // then the create permission.
            object[] par = new object[3];
            par[0] = CDRProductFamily.PlanningCondition;
            par[1] = app.PlanningApplicationKey;
            par[2] = canCreate;

            result = CallChildApplet("Welririx.CDR.Planning.PlanConditionSelectApplet", new EventDelegate(ReloadPlanCondGrid), par);

            return result;
        }

        public Result OnPlanCondUpdate(params object[] obj)
        {
            Result result = Result.Success;
            IPlanningApplication app = (IPlanningApplication)CompList.GetByID(m_APPL);
            // The first argument must be a boxed int holding the condition key. An empty array or
            // any other type throws here.
            int planningConditionKey = (int)obj[0];

            // The editor gets two positional flags, then the condition key, the application key
            // and the application itself. On close, ReloadPlanCondGrid refreshes the grid.
            result = CallChildApplet("Welririx.CDR.Planning.PlanConditionEditorPLANApplet", new EventDelegate(ReloadPlanCondGrid), true, false, planningConditionKey, app.PlanningApplicationKey, app);
            return result;
        }

        /// <summary>
        /// Collects the "gcKey" cell of each selected row into an int array and hands it to the
        /// status-change applet. With no selection, a message box is shown and Success is returned.
        /// If the grid is missing, nothing happens.
        /// </summary>
        public Result ChangePlCondStatus()
        {
            Result result = Result.Success;
            UI.GridState planCondGridState = (UI.GridState)GetControlValueContaining("gPlanConds");
            if (planCondGridState != null)
            {
                if (planCondGridState.SelectedRows.Count > 0)
                {
                    int[] selectedRowKeys = new int[planCondGridState.SelectedRows.Count];
                    for (int i = 0; i < planCondGridState.SelectedRows.Count; i++)
                    {
                        // Each selected row's "gcKey" value must be a boxed int, or the cast
                        // throws.
                        selectedRowKeys[i] = (int)planCondGridState.SelectedRows[i].Cells["gcKey"].Value;
                    }

                    result = CallChildApplet("Welririx.CDR.Planning.PlanConditionStatusChangeApplet", new EventDelegate(ReloadPlanCondGrid), CDRProductFamily.PlanningCondition, selectedRowKeys);
                }
                else
                {
                    OpenMessageBox(LoadLocalString("NoSelectedPlanningConditions"));
                }
            }

            return result;
        }

        /// <summary>
        /// Handles a grid delete of a single planning condition. If the grid reports zero or
        /// several deleted keys, the key stays 0 and nothing is deleted. In every case where the
        /// grid exists, the grid is refreshed at the end.
        /// </summary>
        public Result OnPlanCondDelete(params object[] obj)
        {
            Result result = Result.Success;

            int planningConditionKey = 0;
            UI.GridState gridState = (UI.GridState)GetControlValueContaining("gPlanConds");
            if (gridState != null)
            {
                if (gridState.DeletedKeys.Count == 1)
                {
                    planningConditionKey = (int)gridState.DeletedKeys[0];
                }

                // Keys of 1 or less are treated as no record, so the checks below are skipped.
                if (planningConditionKey > 1)
                {
                    IPlanningCondition pc = (IPlanningCondition)NewComponent("Welririx.CDR.Planning.PlanningCondition");
                    if (pc != null)
                    {
                        pc.PlanningConditionKey = planningConditionKey;
                        result = pc.LoadByKey();
                        // A row is removed only if the condition loads, its status allows editing
                        // its text, and it has no log entries, meaning its status was never
                        // changed. Each failed check shows a message instead, and the load result
                        // is still returned.
                        if (result.IsSuccess && !result.IsNoDataFound)
                        {
                            if (pc.Status.IsConditionTextEditable)
                            {
                                if (pc.PlanningConditionLogEntries.Count == 0)
                                {
                                    result = DeleteGridRows(gridState);
                                }
                                else
                                {
                                    OpenMessageBox("Cannot delete planning condition after status has been changed.");
                                }
                            }
                            else
                            {
                                OpenMessageBox("Non text editable planning condition cannot be deleted.");
                            }
                        }
                        else
                        {
                            OpenMessageBox("Cannot load deleted planning condition");
                        }
                    }
                    else
                    {
                        OpenMessageBox("Cannot create planning condition component.");
                    }
                }
                // The grid is refreshed whether or not the delete happened.
                gridState.Refresh(true);
            }

            return result;
        }

        // Contextually, SetPrimaryApplicant()
        private Result SetPrimaryApplicant()
        {
            Result result = Result.Success;
            IPlanningApplication app = (IPlanningApplication)CompList.GetByID(m_APPL);
            IContact c1 = (IContact)CompList.GetByID(m_COMPID_PRIMARYAPPLICANT);
            IContact info = (IContact)CompList.GetByID("Info");

            if (app != null && c1 != null)
            {
                int primaryApplicantKey = 0;
                foreach (IApplicant a in app.Applicants)
                {
                    if (a.IsPrimaryApplicant)
                    {
                        primaryApplicantKey = a.Contact.ContactKey;
                        break;
                    }
                }

                if (primaryApplicantKey != 0)
                {
                    c1.ContactKey = primaryApplicantKey;
                    result += c1.LoadByKey();
                }
                else
                {
                    result += c1.Clear();
                }

                // "Info" is overwritten only when the load or clear succeeded, so a failed load
                // leaves the previous info in place.
                if (result.IsSuccess)
                {
                    result = info.CopyFrom(c1);
                }
            }
            else
            {
                // Returned when the application or the primary-applicant contact is missing from
                // CompList.
                result = new Result(this, 0x1, ResultSeverity.Error, "Components came from CompList as null.");
            }
            return result;
        }

        /// <summary>
        /// Opens the hearing creator only for an application whose key is above 1, passing 0 and
        /// the application key by position. On close, RefreshHearingGrid reloads the application.
        /// An exception is shown in an error box and the result stays Success.
        /// </summary>
        public Result OnCreateHearing()
        {
            Result result = Result.Success;

            try
            {
                IPlanningApplication PlanApp = (IPlanningApplication)CompList.GetByID(m_APPL);
                if (PlanApp != null && PlanApp.PlanningApplicationKey > 1)
                {
                    result = CallChildApplet("Welririx.CDR.Planning.CreateHearingApplet"
                                , new EventDelegate(RefreshHearingGrid)
                                , new object[] { 0, PlanApp.PlanningApplicationKey }
                                );
                }
            }
            catch (Exception ex)
            {
                OpenErrorBox(ex);
            }

            return result;
        }

        /// <summary>
        /// Ignores its parameters and reloads the whole application, which also refreshes the
        /// hearing grid it was named for.
        /// </summary>
        public Result RefreshHearingGrid(params object[] oParams)
        {
            return ReloadApplication();
        }

        public Result OnZoomHearing()
        {
            Result result = Result.Success;

            // Passes the grid's SelectedKey as-is to the hearing viewer. OnApplicationReload runs
            // when that viewer closes.
            UI.GridState grid = (UI.GridState)GetControlValueContaining("gdPlanHearing");
            if (grid != null)
            {
                result = CallChildApplet("Welririx.CDR.Planning.HearingInfoViewerApplet"
                            , new EventDelegate(this.OnApplicationReload)
                            , new object[] { grid.SelectedKey});
            }

            return result;
        }
        /// <summary>
        /// This and the next four handlers share one pattern. Each opens a plan-copy applet with
        /// the loaded application as its only argument and no close callback, so nothing is
        /// reloaded when the child closes. A missing application returns Success without opening
        /// anything.
        /// </summary>
        public Result OnApplicantCheckIn()
        {
            Result result = Result.Success;
            IPlanningApplication app = (IPlanningApplication)CompList.GetByID(m_APPL);

            if (app != null)
            {
                result = CallChildApplet("Welririx.CDR.Planning.PlanPlanCopyApplicantCheckInApplet"
                            , null
                            , new object[] { app });
            }

            return result;
        }

        /// <summary>
        /// Same pattern as OnApplicantCheckIn, for the applicant check-out applet.
        /// </summary>
        public Result OnApplicantCheckOut()
        {
            Result result = Result.Success;
            IPlanningApplication app = (IPlanningApplication)CompList.GetByID(m_APPL);

            if (app != null)
            {
                result = CallChildApplet("Welririx.CDR.Planning.PlanPlanCopyApplicantCheckOutApplet"
                            , null
                            , new object[] { app });
            }

            return result;
        }

        /// <summary>
        /// Same pattern, for the outsource check-in applet.
        /// </summary>
        public Result OnOutsourceCheckIn()
        {
            Result result = Result.Success;
            IPlanningApplication app = (IPlanningApplication)CompList.GetByID(m_APPL);

            if (app != null)
            {
                result = CallChildApplet("Welririx.CDR.Planning.PlanPlanCopyOutsourceCheckInApplet"
                            , null
                            , new object[] { app });
            }

            return result;
        }

        /// <summary>
        /// Same pattern, for the outsource check-out applet.
        /// </summary>
        public Result OnOutsourceCheckOut()
        {
            Result result = Result.Success;
            IPlanningApplication app = (IPlanningApplication)CompList.GetByID(m_APPL);

            if (app != null)
            {
                result = CallChildApplet("Welririx.CDR.Planning.PlanPlanCopyOutsourceCheckOutApplet"
                            , null
                            , new object[] { app });
            }

            return result;
        }

        /// <summary>
        /// Same pattern, for the plan-copy edit applet.
        /// </summary>
        public Result OnCopyInfo()
        {
            Result result = Result.Success;
            IPlanningApplication app = (IPlanningApplication)CompList.GetByID(m_APPL);

            if (app != null)
            {
                result = CallChildApplet("Welririx.CDR.Planning.PlanPlanCopyEditApplet"
                            , null
                            , new object[] { app });
            }

            return result;
        }

        /// <summary>
        /// Same pattern, for the plan-copy status applet.
        /// </summary>
        public Result OnCopyStatus()
        {
            Result result = Result.Success;
            IPlanningApplication app = (IPlanningApplication)CompList.GetByID(m_APPL);

            if (app != null)
            {
                result = CallChildApplet("Welririx.CDR.Planning.PlanPlanCopyStatusApplet"
                            , null
                            , new object[] { app });
            }

            return result;
        }

        /// <summary>
        /// Clears the shared log component so the editor page opens blank. It then sets
        /// "IsAddNotUpdate" to true, which tells OnClickSaveEventLog to add instead of update.
        /// </summary>
        public Result OnEventLogRowAdd()
        {
            Result result = Result.Success;
            ILog log = (ILog)CompList.GetByID(m_COMPID_EventLog);
            if (log != null)
            {
                result += log.Clear();
                SaveStateValue("IsAddNotUpdate", true); // added new
                result += OpenModalWindow(PagePath + "/PlanApplViewerEventLogGridUpdate.aspx", 620, 436, "Event Log");
            }
            return result;
        }

        /// <summary>
        /// The first argument must be the log key as a boxed int. The editor opens only if both the
        /// clear and the load succeeded, and its mode flag is set to update.
        /// </summary>
        public Result OnEventLogRowChange(params object[] obj)
        {
            Result result = Result.Success;
            ILog log = (ILog)CompList.GetByID(m_COMPID_EventLog);
            if (log != null)
            {
                result += log.Clear();
                if (result.IsSuccess)
                {
                    log.LogKey = (int)obj[0];
                    result += log.Load();
                }

                if (result.IsSuccess)
                {
                    SaveStateValue("IsAddNotUpdate", false); // is not to set to add-new
                    result += OpenModalWindow(PagePath + "/PlanApplViewerEventLogGridUpdate.aspx", 620, 436, "Event Log");
                }
            }
            return result;
        }

        /// <summary>
        /// Saves the event-log editor only when page validation passes and "IsAddNotUpdate" exists
        /// in state. If the flag was cleared or never set, nothing is saved and Success is
        /// returned. A successful save advances the application's process state. The flag is
        /// cleared and the modal closed only when that also succeeds, so a failure keeps the editor
        /// open in the same mode.
        /// </summary>
        public Result OnClickSaveEventLog(params object[] obj)
        {
            Result result = Result.Success;
            if (ValidatePageControls())
            {
                ILog log = (ILog)CompList.GetByID(m_COMPID_EventLog);
                if (log != null)
                {
                    IPlanningApplication app = (IPlanningApplication)CompList.GetByID(m_APPL);
                    if (app != null && GetStateValue("IsAddNotUpdate") != null)
                    {
                        bool isAddNotUpdate = (bool)GetStateValue("IsAddNotUpdate");

                        if (!isAddNotUpdate)
                        {
                            result += UpdateEventLog(log, app);
                        }
                        else
                        {
                            result += AddEventLog(log, app);
                        }

                        if (result.IsSuccess)
                        {
                            result += app.ProcessNextState();
                        }
                        if (result.IsSuccess)
                        {
                            ClearStateValue("IsAddNotUpdate");
                            // The name passed, "UpdateEventLogGrid", is the same as the handler
                            // below.
                            CloseModalView("UpdateEventLogGrid");
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Reloads the application from storage, then refreshes the "gEventLog" grid, then reloads
        /// the viewer's application. Each step runs only when everything before it succeeded.
        /// </summary>
        public Result UpdateEventLogGrid(params object[] obj)
        {
            Result result = Result.Success;
            IPlanningApplication app = (IPlanningApplication)CompList.GetByID(m_APPL);
            if (app != null)
            {
                result += app.LoadByKey();
                if (result.IsSuccess)
                {
                    UI.GridState grid = (UI.GridState)GetControlValueContaining("gEventLog");
                    if (grid != null)
                    {
                        result += grid.Refresh(true);
                        if (result.IsSuccess)
                        {
                            result += ReloadApplication();
                        }
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// Links the new log entry to this application by setting its planning application key
        /// before AddLog is called.
        /// </summary>
        public Result AddEventLog(ILog eventlog, IPlanningApplication app)
        {
            Result result = Result.Success;
            eventlog.PlanningApplication.PlanningApplicationKey = app.PlanningApplicationKey;
            result += eventlog.AddLog();

            return result;
        }

        public Result UpdateEventLog(ILog eventlog, IPlanningApplication app)
        {
            Result result = Result.Success;
            // The log's existing link is kept, so an update only writes the fields loaded and
            // edited in the modal.
            result += eventlog.UpdateLog();

            return result;
        }

        /// <summary>
        /// Applies the process-state constraints to the header page only, and only when the process
        /// state key is above 1. For both the asset-viewer and the primary-applicant constraints,
        /// Optional and any value other than Required or NotVisible leave the fields as they are.
        /// </summary>
        private Result InitialLoadCheckConstraints(string loadingPage) //1.00 2012-09-04 added
        {
            Result result = Result.Success;
            IPlanningApplication app = (IPlanningApplication)CompList.GetByID(m_APPL);
            if (app != null && app.ProcessState.ProcessStateKey > 1 && loadingPage == "PlanApplicationViewerHeader")
            {
                CDRConstraintsEnum constraintOpt = GetConstraint(app.ProcessState.ProcessStateKey, CDRConstraintControlEnum.AssetViewer);
                if (constraintOpt != CDRConstraintsEnum.Optional)
                {
                    // Required marks the address, parcel, property and asset boxes. ebLocation is
                    // left as it is here, though NotVisible below hides it.
                    if (constraintOpt == CDRConstraintsEnum.Required)
                    {
                        UI.EditBox eb = (UI.EditBox)FindControl(GetDecoratedName("ebAddress"));
                        if (eb != null)
                        {
                            eb.Required = true;
                        }
                        eb = (UI.EditBox)FindControl(GetDecoratedName("ebParcel"));
                        if (eb != null)
                        {
                            eb.Required = true;
                        }
                        eb = (UI.EditBox)FindControl(GetDecoratedName("ebProperty"));
                        if (eb != null)
                        {
                            eb.Required = true;
                        }
                        eb = (UI.EditBox)FindControl(GetDecoratedName("ebAsset"));
                        if (eb != null)
                        {
                            eb.Required = true;
                        }
                    }
                    else if (constraintOpt == CDRConstraintsEnum.NotVisible)
                    {
                        UI.EditBox eb = (UI.EditBox)FindControl(GetDecoratedName("ebAddress"));
                        if (eb != null)
                        {
                            eb.Visible = false;
                        }
                        eb = (UI.EditBox)FindControl(GetDecoratedName("ebParcel"));
                        if (eb != null)
                        {
                            eb.Visible = false;
                        }
                        eb = (UI.EditBox)FindControl(GetDecoratedName("ebProperty"));
                        if (eb != null)
                        {
                            eb.Visible = false;
                        }
                        eb = (UI.EditBox)FindControl(GetDecoratedName("ebLocation"));
                        if (eb != null)
                        {
                            eb.Visible = false;
                        }
                        eb = (UI.EditBox)FindControl(GetDecoratedName("ebAsset"));
                        if (eb != null)
                        {
                            eb.Visible = false;
                        }
                    }
                }
                // The same rule is applied to the primary-applicant fields. Required marks only
                // the applicant box, while NotVisible also hides the last-name box.
                constraintOpt = GetConstraint(app.ProcessState.ProcessStateKey, CDRConstraintControlEnum.LinkPrimaryApplicant);
                if (constraintOpt != CDRConstraintsEnum.Optional)
                {
                    if (constraintOpt == CDRConstraintsEnum.Required)
                    {
                        UI.EditBox eb = (UI.EditBox)FindControl(GetDecoratedName("ebPrimaryAppl"));
                        if (eb != null)
                        {
                            eb.Required = true;
                        }
                    }
                    else if (constraintOpt == CDRConstraintsEnum.NotVisible)
                    {
                        UI.EditBox eb = (UI.EditBox)FindControl(GetDecoratedName("ebPrimaryAppl"));
                        if (eb != null)
                        {
                            eb.Visible = false;
                        }
                        eb = (UI.EditBox)FindControl(GetDecoratedName("ebPrimaryApplLastName"));
                        if (eb != null)
                        {
                            eb.Visible = false;
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Opens an asset viewer for the application's asset when its key is above 1. The
        /// application is loaded first if it is not yet loaded. When both linear offsets are 0 or
        /// less, the general asset viewer opens. Otherwise the roadway viewer gets the from and to
        /// feet, so from 0 to 250 feet opens the roadway viewer.
        /// </summary>
        public Result OnAssetInfoViewer()
        {
            Result result = Result.Success;
            int assetKey;
            IPlanningApplication app = (IPlanningApplication)CompList.GetByID(m_APPL);
            if (app != null)
            {
                if (!app.IsLoaded)
                {
                    app.LoadByKey();
                }
                assetKey = app.Asset.AssetKey;
                if (assetKey > 1)
                {
                    if (app.LinearFromFeet <= 0 && app.LinearToFeet <= 0)
                    {
                        result = CallChildApplet("Welririx.AssetManagement.AssetInfoViewerApplet", null, app.Asset.AssetKey);
                    }
                    else
                    {
                        result = CallChildApplet("Welririx.AssetManagement.Roadway.RoadwayInfoViewerApplet", null, app.Asset.AssetKey, app.LinearFromFeet, app.LinearToFeet, true);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Records the current source ID in the session under SessionPopupSource. It then opens the
        /// project-applications popup with a single true argument, and ProjectPopupClosed runs as
        /// its callback.
        /// </summary>
        public Result ProjectApplicationsPopup()
        {
            Result result = Result.Success;
            object[] arguments = new object[1];
            arguments[0] = true;
            VContext.Session[SessionPopupSource] = VContext.SourceID;
            result = CallChildApplet("Welririx.CDR.Project.ProjApplicationsPopupApplet",
                              new EventDelegate(ProjectPopupClosed), arguments);
            return result;
        }

        /// <summary>
        /// Clears the project-link component and opens its editor in add mode. It uses the same
        /// "IsAddNotUpdate" key as the event-log editor, so the editor opened last sets the mode
        /// for both save handlers.
        /// </summary>
        public Result OnProjectAdd()
        {
            Result result = Result.Success;
            IPlanningProjectApplication planProjApp = (IPlanningProjectApplication)CompList.GetByID(m_PlanProjApp);
            planProjApp.Clear();

            SaveStateValue("IsAddNotUpdate", true); // added new
            result = OpenModalWindow(PagePath + "/PlanApplViewerProjectEditor.aspx", 430, 366, "Associated Project");

            return result;
        }

        /// <summary>
        /// Loads the link chosen by the key in the first argument, a boxed int, then opens the same
        /// editor in update mode.
        /// </summary>
        public Result OnProjectUpdate(params object[] obj)
        {
            Result result = Result.Success;
            IPlanningProjectApplication planProjApp = (IPlanningProjectApplication)CompList.GetByID(m_PlanProjApp);
            planProjApp.Clear();
            planProjApp.PlanningProjectApplicationKey = (int)obj[0];
            planProjApp.Load();

            SaveStateValue("IsAddNotUpdate", false); // is not to set to add-new
            result = OpenModalWindow(PagePath + "/PlanApplViewerProjectEditor.aspx", 430, 366, "Associated Project");

            return result;
        }

        /// <summary>
        /// Deletes the project link removed from the "grBldgApps" grid, but only when the grid
        /// reports exactly one deleted key and the loaded key is above 1. If the link passed
        /// planning conditions down, a confirm page is opened and the close-view flag is set to
        /// true. Otherwise the flag is set to false and the link is deleted at once.
        /// </summary>
        public Result OnProjectDelete()
        {
            Result result = Result.Success;
            
            IPlanningProjectApplication planProjApp = (IPlanningProjectApplication)CompList.GetByID(m_PlanProjApp);
            planProjApp.Clear();
            UI.GridState deleteGrid = (UI.GridState)GetControlValueContaining("grBldgApps");

            if (deleteGrid != null && deleteGrid.DeletedKeys.Count == 1)
            {
                planProjApp.PlanningProjectApplicationKey = (int)deleteGrid.DeletedKeys[0];
                result += planProjApp.LoadByKey();
            }

            if (result.IsSuccess && planProjApp.PlanningProjectApplicationKey > 1)
            {
                if (planProjApp.GetInheritedPlanningConditionCount() > 0)
                {
                    // The link-delete type is saved as Building before the confirm page opens,
                    // along with the message loaded from PlanProjLinkDeleteConfirmMessageID.
                    SaveStateValue(m_STATE_LINKDELETETYPE, AssocApplicationTypes.Building);
                    string content = "";
                    LoadLocalString(ref content, PlanProjLinkDeleteConfirmMessageID);
                    SaveStateValue(m_STATE_LINKDELETECLOSEVIEWFLAG, true);
                    result += OpenModalWindow(this.PagePath + "/PlanningLinkDeleteConfirm.aspx", 430, 216, content);
                }
                else
                {
                    SaveStateValue(m_STATE_LINKDELETECLOSEVIEWFLAG, false);
                    result += DeletePlanProjLink();
                }
            }

            return result;
        }

        /// <summary>
        /// Deletes the project link currently held in m_PlanProjApp. The close-view flag saved by
        /// OnProjectDelete decides the next step. When true, the confirm modal is closed with
        /// "RefreshProjectGrid". When false, the grid is refreshed in place. If the flag is
        /// missing, unboxing it throws, and the catch shows the error in a box.
        /// </summary>
        public Result DeletePlanProjLink()
        {
            Result result = Result.Success;
            try
            {
                IPlanningProjectApplication planningProjectLink = (IPlanningProjectApplication)CompList.GetByID(m_PlanProjApp);
                if (planningProjectLink != null)
                {
                    result = planningProjectLink.DeletePlanningProjectApplication();
                }
                if (result.IsSuccess)
                {
                    if ((bool)GetStateValue(m_STATE_LINKDELETECLOSEVIEWFLAG))
                    {
                        result += CloseModalView("RefreshProjectGrid");
                    }
                    else
                    {
                        RefreshProjectGrid();
                    }
                    // The flag is cleared only after a successful delete, so a failed delete
                    // leaves it for the next attempt.
                    ClearStateValue(m_STATE_LINKDELETECLOSEVIEWFLAG);
                }
            }
            catch (Exception ex)
            {
                OpenErrorBox(ex);
            }
            return result;
        }

        /// <summary>
        /// Saves the project-link editor. "IsAddNotUpdate" is unboxed before validation, so it must
        /// already have been set by OnProjectAdd or OnProjectUpdate. The project application is
        /// found by the number typed in "ebAppNo". If it is not found, a message is shown and the
        /// method returns without saving.
        /// </summary>
        public Result OnProjectAppSave()
        {
            Result result = Result.Success;

            IPlanningProjectApplication planProjApp = (IPlanningProjectApplication)CompList.GetByID(m_PlanProjApp);
            IPlanningApplication planApp = (IPlanningApplication)CompList.GetByID(m_APPL);
            bool isAddNotUpdate = (bool)GetStateValue("IsAddNotUpdate");
            if (ValidatePageControls())
            {
                IProjectApplication projApp = (IProjectApplication)NewComponent("Welririx.CDR.Project.ProjectApplication", Context.CurrentUser);
                if (projApp != null)
                {
                    projApp.ApplicationNumber = (string)GetControlValue("ebAppNo");
                    result = projApp.LoadByID();
                    if (result.IsSuccess && !result.IsNoDataFound)
                    {
                        planProjApp.ProjectApplication.ProjectApplicationKey = projApp.ProjectApplicationKey;
                    }
                    else
                    {
                        OpenMessageBox("Cannot find project application.");
                        return result;
                    }
                }

                if (planProjApp != null && planApp != null)
                {
                    planProjApp.PlanningApplication.PlanningApplicationKey = planApp.PlanningApplicationKey;
                    // In add mode, a copy of the pending link is looked up with LoadByID. If a
                    // matching link already exists, a message is shown and nothing is added.
                    if (isAddNotUpdate)
                    {
                        IPlanningProjectApplication newPPA = (IPlanningProjectApplication)NewComponent("Welririx.CDR.Planning.PlanningProjectApplication", Context.CurrentUser);
                        if (newPPA != null)
                        {
                            newPPA.CopyFrom(planProjApp);
                            result = newPPA.LoadByID();
                            if (result.IsSuccess && !result.IsNoDataFound)
                            {
                                OpenMessageBox("Found Existing Planning Application");
                                return result;
                            }
                        }
                    }

                    if (isAddNotUpdate)
                    {
                        result = planProjApp.AddPlanningProjectApplication();
                    }
                    else
                    {
                        result = planProjApp.UpdatePlanningProjectApplication();
                    }

                    // After a successful add or update, the process state advances and the modal
                    // closes with "RefreshProjectGrid". The mode flag is not cleared here;
                    // OnProjectClosed does that.
                    if (result.IsSuccess)
                    {
                        result += planApp.ProcessNextState();
                        CloseModalView("RefreshProjectGrid");
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Runs when the project editor is closed. It clears the mode flag, reloads the application
        /// and closes the modal view, adding the close result to the reload result.
        /// </summary>
        public Result OnProjectClosed()
        {
            Result result = Result.Success;
            ClearStateValue("IsAddNotUpdate");
            result = ReloadApplication();
            result += CloseModalView("RefreshProjectGrid");
            return result;
        }

        /// <summary>
        /// Refreshes the "grProjects" grid if it exists. It then calls ReloadPlanCondGrid with no
        /// arguments, which reloads the conditions and the application without advancing the
        /// process state.
        /// </summary>
        public Result RefreshProjectGrid()
        {
            Result result = Result.Success;

            UI.GridState projectGrid = (UI.GridState)GetControlValueContaining("grProjects");
            if (projectGrid != null)
            {
                result = projectGrid.Refresh(true);
            }
            result += ReloadPlanCondGrid();

            return result;
        }
    }
}
