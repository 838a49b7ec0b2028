/*
 * Shows the status checks of one planning application as a stack of grids, one per check type,
 * inside a swappable status control. SetDefaultValues registers the application component under
 * m_Plan. InitView loads it and opens the page, InitialLoad advances its process state and swaps
 * in the grid control, and InitialLoad(string) works out which grids apply (ShowGrids) and fills
 * them (LoadStatusGrid, LoadGridWithStyle). Each loader splits one shared status table into master
 * and child rows, using the column layouts from InitilizeDatatable. Applet state carries the show
 * flags, the milestone, the show-all choice and a running grid top.
 */
using System;
using System.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.Core;
using Welririx.Core.Systems;
using Welririx.Core.Business;
using Welririx.Core.Infrastructure;
using Welririx.Core.DataContracts;
using System.Collections;
using System.Web;
using System.Web.SessionState;
using Welririx.UI.Web.Controls;
using System.Drawing;
using Welririx.CommonUtil;
using Welririx.Core.Components.Security;
using Welririx.CDR.Planning;
using Welririx.CDR.CodeEnforcement;


namespace Welririx.CDR.Planning 
{
    /// <summary>
    /// Every method here works on the one planning application component stored in CompList under
    /// m_Plan. The methods that fetch it with GetByID and cast it to IPlanningApplication depend on
    /// SetDefaultValues having registered it first.
    /// </summary>
    public class PlanCheckApplicationStatusApplet : ChildVisualApplet
    {

        /// <summary>
        /// Selects which grids LoadGridWithStyle fills. Values are compared with == rather than
        /// tested as bits, so only a single member or All is acted on. A combined value such as
        /// Fees | Hearings matches no branch and loads nothing. The zoom delegates pass one member
        /// to refresh a single grid, and InitialLoad(string) passes All.
        /// </summary>
        public enum PlanningGridFlags
        {
            Conditions = 1,
            Fees = 2,
            Hearings = 4,
            Miscellaneous = 8,
            PlanningConditions = 16,
            RequiredFields = 32,
            Reviews = 64,
            OpenCases = 128,
            Inspections = 256,
            All = 8191
        };

        /// <summary>
        /// Per-grid visibility switches computed by ShowGrids and saved in state under m_ShowGrid.
        /// LoadGridWithStyle reads them back and passes each one as a loader's bShowGrid argument.
        /// Being a struct, it is boxed when saved, so the value read back is a copy and changing
        /// that copy does not change the stored flags.
        /// </summary>
        public struct ShowPlanningGrid
        {
            public Boolean Conditions;
            public Boolean Fees;
            public Boolean Hearings;
            public Boolean Miscellaneous;
            /// <summary>
            /// ShowGrids never sets PlanningConditions or RequiredFields to true, and
            /// LoadGridWithStyle does not pass them on. The planning-condition and required-field
            /// grids decide their visibility from their row count alone.
            /// </summary>
            public Boolean PlanningConditions;
            public Boolean RequiredFields;
            public Boolean Reviews;
            public Boolean OpenCases;
            public Boolean Inspections;
        };

        #region CustomResult
        public enum CustomResultCodes { GridStateIsNull, ComponentFromCompListIsNull };
        #endregion CustomResult
        /// <summary>
        /// Vertical step added to the running GridTop after each grid is positioned. Starting from
        /// 0, the first three grids that get placed land at 0, 400 and 800 in the units of the
        /// grid's Top style.
        /// </summary>
        const int m_GridSpacing = 400;
        /// <summary>
        /// Keys under which the applet stores its per-view values in applet state.
        /// CleanUpStateSettings clears each of these four keys.
        /// </summary>
        const string m_GridTop = "GridTop";
        /// <summary>
        /// Holds the ProcessStateKey captured when the grids were last built. The zoom delegates
        /// compare the reloaded application's key against it to choose between refreshing one grid
        /// and swapping in the whole view.
        /// </summary>
        const string m_CurrentMilestone = "CurrentMS";
        const string m_ShowGrid = "ShowGrid";
        const string m_ShowAllFlag = "ShowAll";

        /// <summary>
        /// Component-list ID of the planning application. SetDefaultValues,
        /// GetMainBusObjPageCollection and every GetByID lookup in this class share this one key.
        /// </summary>
        private const string m_Plan = "PlanningApplication";

        public PlanCheckApplicationStatusApplet()	// Do NOT put anything here.
        {
        }

        #region Business Code

        /// <summary>
        /// Show-all choice last read from the cbShowAll check box, later handed to
        /// CheckApplicationStatus as bShowAll. The getter unboxes the state value, so the value
        /// must have been saved first; InitialLoad, InitialLoad(string) and OnShowAllChecked save
        /// it. After CleanUpStateSettings the cast of the missing value fails.
        /// </summary>
        public bool ShowAllFlag
        {
            get { return (bool)GetStateValue(m_ShowAllFlag); }
            set { this.SaveStateValue(m_ShowAllFlag, value); }
        }


        /// <summary>
        /// Running vertical position for the next grid placed on the page. Reading it changes
        /// state: the getter returns the stored value and saves value + m_GridSpacing. Consecutive
        /// reads starting from 0 therefore give 0, 400, 800. SetGridTop is the only reader, and
        /// InitialLoad(string) resets it to 0 before the grids are laid out.
        /// </summary>
        public int GridTop
        {
            get
            {
                int nTop = (int)GetStateValue(m_GridTop);
                this.SaveStateValue(m_GridTop, nTop + m_GridSpacing);
                return nTop;
            }
            set
            {
                this.SaveStateValue(m_GridTop, value);
            }
        }

        /// <summary>
        /// The clean up state settings.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            // The base cleanup runs first. Then this applet's own keys, including the "StatusData"
            // entry, are removed, so a later open does not see stale flags, positions or
            // milestones.
            base.CleanUpStateSettings();

            ClearStateValue("StatusData");
            ClearStateValue(m_GridTop);
            ClearStateValue(m_ShowGrid);
            ClearStateValue(m_CurrentMilestone);
            ClearStateValue(m_ShowAllFlag);
        }

        /// <summary>
        /// The set default values.
        /// </summary>
        /// <returns>The <see cref="Result"/>.</returns>
        protected override Result SetDefaultValues()
        {
            // Holds the base result. If the try block throws, the error is shown through
            // OpenErrorBox and this keeps whatever value it held at that point, instead of
            // carrying the exception back to the caller.
            Result theResult = Result.Success;

            try
            {
                theResult = base.SetDefaultValues();

                // Clearing first leaves the planning application as the only component in the
                // list. GetByID(m_Plan) then finds the newly created instance and not one left
                // from an earlier use of the applet.
                if (CompList != null)
                {
                    // Clear the collection of components first.
                    CompList.Clear();
                }
                // Creates the planning application component for the current user and registers it
                // under m_Plan. The rest of the applet retrieves it by that ID.
                CompList.Add(NewComponent("Welririx.CDR.Planning.PlanningApplication", Context.CurrentUser), m_Plan);

            }
            catch (Exception ex)
            {
                OpenErrorBox(ex);
            }

            return theResult;
        }

        /// <summary>
        /// Used for zooming back from the event calendar. See child applet ZoomToApplet(string sCallerUserCode, string key) for the implementation.
        /// </summary>
        /// <param name="BusObjColl">The bus obj coll.</param>
        /// <returns>The <see cref="Result"/>.</returns>
        public override Result GetMainBusObjPageCollection(out BusObjPageCollection BusObjColl)
        {
            // Returns a single entry pairing the status page with the planning application
            // component type and the m_Plan ID.
            BusObjColl = new BusObjPageCollection();
            BusObjColl.Add(new BusObjPageItem("PlanCheckApplicationStatus.aspx", "Welririx.CDR.Planning.PlanningApplication", m_Plan));
            return Result.Success;
        }

        /// <summary>
        /// Appends newCode to statusCodes unless an equal string is already present, so the list
        /// keeps first-occurrence order with no repeats. The scan is linear and keeps going after a
        /// match. For a list holding A and B, adding B leaves it unchanged and adding C gives A, B,
        /// C.
        /// </summary>
        private void CheckBeforeAdd(ArrayList statusCodes, String newCode)
        {
            bool bIsUnique = true;
            foreach (string val in statusCodes)
            {
                if (val == newCode)
                {
                    bIsUnique = false;
                }
            }
            if (bIsUnique)
            {
                statusCodes.Add(newCode);
            }
        }

        /// <summary>
        /// Collects the distinct case status codes named by the case status checks of the
        /// application's current process state, for use by CheckApplicationStatus. The list stays
        /// empty in three cases: the user lacks the code enforcement licence, the status code
        /// collection component cannot be created, or the process state key is 1 or less.
        /// </summary>
        protected System.Collections.ArrayList GetStatusCheckStatusCodes(IPlanningApplication objAppl)
        {
            Result theResult = Result.Success;
            System.Collections.ArrayList statusCodes = new System.Collections.ArrayList();
            if (CurrentUser.HasLicense("CDR Code Enforcement"))
            {

                IStatusCodeCollection theColl = (IStatusCodeCollection)this.NewComponent("Welririx.CDR.CodeEnforcement.StatusCodeCollection", this.CurrentUser);
                if (theColl != null)
                {

                    // objAppl.ProcessState is read without a null check, so callers must pass an
                    // application whose process state is loaded.
                    if (objAppl.ProcessState.ProcessStateKey > 1)
                    {                                      // don't bother with this if at start of the process
                        // Nested walk: it visits every status check of the state, then every case
                        // status check inside it. Each CaseInfoStatus goes through CheckBeforeAdd
                        // so repeated codes are dropped.
                        foreach (IProcessStateStatusCheck oStateCheck in objAppl.ProcessState.ProcessStateStatusChecks)
                        {

                            foreach (IProcessStateCaseStatusCheck oCaseStatusCheck in oStateCheck.ProcessStateCaseStatusChecks)
                            {
                                CheckBeforeAdd(statusCodes, oCaseStatusCheck.CaseInfoStatus);
                            }
                        }
                    }
                }
            }
            return statusCodes;
        }

        /// <summary>
        /// Handles loads for individual controls, and only the uccStatusGrids id triggers the grid
        /// build, provided the base load succeeded. The order matters. ShowGrids must save the show
        /// flags before LoadStatusGrid runs, because LoadGridWithStyle unboxes them from state. The
        /// milestone must be saved so the zoom delegates can compare against it later.
        /// </summary>
        protected override Result InitialLoad(string id)
        {
            Result theResult = Result.Success;

            theResult = base.InitialLoad(id);

            if (id == "uccStatusGrids" && theResult.IsSuccess)
            {
                // Restarts the stacking, so the first grid placed in this pass goes at the top,
                // position 0.
                GridTop = 0;
                if (theResult.IsSuccess)
                {
                    IPlanningApplication oPlan = (IPlanningApplication)CompList.GetByID(m_Plan);
                    // If the component is missing, nothing is loaded and the base result is
                    // returned.
                    if (oPlan != null)
                    {
                        //save the current show setting
                        ShowAllFlag = (bool)GetControlValue("cbShowAll");
                        // Snapshot of the process state the grids are built for; the zoom
                        // delegates compare against it after a viewer closes.
                        this.SaveStateValue(m_CurrentMilestone, oPlan.ProcessState.ProcessStateKey);
                        theResult = ShowGrids(oPlan);
                        if (theResult.IsSuccess)
                            theResult = LoadStatusGrid(ShowAllFlag, PlanningGridFlags.All);
                    }
                } 
              }

            return theResult;
        }

        /// <summary>
        /// Page-level load. It adds the base result and the outcome of advancing the process state
        /// into theResult, then swaps the status grid control into uccStatusGrids. Building that
        /// control's grids is the job of InitialLoad(string) when it is called with the
        /// uccStatusGrids id.
        /// </summary>
        protected override Result InitialLoad()
        {
            Result theResult = Result.Success;

            theResult += base.InitialLoad();
            IPlanningApplication oPlan = (IPlanningApplication)CompList.GetByID(m_Plan);
            // The component is cast and used without a null check, so SetDefaultValues must have
            // registered it. ProcessNextState runs before the grid control is swapped in, so the
            // grids describe the state the application is in after that call.
            theResult += oPlan.ProcessNextState();

            //save the current show setting
            ShowAllFlag = (bool)GetControlValue("cbShowAll");

            theResult += this.SwapView("uccStatusGrids", this.PagePath + "/PlanStatusGrids.ascx");
            return theResult;            

        }        

        /// <summary>
        /// The init view.
        /// </summary>
        /// <param name="bModal">True to display the applet as a modal dialog.</param>
        /// <param name="objKey">The object key.</param>
        /// <returns>The <see cref="Result"/>.</returns>
        public Result InitView(Boolean bModal, object objKey)
        {
            Result theResult = Result.Success;

            try
            {

                // Loads the application by the key passed in, then shows the status page: an 800
                // by 636 window when bModal is true, otherwise the current view page. objKey is
                // unboxed to int, so any other boxed type throws, and that exception also ends in
                // OpenErrorBox.
                IPlanningApplication oPlan = (IPlanningApplication)CompList.GetByID(m_Plan);
                oPlan.PlanningApplicationKey = (int)objKey;
                theResult = oPlan.LoadByKey();
                if (theResult.IsSuccess)
                {
                    if (bModal)
                    {
                        theResult = OpenWindow(this.PagePath + "/PlanCheckApplicationStatus.aspx", 800, 636);

                    }
                    else
                    {
                        SetViewPage(this.PagePath + "/PlanCheckApplicationStatus.aspx");
                    }
                }
                else
                {
                    // A failed load is rethrown with its description so the catch below shows it.
                    // theResult already holds the failure, and that is what the caller receives.
                    throw new Exception(theResult.Description);
                }

            }
            catch (Exception ex)
            {
                OpenErrorBox(ex);
            }

            return theResult;
        }

        /// <summary>
        /// Required Fields Status
        /// </summary>
        public Result LoadRequiredFieldsStatusGrid(DataTable dtStatus)
        {
            // Shows every status row whose column 3 reads Required as a flat list with no child
            // rows. With no matching rows, the grid is removed from the gbStatus group box so its
            // empty styling does not appear.
            Result theResult = Result.Success;

            DataTable dtMaster = new DataTable();
            DataTable dtChild = new DataTable();
            theResult += InitilizeDatatable(ref dtMaster, ref dtChild, "Required");

            // Loading Required Fields 
            foreach (DataRow dr in dtStatus.Rows)
            {
                if (dr[3].ToString() == "Required")
                {
                    // Column 0 (gcStatusRF) is filled from dr[3], so it holds the text Required on
                    // every row. The other ten values map by position onto the RF columns from
                    // InitilizeDatatable, and gcInspRevTypeRF stays at its default.
                    dtMaster.Rows.Add(new object[] { dr[3], dr[1], dr[2], dr[3], dr[4], dr[5], dr[6], dr[7], dr[8], dr[9], dr[10] });
                }
            }

            // FindControl returns the live Grid when the control exists in this request. When it
            // does not, the branches below fall back to the GridState saved under a name
            // containing the grid id.
            Grid grid = (Grid)FindControl("gRequiredStatus");

            if (grid != null && dtMaster.Rows.Count == 0)
            {
                // there are no grids to show so remove the grid so that the subgrid style doesn't show up

                GroupBox gbStatus = (GroupBox)FindControl("gbStatus");

                if (gbStatus != null)
                {
                    gbStatus.Controls.Remove(grid);
                }
            }

            if (dtMaster.Rows.Count > 0)
            {
                if (grid != null)
                {
                    // SetGridTop reads GridTop, which also moves the shared position down by 400
                    // for the next grid placed.
                    SetGridTop(grid);
                    grid.AddData(dtMaster);
                    for (int i = 0; i < dtMaster.Rows.Count; i++)
                    {
                        // Every row's status cell is painted red. The value passed to identify the
                        // row is column 2, the item description.
                        grid.State.SetCellForeground(dtMaster.Rows[i].ItemArray[2].ToString(), "gcStatusRF", Color.Red);
                    }
                }
                else // if grid is null
                {
                    // Without a live grid, the saved state receives the rows and is refreshed. No
                    // red colouring is applied in this path.
                    GridState gridState = (GridState)GetControlValueContaining("gRequiredStatus");
                    if (gridState != null)
                    {
                        gridState.AddData(dtMaster);
                        gridState.Refresh(true);
                    }
                }

            }

            return theResult;
        }

        /// <summary>
        /// Open Cases Status
        /// </summary>
        public Result LoadOpenCaseStatusGrid(DataTable dtStatus, Boolean bShowGrid)
        {
            // Splits the Open Case rows into master rows, whose key column 5 reads 0, and child
            // rows with any other key. It then shows them as a master grid with sub-rows bound
            // through gcProcessStateKeyOC. Unlike the required-field loader, this one removes the
            // grid whenever bShowGrid is false, whatever the data.
            Result theResult = Result.Success;

            DataTable dtMaster = new DataTable();
            DataTable dtChild = new DataTable();
            theResult += InitilizeDatatable(ref dtMaster, ref dtChild, "Open Case");

            foreach (DataRow dr in dtStatus.Rows)
            {
                // Example: an Open Case row with key 57 becomes a child and one with key 0 becomes
                // a master heading. The child copy passes its due date through BlankIfMinDate, so
                // a minimum date shows blank.
                if (dr[4].ToString() == "Open Case" && dr[5].ToString() != "0")
                {
                    dtChild.Rows.Add(new object[] { dr[0], dr[1], dr[2], dr[3], dr[4], dr[5], dr[6], dr[7], dr[8], BlankIfMinDate(dr[9].ToString()), dr[10] });
                }
                else if (dr[4].ToString() == "Open Case")
                {
                    dtMaster.Rows.Add(new object[] { dr[0], dr[1], dr[2], dr[3], dr[4], dr[5], dr[6], dr[7], dr[8], dr[9], dr[10] });
                }
            }

            Grid grid = (Grid)FindControl("gOpenCaseStatus");

            // There are no grids to show and bShowGrid flag is false
            // so remove the grid so that the subgrid style doesn't show up

            if (grid != null && bShowGrid == false)
            {
                GroupBox gbStatus = (GroupBox)FindControl("gbStatus");

                if (gbStatus != null)
                {
                    gbStatus.Controls.Remove(grid);
                }
            }

            // Taken only when there is at least one master row and the grid is enabled. With no
            // master rows, child rows are not shown at all, because the child table only reaches
            // the grid through LoadOpenCaseSubGrids.
            if (dtMaster.Rows.Count > 0 && bShowGrid != false)
            {
                Object objGrid = null;
                GridState gridState = null;
                // objGrid and gridState point either at the live Grid and its State, or at the
                // saved GridState. The colouring below therefore works the same in both cases, and
                // LoadOpenCaseSubGrids tells the two apart by type.
                if (grid != null)
                {
                    SetGridTop(grid);
                    gridState = grid.State;
                    objGrid = grid;
                }
                else
                {
                    gridState = (GridState)GetControlValueContaining("gOpenCaseStatus");
                    objGrid = gridState;
                }

                // When neither a live grid nor saved state exists, the data is dropped and
                // theResult keeps its earlier value.
                if (objGrid != null)
                {
                    theResult += LoadOpenCaseSubGrids(objGrid, dtMaster, dtChild);

                    for (int i = 0; i < dtMaster.Rows.Count; i++)
                    {
                        // Master rows are coloured by their status column: anything other than
                        // Successful is red, Successful is black. The row is identified by column
                        // 7, the process state key, which is also the key linking child rows to
                        // their master.
                        if (dtMaster.Rows[i].ItemArray[0].ToString() != "Successful")
                        {
                            gridState.SetCellForeground(dtMaster.Rows[i].ItemArray[7].ToString(), "gcStatusOC", Color.Red);
                        }
                        else
                        {
                            gridState.SetCellForeground(dtMaster.Rows[i].ItemArray[7].ToString(), "gcStatusOC", Color.Black);
                        }
                    }

                    // Refresh(true) comes after the colouring, so the refreshed state includes
                    // both the new data and the colours.
                    gridState.Refresh(true);
                }

            }
            else if (bShowGrid)
            {
                if (grid != null)
                    grid.AddData(dtMaster);
                else
                {
                    GridState gridState = (GridState)GetControlValueContaining("gOpenCaseStatus");
                    if (gridState != null)
                    {
                        gridState.ClearData();
                        gridState.Refresh(true);
                    }
                }
            }

            return theResult;
        }

        /// <summary>
        /// Open Cases Sub Grid 
        /// </summary>
        public Result LoadOpenCaseSubGrids(object oGrid, DataTable dtMaster, DataTable dtChild)
        {
            // Loads master rows into either a live Grid or a GridState, chosen by the runtime type
            // of oGrid. With no master rows it does nothing and returns Success. Child columns are
            // built here only for a live grid that has child rows; the saved state only receives
            // new data, and no columns are added to it.
            Result theResult = Result.Success;
            Grid grid = oGrid as Grid;
            if (dtMaster.Rows.Count > 0)
            {
                if (grid != null)
                {
                    grid.AddData(dtMaster);
                    if (dtChild.Rows.Count > 0)
                    {

                        // The binder is keyed on gcProcessStateKeyOC, the column name
                        // InitilizeDatatable gives both tables. SubDataSource supplies the child
                        // rows it shows, so these names must match the prefix used when the tables
                        // were built.
                        GridSubColumnBind binder = new GridSubColumnBind();
                        grid.Columns.Add(binder);
                        binder.PrimaryColumn = "gcProcessStateKeyOC";
                        grid.SubDataSource = dtChild;


                        // The case key column is always hidden; it only serves as the zoom key for
                        // the description column below.
                        GridColumn gcKeyOC = new GridColumn("gcKeyOC", "Number", "gcKeyOC");
                        gcKeyOC.DataType = Welririx.UI.Web.Controls.DataType.Number;
                        gcKeyOC.HideAlways = true;
                        binder.Columns.Add(gcKeyOC);

                        // The description column zooms to the case viewer using the hidden key in
                        // gcKeyOC, and names ZoomOpenCaseDelegate as the method to run when the
                        // viewer returns.
                        GridColumn gcItemDescriptionOC = new GridColumn("gcItemDescriptionOC", "Number", "gcItemDescriptionOC");
                        gcItemDescriptionOC.Width = 500;
                        gcItemDescriptionOC.ZoomColumn = "gcKeyOC";
                        gcItemDescriptionOC.ZoomDelegate = "ZoomOpenCaseDelegate";
                        gcItemDescriptionOC.Zoom = "Welririx.CDR.CodeEnforcement.CaseViewerApplet";
                        binder.Columns.Add(gcItemDescriptionOC);

                        GridColumn gcItemStatusOC = new GridColumn("gcItemStatusOC", "Status", "gcItemStatusOC");
                        gcItemStatusOC.Width = 400;
                        binder.Columns.Add(gcItemStatusOC);

                        GridColumn gcProcessStateKeyOC = new GridColumn("gcProcessStateKeyOC", "gcProcessStateKey", "gcProcessStateKeyOC");
                        gcProcessStateKeyOC.HideAlways = true;
                        binder.Columns.Add(gcProcessStateKeyOC);

                        // AddStyleColumn is called last, after all the data columns have been
                        // added to the binder.
                        binder.AddStyleColumn();

                    }

                    // Each child row is painted black when its gcStatusOC reads Successful, and
                    // red otherwise. When dtChild is empty, no binder was added and this loop has
                    // nothing to do.
                    foreach (DataRow dr in dtChild.Rows)
                    {
                        grid.SetRowForeground(dr, dr["gcStatusOC"].ToString() == "Successful" ? Color.Black : Color.Red);
                    }
                }
                else
                {
                    GridState gridState = oGrid as GridState;
                    if (gridState != null)
                    {
                        gridState.AddData(dtMaster);
                        gridState.SubDataSource = dtChild;
                        gridState.Refresh(true); // this is so that the grid knows that the data changed and to reset the style

                        foreach (DataRow dr in dtChild.Rows)
                        {
                            gridState.SetRowForeground(dr, dr["gcStatusOC"].ToString() == "Successful" ? Color.Black : Color.Red);
                        }
                    }
                }
            }

            return theResult;
        }



        /// <summary>
        /// The zoom open case delegate.
        /// </summary>
        /// <returns>The <see cref="Result"/>.</returns>
        public Result ZoomOpenCaseDelegate()
        {
            // Runs after the case viewer returns. It reloads the application with its collections
            // processed recursively, then compares its process state with the milestone saved when
            // the grids were built.
            Result theResult = Result.Success;

            int planApplicationKey = 1;

            IPlanningApplication oPlan = (IPlanningApplication)CompList.GetByID(m_Plan);
            if (oPlan != null)
            {
                // The key is saved before Clear and written back afterwards, so LoadByKey fetches
                // the same application.
                planApplicationKey = oPlan.PlanningApplicationKey;
                oPlan.Clear();
                oPlan.ProcessCollectionsRecursively = true;

                oPlan.PlanningApplicationKey = planApplicationKey;
                theResult = oPlan.LoadByKey();
                // Both tests are needed: a load that finds no data is skipped even if it also
                // reports success.
                if (theResult.IsSuccess && !theResult.IsNoDataFound)
                {
                    int currMilestone = (int)GetStateValue(m_CurrentMilestone);

                    // If the milestone is unchanged, only the open case grid is reloaded. If it
                    // differs, the whole status control is swapped back in, and the status,
                    // process state and comments fields are set from the reloaded application.
                    if (currMilestone == oPlan.ProcessState.ProcessStateKey)
                    {
                        theResult = LoadStatusGrid(ShowAllFlag, PlanningGridFlags.OpenCases);
                    }
                    else
                    {
                        theResult += this.SwapView("uccStatusGrids", this.PagePath + "/PlanStatusGrids.ascx");
                        SetControlValue(GetDecoratedName("ebStatus"), oPlan.PlanApplicationStatus.Code);
                        SetControlValue(GetDecoratedName("ebProcessState"), oPlan.ProcessState.Code);
                        SetControlValue(GetDecoratedName("hcComments"), oPlan.ProcessState.Comments);
                    }
                }
            }
            return theResult;
        }

        /// <summary>
        /// Planning Condition Status
        /// </summary>
        public Result LoadPlanningConditionStatusGrid(DataTable dtStatus)
        {
            // Takes every Planning Condition row as a master row. There are no child rows and no
            // bShowGrid flag, so the grid is removed only when no such rows exist.
            Result theResult = Result.Success;

            DataTable dtMaster = new DataTable();
            DataTable dtChild = new DataTable();
            theResult += InitilizeDatatable(ref dtMaster, ref dtChild, "Planning Condition");

            foreach (DataRow dr in dtStatus.Rows)
            {
                if (dr[4].ToString() == "Planning Condition")
                {
                    // Values are rearranged. The source status dr[0] goes into column 3, and
                    // source column 3 goes into the status column. The description-pane and
                    // assignment fields are blanked, column 7 is fixed at 1 (the string converts
                    // to the Int32 column), and column 10 takes dr[6].
                    dtMaster.Rows.Add(new object[] { dr[3], dr[1], dr[2], dr[0], dr[4], dr[5], "", "1", "", "", dr[6] });
                }
            }

            Grid grid = (Grid)FindControl("gPlanCondStatus");

            if (grid != null && dtMaster.Rows.Count == 0)
            {
                // there are no grids to show so remove the grid so that the subgrid style doesn't show up

                GroupBox gbStatus = (GroupBox)FindControl("gbStatus");

                if (gbStatus != null)
                {
                    gbStatus.Controls.Remove(grid);
                }
            }


            if (dtMaster.Rows.Count > 0)
            {
                if (grid != null)
                {
                    SetGridTop(grid);
                    grid.AddData(dtMaster);
                    for (int i = 0; i < dtMaster.Rows.Count; i++)
                    {
                        // Only rows whose column 3, the source status, reads Failed are painted
                        // red, and the row is identified by the key in column 5. Other rows keep
                        // the default colour.
                        if (dtMaster.Rows[i].ItemArray[3].ToString() == "Failed")
                        {
                            grid.State.SetCellForeground(dtMaster.Rows[i].ItemArray[5].ToString(), "gcStatusPC", Color.Red);
                        }
                    }
                }
                else // if grid is null
                {
                    // With no live grid, the rows go into the saved state without any colouring.
                    GridState gridState = (GridState)GetControlValueContaining("gPlanCondStatus");
                    if (gridState != null)
                    {
                        gridState.AddData(dtMaster);
                        gridState.Refresh(true);
                    }
                }

            }


            return theResult;
        }

        /// <summary>
        /// Opens the planning condition editor as a child applet for the key in obj[0], passing the
        /// application key and the component itself. ZoomPlanCondDelegate is set as the return
        /// handler. obj[0] must be present and its text must parse as an int, or the index or
        /// int.Parse throws. Without the component, nothing opens and Success is returned.
        /// </summary>
        public Result OnZoomPlanningCondition(params object[] obj)
        {
            Result theResult = Result.Success;
            IPlanningApplication oPlan = (IPlanningApplication)CompList.GetByID(m_Plan);
            if (oPlan != null)
            {
                int planCondKey = int.Parse(obj[0].ToString());
                theResult = CallChildApplet("Welririx.CDR.Planning.PlanConditionEditorPLANApplet", new EventDelegate(ZoomPlanCondDelegate), true, false, planCondKey, oPlan.PlanningApplicationKey, oPlan);
            }
            return theResult;
        }

        /// <summary>
        /// Same reload-and-compare sequence as ZoomOpenCaseDelegate. When the milestone is
        /// unchanged, only the planning condition grid is refreshed.
        /// </summary>
        public Result ZoomPlanCondDelegate(params object[] obj)
        {
            Result theResult = Result.Success;

            int planApplicationKey = 1;

            IPlanningApplication oPlan = (IPlanningApplication)CompList.GetByID(m_Plan);
            if (oPlan != null)
            {
                planApplicationKey = oPlan.PlanningApplicationKey;
                oPlan.Clear();
                oPlan.ProcessCollectionsRecursively = true;

                oPlan.PlanningApplicationKey = planApplicationKey;
                theResult = oPlan.LoadByKey();
                if (theResult.IsSuccess && !theResult.IsNoDataFound)
                {
                    int currMilestone = (int)GetStateValue(m_CurrentMilestone);

                    if (currMilestone == oPlan.ProcessState.ProcessStateKey)
                    {
                        theResult = LoadStatusGrid(ShowAllFlag, PlanningGridFlags.PlanningConditions);
                    }
                    else
                    {
                        theResult += this.SwapView("uccStatusGrids", this.PagePath + "/PlanStatusGrids.ascx");
                        SetControlValue(GetDecoratedName("ebStatus"), oPlan.PlanApplicationStatus.Code);
                        SetControlValue(GetDecoratedName("ebProcessState"), oPlan.ProcessState.Code);
                        SetControlValue(GetDecoratedName("hcComments"), oPlan.ProcessState.Comments);
                    }
                }
            }
            return theResult;
        }

        /// <summary>
        /// Condition Status
        /// </summary>
        public Result LoadConditionStatusGrid(DataTable dtStatus, Boolean bShowGrid)
        {
            // Condition rows are split into master rows (key 0) and child rows (any other key). As
            // in the fee loader, the child copy keeps the due date as given. The open case,
            // hearing, review and inspection loaders pass it through BlankIfMinDate instead.
            Result theResult = Result.Success;

            DataTable dtMaster = new DataTable();
            DataTable dtChild = new DataTable();
            theResult += InitilizeDatatable(ref dtMaster, ref dtChild, "Condition");

            foreach (DataRow dr in dtStatus.Rows)
            {
                if (dr[4].ToString() == "Condition" && dr[5].ToString() != "0")
                {
                    dtChild.Rows.Add(new object[] { dr[0], dr[1], dr[2], dr[3], dr[4], dr[5], dr[6], dr[7], dr[8], dr[9], dr[10] });
                }
                else if (dr[4].ToString() == "Condition")
                {
                    dtMaster.Rows.Add(new object[] { dr[0], dr[1], dr[2], dr[3], dr[4], dr[5], dr[6], dr[7], dr[8], dr[9], dr[10] });
                }
            }

            Grid grid = (Grid)FindControl("gCondStatus");

            // There are no grids to show and bShowGrid flag is false
            // so remove the grid so that the subgrid style doesn't show up

            if (grid != null && bShowGrid == false)
            {
                GroupBox gbStatus = (GroupBox)FindControl("gbStatus");

                if (gbStatus != null)
                {
                    gbStatus.Controls.Remove(grid);
                }
            }

            // Same placement rule as the other grids: SetGridTop runs only for a live grid that
            // actually has master rows, so hidden or empty grids take no vertical space.
            if (dtMaster.Rows.Count > 0 && bShowGrid != false)
            {
                Object objGrid = null;
                GridState gridState = null;
                if (grid != null)
                {
                    SetGridTop(grid);
                    gridState = grid.State;
                    objGrid = grid;
                }
                else
                {
                    gridState = (GridState)GetControlValueContaining("gCondStatus");
                    objGrid = gridState;
                }

                if (objGrid != null)
                {
                    // The sub-grid loader adds the master rows and binds the children before the
                    // master status cells are coloured, so the cells being coloured already exist.
                    theResult += LoadConditionSubGrids(objGrid, dtMaster, dtChild);

                    for (int i = 0; i < dtMaster.Rows.Count; i++)
                    {
                        if (dtMaster.Rows[i].ItemArray[0].ToString() != "Successful")
                        {
                            gridState.SetCellForeground(dtMaster.Rows[i].ItemArray[7].ToString(), "gcStatusC", Color.Red);
                        }
                        else
                        {
                            gridState.SetCellForeground(dtMaster.Rows[i].ItemArray[7].ToString(), "gcStatusC", Color.Black);
                        }
                    }

                    gridState.Refresh(true);
                }

            }
            else if (bShowGrid)
            {
                if (grid != null)
                    grid.AddData(dtMaster);
                else
                {
                    GridState gridState = (GridState)GetControlValueContaining("gCondStatus");
                    if (gridState != null)
                    {
                        gridState.ClearData();
                        gridState.Refresh(true);
                    }
                }
            }

            return theResult;
        }

        /// <summary>
        /// Condition Sub Grid
        /// </summary>
        public Result LoadConditionSubGrids(object oGrid, DataTable dtMaster, DataTable dtChild)
        {
            // Same structure as LoadOpenCaseSubGrids, except that the binder column itself is
            // hidden and there is no zoom column. Child rows show a description rendered with the
            // HTML editor, a status and the hidden gcProcessStateKeyC link key.
            Result theResult = Result.Success;
            Grid grid = oGrid as Grid;
            if (dtMaster.Rows.Count > 0)
            {
                if (grid != null)
                {
                    grid.AddData(dtMaster);
                    if (dtChild.Rows.Count > 0)
                    {

                        GridSubColumnBind binder = new GridSubColumnBind();
                        grid.Columns.Add(binder);
                        binder.PrimaryColumn = "gcProcessStateKeyC";
                        binder.HideAlways = true;
                        grid.SubDataSource = dtChild;

                        GridColumn gcItemDescriptionC = new GridColumn("gcItemDescriptionC", "Description", "gcItemDescriptionC");
                        gcItemDescriptionC.Width = 400;
                        gcItemDescriptionC.UseHTMLEditor = true;
                        binder.Columns.Add(gcItemDescriptionC);

                        GridColumn gcItemStatusC = new GridColumn("gcItemStatusC", "Status", "gcItemStatusC");
                        gcItemStatusC.Width = 400;
                        binder.Columns.Add(gcItemStatusC);

                        GridColumn gcProcessStateKeyC = new GridColumn("gcProcessStateKeyC", "gcProcessStateKeyFee", "gcProcessStateKeyC");
                        gcProcessStateKeyC.HideAlways = true;
                        binder.Columns.Add(gcProcessStateKeyC);

                        binder.AddStyleColumn();

                    }

                    // Condition child rows are black only when their gcStatusC reads Successful;
                    // every other status is red.
                    foreach (DataRow dr in dtChild.Rows)
                    {
                        grid.SetRowForeground(dr, dr["gcStatusC"].ToString() == "Successful" ? Color.Black : Color.Red);
                    }
                }
                else
                {
                    GridState gridState = oGrid as GridState;
                    if (gridState != null)
                    {
                        gridState.AddData(dtMaster);
                        gridState.SubDataSource = dtChild;
                        gridState.Refresh(true); // this is so that the grid knows that the data changed and to reset the style

                        foreach (DataRow dr in dtChild.Rows)
                        {
                            gridState.SetRowForeground(dr, dr["gcStatusC"].ToString() == "Successful" ? Color.Black : Color.Red);
                        }
                    }
                }
            }

            return theResult;
        }

        /// <summary>
        /// Fees Status
        /// </summary>
        public Result LoadFeeStatusGrid(DataTable dtStatus, Boolean bShowGrid)
        {
            // Fee rows follow the same master/child split on key column 5, and the grid is removed
            // when bShowGrid is false.
            Result theResult = Result.Success;

            DataTable dtMaster = new DataTable();
            DataTable dtChild = new DataTable();
            theResult += InitilizeDatatable(ref dtMaster, ref dtChild, "Fee");

            foreach (DataRow dr in dtStatus.Rows)
            {
                if (dr[4].ToString() == "Fee" && dr[5].ToString() != "0")
                {
                    dtChild.Rows.Add(new object[] { dr[0], dr[1], dr[2], dr[3], dr[4], dr[5], dr[6], dr[7], dr[8], dr[9], dr[10] });
                }
                else if (dr[4].ToString() == "Fee")
                {
                    dtMaster.Rows.Add(new object[] { dr[0], dr[1], dr[2], dr[3], dr[4], dr[5], dr[6], dr[7], dr[8], dr[9], dr[10] });
                }
            }

            Grid grid = (Grid)FindControl("gFeeStatus");

            // There are no grids to show and bShowGrid flag is false
            // so remove the grid so that the subgrid style doesn't show up

            if (grid != null && bShowGrid == false)
            {
                GroupBox gbStatus = (GroupBox)FindControl("gbStatus");

                if (gbStatus != null)
                {
                    gbStatus.Controls.Remove(grid);
                }
            }

            if (dtMaster.Rows.Count > 0 && bShowGrid != false)
            {
                Object objGrid = null;
                GridState gridState = null;
                if (grid != null)
                {
                    SetGridTop(grid);
                    gridState = grid.State;
                    objGrid = grid;
                }
                else
                {
                    gridState = (GridState)GetControlValueContaining("gFeeStatus");
                    objGrid = gridState;
                }

                if (objGrid != null)
                {
                    // LoadFeeSubGrids places the rows. Afterwards each master status cell
                    // gcStatusFee is coloured from column 0, red unless it reads Successful.
                    theResult += LoadFeeSubGrids(objGrid, dtMaster, dtChild);

                    for (int i = 0; i < dtMaster.Rows.Count; i++)
                    {
                        if (dtMaster.Rows[i].ItemArray[0].ToString() != "Successful")
                        {
                            gridState.SetCellForeground(dtMaster.Rows[i].ItemArray[7].ToString(), "gcStatusFee", Color.Red);
                        }
                        else
                        {
                            gridState.SetCellForeground(dtMaster.Rows[i].ItemArray[7].ToString(), "gcStatusFee", Color.Black);
                        }
                    }

                    gridState.Refresh(true);
                }

            }
            else if (bShowGrid)
            {
                if (grid != null)
                    grid.AddData(dtMaster);
                else
                {
                    GridState gridState = (GridState)GetControlValueContaining("gFeeStatus");
                    if (gridState != null)
                    {
                        gridState.ClearData();
                        gridState.Refresh(true);
                    }
                }
            }

            return theResult;
        }

        /// <summary>
        /// Fee Sub Grid
        /// </summary>
        public Result LoadFeeSubGrids(object oGrid, DataTable dtMaster, DataTable dtChild)
        {
            // Same structure as the condition sub-grid, but a fee child row counts as good when
            // its status reads either Successful or Passed.
            Result theResult = Result.Success;
            Grid grid = oGrid as Grid;
            if (dtMaster.Rows.Count > 0)
            {
                if (grid != null)
                {
                    grid.AddData(dtMaster);
                    if (dtChild.Rows.Count > 0)
                    {

                        GridSubColumnBind binder = new GridSubColumnBind();
                        grid.Columns.Add(binder);
                        binder.PrimaryColumn = "gcProcessStateKeyFee";
                        binder.HideAlways = true;
                        grid.SubDataSource = dtChild;

                        GridColumn gcItemDescriptionFee = new GridColumn("gcItemDescriptionFee", "Description", "gcItemDescriptionFee");
                        gcItemDescriptionFee.Width = 700;
                        // The second assignment replaces the first, so the description column ends
                        // up as the 400px width parsed by Unit.Parse.
                        gcItemDescriptionFee.Width = System.Web.UI.WebControls.Unit.Parse("400px");
                        binder.Columns.Add(gcItemDescriptionFee);

                        GridColumn gcItemStatusFee = new GridColumn("gcItemStatusFee", "Status", "gcItemStatusFee");
                        gcItemStatusFee.Width = 400;
                        binder.Columns.Add(gcItemStatusFee);

                        GridColumn gcProcessStateKeyFee = new GridColumn("gcProcessStateKeyFee", "gcProcessStateKeyFee", "gcProcessStateKeyFee");
                        gcProcessStateKeyFee.HideAlways = true;
                        binder.Columns.Add(gcProcessStateKeyFee);

                        binder.AddStyleColumn();

                    }

                    // Example: a child with status Passed or Successful is black, while one with
                    // status Due, or any other text, is red.
                    foreach (DataRow dr in dtChild.Rows)
                    {
                        grid.SetRowForeground(dr, dr["gcStatusFee"].ToString() == "Successful" || dr["gcStatusFee"].ToString() == "Passed" ? Color.Black : Color.Red);
                    }
                }
                else
                {
                    GridState gridState = oGrid as GridState;
                    if (gridState != null)
                    {
                        gridState.AddData(dtMaster);
                        gridState.SubDataSource = dtChild;
                        gridState.Refresh(true); // this is so that the grid knows that the data changed and to reset the style

                        foreach (DataRow dr in dtChild.Rows)
                        {
                            gridState.SetRowForeground(dr, dr["gcStatusFee"].ToString() == "Successful" || dr["gcStatusFee"].ToString() == "Passed" ? Color.Black : Color.Red);
                        }
                    }
                }
            }

            return theResult;
        }

        /// <summary>
        /// Hearing Status
        /// </summary>
        public Result LoadHearingStatusGrid(DataTable dtStatus, Boolean bShowGrid)
        {
            // Hearing rows copy twelve source values, so gcInspRevTypeH is filled in both tables
            // and feeds the Type sub-column. Child rows blank a minimum due date.
            Result theResult = Result.Success;

            DataTable dtMaster = new DataTable();
            DataTable dtChild = new DataTable();
            theResult += InitilizeDatatable(ref dtMaster, ref dtChild, "Hearing");

            foreach (DataRow dr in dtStatus.Rows)
            {
                if (dr[4].ToString() == "Hearing" && dr[5].ToString() != "0")
                {
                    dtChild.Rows.Add(new object[] { dr[0], dr[1], dr[2], dr[3], dr[4], dr[5], dr[6], dr[7], dr[8], BlankIfMinDate(dr[9].ToString()), dr[10], dr[11] });
                }
                else if (dr[4].ToString() == "Hearing")
                {
                    dtMaster.Rows.Add(new object[] { dr[0], dr[1], dr[2], dr[3], dr[4], dr[5], dr[6], dr[7], dr[8], dr[9], dr[10], dr[11]  });
                }
            }

            Grid grid = (Grid)FindControl("gHearStatus");

            // There are no grids to show and bShowGrid flag is false
            // so remove the grid so that the subgrid style doesn't show up

            if (grid != null && bShowGrid == false)
            {
                GroupBox gbStatus = (GroupBox)FindControl("gbStatus");

                if (gbStatus != null)
                {
                    gbStatus.Controls.Remove(grid);
                }
            }

            if (dtMaster.Rows.Count > 0 && bShowGrid != false)
            {
                Object objGrid = null;
                GridState gridState = null;
                if (grid != null)
                {
                    SetGridTop(grid);
                    gridState = grid.State;
                    objGrid = grid;
                }
                else
                {
                    gridState = (GridState)GetControlValueContaining("gHearStatus");
                    objGrid = gridState;
                }

                if (objGrid != null)
                {
                    theResult += LoadHearingSubGrids(objGrid, dtMaster, dtChild);

                    for (int i = 0; i < dtMaster.Rows.Count; i++)
                    {
                        if (dtMaster.Rows[i].ItemArray[0].ToString() != "Successful")
                        {
                            gridState.SetCellForeground(dtMaster.Rows[i].ItemArray[7].ToString(), "gcStatusH", Color.Red);
                        }
                        else
                        {
                            gridState.SetCellForeground(dtMaster.Rows[i].ItemArray[7].ToString(), "gcStatusH", Color.Black);
                        }
                    }

                    gridState.Refresh(true);
                }

            }
            else if (bShowGrid)
            {
                if (grid != null)
                    grid.AddData(dtMaster);
                else
                {
                    GridState gridState = (GridState)GetControlValueContaining("gHearStatus");
                    if (gridState != null)
                    {
                        gridState.ClearData();
                        gridState.Refresh(true);
                    }
                }
            }

            return theResult;
        }


        /// <summary>
        /// Hearing Sub Grid
        /// </summary>
        public Result LoadHearingSubGrids(object oGrid, DataTable dtMaster, DataTable dtChild)
        {
            Result theResult = Result.Success;
            Grid grid = oGrid as Grid;
            if (dtMaster.Rows.Count > 0)
            {
                if (grid != null)
                {
                    grid.AddData(dtMaster);
                    // ForeColor is set to red for the whole live grid. Child rows are then set
                    // black or red one by one here, and master status cells are set by the caller.
                    grid.ForeColor = Color.Red;
                    if (dtChild.Rows.Count > 0)
                    {

                        GridSubColumnBind binder = new GridSubColumnBind();
                        grid.Columns.Add(binder);
                        binder.PrimaryColumn = "gcProcessStateKeyH";
                        grid.SubDataSource = dtChild;

                        // The Number column zooms to the hearing viewer, using its own value as
                        // the key, and names ZoomHearingDelegate to run on return.
                        GridColumn gcKeyH = new GridColumn("gcKeyH", "Number", "gcKeyH");
                        gcKeyH.ZoomColumn = "gcKeyH";
                        gcKeyH.ZoomDelegate = "ZoomHearingDelegate";
                        gcKeyH.Zoom = "Welririx.CDR.Planning.HearingInfoViewerApplet";
                        gcKeyH.DataType = Welririx.UI.Web.Controls.DataType.Number;
                        binder.Columns.Add(gcKeyH);

                        GridColumn gcInspRevTypeH = new GridColumn("gcInspRevTypeH", "Type", "gcInspRevTypeH");
                        gcInspRevTypeH.Width = 150;
                        binder.Columns.Add(gcInspRevTypeH);

                        GridColumn gcItemDescriptionH = new GridColumn("gcItemDescriptionH", "Description", "gcItemDescriptionH");
                        gcItemDescriptionH.Width = 350;
                        gcItemDescriptionH.UseHTMLEditor = true;
                        binder.Columns.Add(gcItemDescriptionH);

                        GridColumn gcDueDateH = new GridColumn("gcDueDateH", "Schedule On", "gcDueDateH");
                        binder.Columns.Add(gcDueDateH);

                        GridColumn gcItemStatusH = new GridColumn("gcItemStatusH", "Status", "gcItemStatusH");
                        gcItemStatusH.Width = 100;
                        binder.Columns.Add(gcItemStatusH);

                        GridColumn gcProcessStateKeyH = new GridColumn("gcProcessStateKeyH", "gcProcessStateKeyH", "gcProcessStateKeyH");
                        gcProcessStateKeyH.HideAlways = true;
                        binder.Columns.Add(gcProcessStateKeyH);

                        binder.AddStyleColumn();

                    }

                    foreach (DataRow dr in dtChild.Rows)
                    {
                       grid.SetRowForeground(dr, dr["gcStatusH"].ToString() == "Successful" ? Color.Black : Color.Red);
                    }
                }
                else
                {
                    GridState gridState = oGrid as GridState;
                    if (gridState != null)
                    {
                        gridState.AddData(dtMaster);
                        gridState.SubDataSource = dtChild;
                        gridState.Refresh(true); // this is so that the grid knows that the data changed and to reset the style

                        foreach (DataRow dr in dtChild.Rows)
                        {
                            gridState.SetRowForeground(dr, dr["gcStatusH"].ToString() == "Successful" ? Color.Black : Color.Red);
                        }
                    }
                }
            }

            return theResult;
        }

        /// <summary>
        /// The zoom hearing delegate.
        /// </summary>
        /// <returns>The <see cref="Result"/>.</returns>
        public Result ZoomHearingDelegate()
        {
            // Same reload-and-compare sequence as the other zoom delegates. When the milestone is
            // unchanged, only the hearing grid is refreshed.
            Result theResult = Result.Success;

            int planApplicationKey = 1;

            IPlanningApplication oPlan = (IPlanningApplication)CompList.GetByID(m_Plan);
            if (oPlan != null)
            {
                planApplicationKey = oPlan.PlanningApplicationKey;
                oPlan.Clear();
                oPlan.ProcessCollectionsRecursively = true;

                oPlan.PlanningApplicationKey = planApplicationKey;
                theResult = oPlan.LoadByKey();
                if (theResult.IsSuccess && !theResult.IsNoDataFound)
                {
                    int currMilestone = (int)GetStateValue(m_CurrentMilestone);

                    if (currMilestone == oPlan.ProcessState.ProcessStateKey)
                    {
                        theResult = LoadStatusGrid(ShowAllFlag, PlanningGridFlags.Hearings);
                    }
                    else
                    {
                        theResult += this.SwapView("uccStatusGrids", this.PagePath + "/PlanStatusGrids.ascx");
                        SetControlValue(GetDecoratedName("ebStatus"), oPlan.PlanApplicationStatus.Code);
                        SetControlValue(GetDecoratedName("ebProcessState"), oPlan.ProcessState.Code);
                        SetControlValue(GetDecoratedName("hcComments"), oPlan.ProcessState.Comments);
                    }
                }
            }
            return theResult;
        }

        /// <summary>
        /// Review Status
        /// </summary>
        public Result LoadReviewStatusGrid(DataTable dtStatus, Boolean bShowGrid)
        {
            // Review master rows take twelve source values. Child rows take all fourteen, adding
            // the series number and the partial flag, with a minimum due date blanked.
            Result theResult = Result.Success;

            DataTable dtMaster = new DataTable();
            DataTable dtChild = new DataTable();
            theResult += InitilizeDatatable(ref dtMaster, ref dtChild, "Review");

            foreach (DataRow dr in dtStatus.Rows)
            {
                if (dr[4].ToString() == "Review" && dr[5].ToString() != "0")
                {
                    dtChild.Rows.Add(new object[] { dr[0], dr[1], dr[2], dr[3], dr[4], dr[5], dr[6], dr[7], dr[8], BlankIfMinDate(dr[9].ToString()), dr[10], dr[11], dr[12], dr[13] });
                }
                else if (dr[4].ToString() == "Review")
                {
                    dtMaster.Rows.Add(new object[] { dr[0], dr[1], dr[2], dr[3], dr[4], dr[5], dr[6], dr[7], dr[8], dr[9], dr[10], dr[11] });
                }
            }

            // The control id here is grevStatus, the same grid that DecorateGrid styles.
            Grid grid = (Grid)FindControl("grevStatus");

            // There are no grids to show and bShowGrid flag is false
            // so remove the grid so that the subgrid style doesn't show up

            if (grid != null && bShowGrid == false)
            {
                GroupBox gbStatus = (GroupBox)FindControl("gbStatus");

                if (gbStatus != null)
                {
                    gbStatus.Controls.Remove(grid);
                }
            }

            if (dtMaster.Rows.Count > 0 && bShowGrid != false)
            {
                Object objGrid = null;
                GridState gridState = null;
                if (grid != null)
                {
                    SetGridTop(grid);
                    gridState = grid.State;
                    objGrid = grid;
                }
                else
                {
                    gridState = (GridState)GetControlValueContaining("grevStatus");
                    objGrid = gridState;
                }

                if (objGrid != null)
                {
                    theResult += LoadReviewSubGrids(objGrid, dtMaster, dtChild);

                    for (int i = 0; i < dtMaster.Rows.Count; i++)
                    {
                        if (dtMaster.Rows[i].ItemArray[0].ToString() != "Successful")
                        {
                            gridState.SetCellForeground(dtMaster.Rows[i].ItemArray[7].ToString(), "gcStatusR", Color.Red);
                        }
                        else
                        {
                            gridState.SetCellForeground(dtMaster.Rows[i].ItemArray[7].ToString(), "gcStatusR", Color.Black);
                        }
                    }

                    gridState.Refresh(true);
                }

            }
            else if (bShowGrid)
            {
                if (grid != null)
                    grid.AddData(dtMaster);
                else
                {
                    GridState gridState = (GridState)GetControlValueContaining("grevStatus");
                    if (gridState != null)
                    {
                        gridState.ClearData();
                        gridState.Refresh(true);
                    }
                }
            }

            return theResult;
        }

        /// <summary>
        /// Review Sub Grids
        /// </summary>
        public Result LoadReviewSubGrids(object oGrid, DataTable dtMaster, DataTable dtChild)
        {
            // Same structure as the hearing sub-grid: the live grid's ForeColor is set to red and
            // the child columns are built only when children exist. A review child row counts as
            // good when its status reads Successful or Passed.
            Result theResult = Result.Success;
            Grid grid = oGrid as Grid;
            if (dtMaster.Rows.Count > 0)
            {
                if (grid != null)
                {
                    grid.AddData(dtMaster);
                    grid.ForeColor = Color.Red;

                    if (dtChild.Rows.Count > 0)
                    {

                        GridSubColumnBind binder = new GridSubColumnBind();
                        grid.Columns.Add(binder);
                        binder.PrimaryColumn = "gcProcessStateKeyR";
                        grid.SubDataSource = dtChild;

                        // The Number column zooms to the plan review viewer using its own value,
                        // and names ZoomReviewDelegate to run on return.
                        GridColumn gcKeyR = new GridColumn("gcKeyR", "Number", "gcKeyR");
                        gcKeyR.ZoomColumn = "gcKeyR";
                        gcKeyR.ZoomDelegate = "ZoomReviewDelegate";
                        gcKeyR.Zoom = "Welririx.CDR.Planning.PlanReviewViewerApplet";
                        gcKeyR.DataType = Welririx.UI.Web.Controls.DataType.Number;
                        binder.Columns.Add(gcKeyR);

                        GridColumn gcInspRevTypeR = new GridColumn("gcInspRevTypeR", "Type", "gcInspRevTypeR");
                        gcInspRevTypeR.Width = 100;
                        binder.Columns.Add(gcInspRevTypeR);

                        GridColumn gcSeriesNumR = new GridColumn("gcSeriesNumR", "#", "gcSeriesNumR");
                        gcSeriesNumR.Width = 30;
                        binder.Columns.Add(gcSeriesNumR);

                        GridColumn gcItemDescriptionR = new GridColumn("gcItemDescriptionR", "Description", "gcItemDescriptionR");
                        gcItemDescriptionR.Width = 240;
                        gcItemDescriptionR.UseHTMLEditor = true;
                        binder.Columns.Add(gcItemDescriptionR);

                        GridColumn gcAssignedToR = new GridColumn("gcAssignedToR", "Assigned To", "gcAssignedToR");
                        gcAssignedToR.Width = 100;
                        binder.Columns.Add(gcAssignedToR);

                        GridColumn gcDueDateR = new GridColumn("gcDueDateR", "Due Date", "gcDueDateR");
                        gcDueDateR.Width = 100;
                        binder.Columns.Add(gcDueDateR);

                        GridColumn gcItemStatusR = new GridColumn("gcItemStatusR", "Status", "gcItemStatusR");
                        gcItemStatusR.Width = 100;
                        binder.Columns.Add(gcItemStatusR);

                        GridColumn gcProcessStateKeyR = new GridColumn("gcProcessStateKeyR", "gcProcessStateKeyR", "gcProcessStateKeyR");
                        gcProcessStateKeyR.HideAlways = true;
                        binder.Columns.Add(gcProcessStateKeyR);

                        binder.AddStyleColumn();

                    }
                    foreach (DataRow dr in dtChild.Rows)
                    {
                        grid.SetRowForeground(dr, dr["gcStatusR"].ToString() == "Successful" || dr["gcStatusR"].ToString() == "Passed" ? Color.Black : Color.Red);
                    }
                }
                else
                {                   
                    GridState gridState = oGrid as GridState;
                    if (gridState != null)
                    {                        
                        gridState.AddData(dtMaster);
                        gridState.SubDataSource = dtChild;
                        gridState.Refresh(true); // this is so that the grid knows that the data changed and to reset the style

                        foreach (DataRow dr in dtChild.Rows)
                        {
                            gridState.SetRowForeground(dr, dr["gcStatusR"].ToString() == "Successful" || dr["gcStatusR"].ToString() == "Passed" ? Color.Black : Color.Red);
                        }
                    }
                }

            }

            return theResult;
        }

        /// <summary>
        /// The zoom review delegate.
        /// </summary>
        /// <returns>The <see cref="Result"/>.</returns>
        public Result ZoomReviewDelegate()
        {
            // Same reload-and-compare sequence as the other zoom delegates. When the milestone is
            // unchanged, only the review grid is refreshed.
            Result theResult = Result.Success;

            int planApplicationKey = 1;

            IPlanningApplication oPlan = (IPlanningApplication)CompList.GetByID(m_Plan);
            if (oPlan != null)
            {
                planApplicationKey = oPlan.PlanningApplicationKey;
                oPlan.Clear();
                oPlan.ProcessCollectionsRecursively = true;

                oPlan.PlanningApplicationKey = planApplicationKey;
                theResult = oPlan.LoadByKey();
                if (theResult.IsSuccess && !theResult.IsNoDataFound)
                {
                    int currMilestone = (int)GetStateValue(m_CurrentMilestone);

                    if (currMilestone == oPlan.ProcessState.ProcessStateKey)
                    {
                        theResult = LoadStatusGrid(ShowAllFlag, PlanningGridFlags.Reviews);
                    }
                    else
                    {
                        theResult += this.SwapView("uccStatusGrids", this.PagePath + "/PlanStatusGrids.ascx");
                        SetControlValue(GetDecoratedName("ebStatus"), oPlan.PlanApplicationStatus.Code);
                        SetControlValue(GetDecoratedName("ebProcessState"), oPlan.ProcessState.Code);
                        SetControlValue(GetDecoratedName("hcComments"), oPlan.ProcessState.Comments);
                    }
                }
            }
            return theResult;
        }

        /// <summary>
        /// Inspection Status
        /// </summary>
        public Result LoadInspectionStatusGrid(DataTable dtStatus, Boolean bShowGrid)
        {
            // Unlike the other loaders, rows are chosen with DataTable.Select on named columns
            // rather than by position and key. The source table must therefore contain columns
            // named gcType, gcTitle, gcStatus, gcItemDescription and gcKey.
            Result theResult = Result.Success;

            DataTable dtMaster = new DataTable();
            DataTable dtChild = new DataTable();
            theResult += InitilizeDatatable(ref dtMaster, ref dtChild, "Inspection");

            DataRow[] drow;

            // Rows with gcTitle Y become master rows. They are sorted by gcStatus ascending, then
            // by item description descending.
            drow = dtStatus.Select("gcType = 'Inspection' and gcTitle = 'Y'", "gcStatus, gcItemDescription DESC");
            if (drow.Length > 0)
            {
                foreach (DataRow dr in drow)
                {
                    dtMaster.Rows.Add(new object[] { dr[0], dr[1], dr[2], dr[3], dr[4], dr[5], dr[6], dr[7], dr[8], dr[9], dr[10], dr[11] });
                }
            }

            // Rows with gcTitle N become child rows, newest key first (gcKey descending). Their
            // due date is blanked when it is the minimum date.
            drow = dtStatus.Select("gcType = 'Inspection' and gcTitle = 'N'", "gcKey DESC");
            if (drow.Length > 0)
            {
                foreach (DataRow dr in drow)
                {
                    dtChild.Rows.Add(new object[] { dr[0], dr[1], dr[2], dr[3], dr[4], dr[5], dr[6], dr[7], dr[8], BlankIfMinDate(dr[9].ToString()), dr[10], dr[11], dr[12], dr[13] });
                }
            }


            Grid grid = (Grid)FindControl("gInspStatus");

            // There are no grids to show and bShowGrid flag is false
            // so remove the grid so that the subgrid style doesn't show up

            if (grid != null && bShowGrid == false)
            {
                GroupBox gbStatus = (GroupBox)FindControl("gbStatus");

                if (gbStatus != null)
                {
                    gbStatus.Controls.Remove(grid);
                }
            }

            // As in the other typed loaders, master status cells are coloured by column 0 and
            // identified by the process state key in column 7.
            if (dtMaster.Rows.Count > 0 && bShowGrid != false)
            {
                Object objGrid = null;
                GridState gridState = null;
                if (grid != null)
                {
                    SetGridTop(grid);
                    gridState = grid.State;
                    objGrid = grid;
                }
                else
                {
                    gridState = (GridState)GetControlValueContaining("gInspStatus");
                    objGrid = gridState;
                }

                if (objGrid != null)
                {
                    theResult += LoadInspectionsSubGrids(objGrid, dtMaster, dtChild);

                    for (int i = 0; i < dtMaster.Rows.Count; i++)
                    {
                        if (dtMaster.Rows[i].ItemArray[0].ToString() != "Successful")
                        {
                            gridState.SetCellForeground(dtMaster.Rows[i].ItemArray[7].ToString(), "gcStatusI", Color.Red);
                        }
                        else
                        {
                            gridState.SetCellForeground(dtMaster.Rows[i].ItemArray[7].ToString(), "gcStatusI", Color.Black);
                        }
                    }

                    gridState.Refresh(true);
                }

            }
            else if (bShowGrid)
            {
                if (grid != null)
                    grid.AddData(dtMaster);
                else
                {
                    GridState gridState = (GridState)GetControlValueContaining("gInspStatus");
                    if (gridState != null)
                    {
                        gridState.ClearData();
                        gridState.Refresh(true);
                    }
                }
            }

            return theResult;
        }

        /// <summary>
        /// Inspections Sub Grid
        /// </summary>
        public Result LoadInspectionsSubGrids(object oGrid, DataTable dtMaster, DataTable dtChild)
        {
            // Builds the widest sub-grid. Its columns are: key with zoom to the inspection viewer,
            // type, series number, description, assignee, scheduled date, partial flag, status,
            // and the hidden link key gcProcessStateKeyI.
            Result theResult = Result.Success;
            Grid grid = oGrid as Grid;
            if (dtMaster.Rows.Count > 0)
            {
                if (grid != null)
                {

                    grid.AddData(dtMaster);
                    if (dtChild.Rows.Count > 0)
                    {

                        GridSubColumnBind binder = new GridSubColumnBind();
                        grid.Columns.Add(binder);
                        binder.PrimaryColumn = "gcProcessStateKeyI";
                        grid.SubDataSource = dtChild;

                        GridColumn gcKeyI = new GridColumn("gcKeyI", "Number", "gcKeyI");
                        gcKeyI.ZoomColumn = "gcKeyI";
                        gcKeyI.ZoomDelegate = "ZoomInspectionDelegate";
                        gcKeyI.Zoom = "Welririx.CDR.Planning.PlanInspectionViewerApplet";
                        gcKeyI.DataType = Welririx.UI.Web.Controls.DataType.Number;
                        binder.Columns.Add(gcKeyI);

                        GridColumn gcTypeI = new GridColumn("gcTypeI", "Type", "gcTypeI");
                        gcTypeI.Width = 100;
                        binder.Columns.Add(gcTypeI);

                        GridColumn gcSeriesNumI = new GridColumn("gcSeriesNumI", "#", "gcSeriesNumI");
                        gcSeriesNumI.Width = 30;
                        binder.Columns.Add(gcSeriesNumI);

                        GridColumn gcItemDescriptionI = new GridColumn("gcItemDescriptionI", "Description", "gcItemDescriptionI");
                        gcItemDescriptionI.Width = 200;
                        gcItemDescriptionI.UseHTMLEditor = true;
                        binder.Columns.Add(gcItemDescriptionI);

                        GridColumn gcAssignedToI = new GridColumn("gcAssignedToI", "Assigned To", "gcAssignedToI");
                        gcAssignedToI.Width = 100;
                        binder.Columns.Add(gcAssignedToI);

                        GridColumn gcDueDateI = new GridColumn("gcDueDateI", "Scheduled", "gcDueDateI");
                        binder.Columns.Add(gcDueDateI);

                        GridColumn gcIsPartialI = new GridColumn("gcIsPartialI", "Partial", "gcIsPartialI");
                        gcIsPartialI.Width = 50;
                        binder.Columns.Add(gcIsPartialI);

                        GridColumn gcItemStatusI = new GridColumn("gcItemStatusI", "Status", "gcItemStatusI");
                        gcItemStatusI.Width = 100;
                        binder.Columns.Add(gcItemStatusI);

                        GridColumn gcProcessStateKeyI = new GridColumn("gcProcessStateKeyI", "gcProcessStateKeyI", "gcProcessStateKeyI");
                        gcProcessStateKeyI.HideAlways = true;
                        binder.Columns.Add(gcProcessStateKeyI);

                        binder.AddStyleColumn();

                    }

                    foreach (DataRow dr in dtChild.Rows)
                    {
                        // An inspection child row is black when its status reads Successful or
                        // Passed, and red otherwise.
                        grid.SetRowForeground(dr, dr["gcStatusI"].ToString() == "Successful" || dr["gcStatusI"].ToString() == "Passed" ? Color.Black : Color.Red);
                    }
                }
                else
                {
                    GridState gridState = oGrid as GridState;
                    if (gridState != null)
                    {
                        gridState.AddData(dtMaster);
                        gridState.SubDataSource = dtChild;
                        gridState.Refresh(true); // this is so that the grid knows that the data changed and to reset the style

                        foreach (DataRow dr in dtChild.Rows)
                        {
                            gridState.SetRowForeground(dr, dr["gcStatusI"].ToString() == "Successful" || dr["gcStatusI"].ToString() == "Passed" ? Color.Black : Color.Red);
                        }
                    }
                }

            }

            return theResult;
        }

        /// <summary>
        /// The zoom inspection delegate.
        /// </summary>
        /// <returns>The <see cref="Result"/>.</returns>
        public Result ZoomInspectionDelegate()
        {
            // Same reload-and-compare sequence as the other zoom delegates. When the milestone is
            // unchanged, only the inspection grid is refreshed.
            Result theResult = Result.Success;

            int planApplicationKey = 1;

            IPlanningApplication oPlan = (IPlanningApplication)CompList.GetByID(m_Plan);
            if (oPlan != null)
            {
                planApplicationKey = oPlan.PlanningApplicationKey;
                oPlan.Clear();
                oPlan.ProcessCollectionsRecursively = true;

                oPlan.PlanningApplicationKey = planApplicationKey;
                theResult = oPlan.LoadByKey();
                if (theResult.IsSuccess && !theResult.IsNoDataFound)
                {
                    int currMilestone = (int)GetStateValue(m_CurrentMilestone);

                    if (currMilestone == oPlan.ProcessState.ProcessStateKey)
                    {
                        theResult = LoadStatusGrid(ShowAllFlag, PlanningGridFlags.Inspections);
                    }
                    else
                    {
                        theResult += this.SwapView("uccStatusGrids", this.PagePath + "/PlanStatusGrids.ascx");
                        SetControlValue(GetDecoratedName("ebStatus"), oPlan.PlanApplicationStatus.Code);
                        SetControlValue(GetDecoratedName("ebProcessState"), oPlan.ProcessState.Code);
                        SetControlValue(GetDecoratedName("hcComments"), oPlan.ProcessState.Comments);
                    }
                }
            }
            return theResult;
        }

        /// <summary>
        /// Misc.
        /// </summary>
        public Result LoadMiscellaneousStatusGrid(DataTable dtStatus, Boolean bShowGrid)
        {
            // Formula rows become master-only rows with no sub-grid. Their description-pane,
            // assignment and due-date fields are blanked, while column 7 keeps the source process
            // state key.
            Result theResult = Result.Success;

            DataTable dtMaster = new DataTable();
            DataTable dtChild = new DataTable();
            theResult += InitilizeDatatable(ref dtMaster, ref dtChild, "Formula");

            // Loading Miscellaneous
            foreach (DataRow dr in dtStatus.Rows)
            {
                if (dr[4].ToString() == "Formula")
                {
                    dtMaster.Rows.Add(new object[] { dr[0], dr[1], dr[2], dr[3], dr[4], dr[5], "", dr[7], "", "", dr[10] });
                }
            }

            Grid grid = (Grid)FindControl("gMiscStatus");

            // There are no grids to show and bShowGrid flag is false
            // so remove the grid so that the subgrid style doesn't show up

            if (grid != null && bShowGrid == false)
            {
                GroupBox gbStatus = (GroupBox)FindControl("gbStatus");

                if (gbStatus != null)
                {
                    gbStatus.Controls.Remove(grid);
                }
            }

            // For a live grid, the status cells are coloured without a Refresh call. When there is
            // no live grid, the saved state gets the rows without any colouring.
            if (dtMaster.Rows.Count > 0 && bShowGrid != false)
            {
                if (grid != null)
                {
                    SetGridTop(grid);
                    grid.AddData(dtMaster);
                    for (int i = 0; i < dtMaster.Rows.Count; i++)
                    {
                        if (dtMaster.Rows[i].ItemArray[0].ToString() != "Successful")
                        {
                            grid.State.SetCellForeground(dtMaster.Rows[i].ItemArray[7].ToString(), "gcStatusM", Color.Red);
                        }
                        else
                        {
                            grid.State.SetCellForeground(dtMaster.Rows[i].ItemArray[7].ToString(), "gcStatusM", Color.Black);
                        }
                    }
                }
                else // if grid is null
                {
                    GridState gridState = (GridState)GetControlValueContaining("gMiscStatus");
                    if (gridState != null)
                    {
                        gridState.AddData(dtMaster);
                        gridState.Refresh(true);
                    }
                }
            }
            else if (bShowGrid)
            {
                if (grid != null)
                    grid.AddData(dtMaster);
                else
                {
                    GridState gridState = (GridState)GetControlValueContaining("gMiscStatus");
                    if (gridState != null)
                    {
                        gridState.ClearData();
                        gridState.Refresh(true);
                    }
                }
            }

            return theResult;
        }


        /// <summary>
        /// The on show all checked.
        /// </summary>
        /// <returns>The <see cref="Result"/>.</returns>
        public Result OnShowAllChecked()
        {
            // Stores the new check box value and swaps the status grid control back in. The grids
            // are not touched here; they use the new value the next time LoadStatusGrid runs.
            Result theResult = Result.Success;

            //save the current show setting
            ShowAllFlag = (bool)GetControlValue("cbShowAll");

            theResult += this.SwapView("uccStatusGrids", this.PagePath + "/PlanStatusGrids.ascx");

            return theResult;
        }

        /// <summary>
        /// Displays the grids as per the flags sent
        /// </summary>
        /// <param name="oPlan">The planning application.</param>
        /// <returns>The <see cref="Result"/>.</returns>
        private Result ShowGrids(IPlanningApplication oPlan)
        {
            // Starts with every grid switched off. It then turns grids on from the effective
            // status checks of the application's current process state, and stores the result
            // under m_ShowGrid. If the current milestone is not valid, only the miscellaneous grid
            // is enabled and no checks are loaded.
            Result theResult = Result.Success;
            ShowPlanningGrid showFlags = new ShowPlanningGrid();
            showFlags.Conditions = false;
            showFlags.Fees = false;
            showFlags.Hearings = false;
            showFlags.Miscellaneous = false;
            showFlags.PlanningConditions = false;
            showFlags.RequiredFields = false;
            showFlags.Reviews = false;
            showFlags.OpenCases = false;
            showFlags.Inspections = false;

            if (!oPlan.IsCurrentMilestoneValid())
            {
                showFlags.Miscellaneous = true;
            }
            else
            {

                IProcessStateStatusCheckCollection checksColl = (IProcessStateStatusCheckCollection)Welririx.Core.ServerApplication.NewComponent("Welririx.CDR.Planning.ProcessStateStatusCheckCollection", null, CurrentUser);
                if (checksColl != null)
                {
                    checksColl.ProcessState = oPlan.ProcessState.ProcessStateKey;
                    theResult = checksColl.Load();
                    // A failed load, or one that finds no checks, leaves every flag false. Every
                    // grid whose loader takes a show flag is then removed when the grids load.
                    if (theResult.IsSuccess && theResult != Result.NoDataFound)
                    {
                        foreach (IProcessStateStatusCheck oStateCheck in checksColl)
                        {
                            if (oStateCheck.IsEffective)
                            {
                                // Check type mapping: 1000 or 1001 enables conditions, 1002 fees,
                                // 1007 hearings, 1004 reviews, 1008 open cases and 1003
                                // inspections. The tests are independent, so one check can enable
                                // its type grid and the miscellaneous grid at once.
                                if ((int)oStateCheck.CheckType == 1000 || (int)oStateCheck.CheckType == 1001)
                                {
                                    showFlags.Conditions = true;
                                }
                                if ((int)oStateCheck.CheckType == 1002)
                                {
                                    showFlags.Fees = true;
                                }
                                if ((int)oStateCheck.CheckType == 1007)
                                {
                                    showFlags.Hearings = true;
                                }
                                if ((int)oStateCheck.CheckType == 1004)
                                {
                                    showFlags.Reviews = true;
                                }
                                // A check whose formula has a HandlerKey above 1 enables the
                                // miscellaneous grid whatever its type. Example: an effective
                                // check of type 1002 with HandlerKey 5 turns on both Fees and
                                // Miscellaneous.
                                if (oStateCheck.CheckFormula.HandlerKey > 1)
                                {
                                    showFlags.Miscellaneous = true;
                                }
                                if ((int)oStateCheck.CheckType == 1008)
                                {
                                    showFlags.OpenCases = true;
                                }
                                if ((int)oStateCheck.CheckType == 1003)
                                {
                                    showFlags.Inspections = true;
                                }
                            }
                        }
                    }
                }
            }
            // Saved on every path that reaches this line, including a failed load, so
            // LoadGridWithStyle finds flags to unbox once ShowGrids has run.
            this.SaveStateValue(m_ShowGrid, showFlags);
            return theResult;
        }

        /// <summary>
        /// This sets the top of the grid to a position taken from the appletstate object, and then increments the 
        /// value so that the next time something calls this it will be on the right position, too
        /// </summary>
        /// <param name="grid">The grid to position.</param>
        private void SetGridTop(Grid grid)
        {
            // Sets the Top style from the current position, and through the GridTop getter moves
            // the position down by m_GridSpacing for the next grid. Each caller in this class
            // reaches it only when placing a live grid that has rows to show.
            grid.Style["Top"] = GridTop.ToString();
        }


        /// <summary>
        /// Loads the planning application's corresponding status grids through dataset
        /// </summary>
        /// <param name="bShowAll">True to show all statuses.</param>
        /// <param name="flags">The grids to load.</param>
        /// <returns>The <see cref="Result"/>.</returns>
        private Welririx.Core.Result LoadStatusGrid(bool bShowAll, PlanningGridFlags flags)
        {

            // Asks the application for its status table, passing the show-all choice and the case
            // status codes from GetStatusCheckStatusCodes, then hands the rows to
            // LoadGridWithStyle. With a missing component, or a null or empty table, no loader
            // runs, so no grid is filled or removed, and Success is returned.
            Result theResult = Result.Success;

            IPlanningApplication oPlan = (IPlanningApplication)CompList.GetByID(m_Plan);

            if (oPlan != null)
            {
                DataTable dtStatus = new DataTable();
                // dtStatus is passed by ref, so CheckApplicationStatus may replace the table; that
                // is why the null check follows.
                oPlan.CheckApplicationStatus(bShowAll, ref dtStatus, GetStatusCheckStatusCodes(oPlan));

                if (dtStatus != null && dtStatus.Rows.Count > 0)
                {
                    theResult = LoadGridWithStyle(dtStatus, true, flags);
                }
            }

            return theResult;
        }

        /// <summary>
        /// Loads the data grid styles
        /// </summary>
        /// <param name="dtStatus">The status data.</param>
        /// <param name="bColorTitleBackGround">Whether to colour the title background.</param>
        /// <param name="flags">The grids to load.</param>
        private Result LoadGridWithStyle(DataTable dtStatus, Boolean bColorTitleBackGround, PlanningGridFlags flags)
        {
            // Runs the loaders in a fixed order: reviews, inspections, fees, hearings, conditions,
            // planning conditions, miscellaneous, open cases, required fields. Each placed grid
            // advances GridTop, so this is also their top-to-bottom order on the page. Each
            // loader's result replaces theResult, so the last loader run decides what is returned;
            // with All, that is the required-fields loader.
            Result theResult = Result.Success;

            ShowPlanningGrid showFlags;
            // Unboxes the flags saved by ShowGrids. If they were never saved, this cast fails,
            // which is why ShowGrids must run before any call here.
            showFlags = (ShowPlanningGrid)GetStateValue(m_ShowGrid);

            


            if ((flags == PlanningGridFlags.Reviews) || (flags == PlanningGridFlags.All))
            {
                theResult = LoadReviewStatusGrid(dtStatus, showFlags.Reviews);
            }
            if ((flags == PlanningGridFlags.Inspections) || (flags == PlanningGridFlags.All))
            {
                theResult = LoadInspectionStatusGrid(dtStatus, showFlags.Inspections);
            }
            if ((flags == PlanningGridFlags.Fees) || (flags == PlanningGridFlags.All))
            {
                theResult = LoadFeeStatusGrid(dtStatus, showFlags.Fees);
            }
            if ((flags == PlanningGridFlags.Hearings) || (flags == PlanningGridFlags.All))
            {
                theResult = LoadHearingStatusGrid(dtStatus, showFlags.Hearings);
            }
            if ((flags == PlanningGridFlags.Conditions) || (flags == PlanningGridFlags.All))
            {
                theResult = LoadConditionStatusGrid(dtStatus, showFlags.Conditions);
            }
            if ((flags == PlanningGridFlags.PlanningConditions) || (flags == PlanningGridFlags.All))
            {
                theResult = LoadPlanningConditionStatusGrid(dtStatus);
            }
            if ((flags == PlanningGridFlags.Miscellaneous) || (flags == PlanningGridFlags.All))
            {
                theResult = LoadMiscellaneousStatusGrid(dtStatus, showFlags.Miscellaneous);
            }

            // The open case grid needs the code enforcement licence. Without the licence the live
            // grid is hidden rather than removed, and this happens on every call whatever the
            // flags are.
            if (CurrentUser.HasLicense("CDR Code Enforcement"))
            {
                if ((flags == PlanningGridFlags.OpenCases) || (flags == PlanningGridFlags.All))
                {
                    theResult = LoadOpenCaseStatusGrid(dtStatus, showFlags.OpenCases);
                }
            }
            else
            {
                Grid grid = (Grid)FindControl("gOpenCaseStatus");
                if (grid != null)
                {
                    grid.Visible = false;
                }
            }


            if ((flags == PlanningGridFlags.RequiredFields) || (flags == PlanningGridFlags.All))
            {
                theResult = LoadRequiredFieldsStatusGrid(dtStatus);
            }

            return theResult;
        }

        /// <summary>
        /// Loads the review grid
        /// </summary>
        /// <param name="dtChild">The review rows.</param>
        /// <returns>The <see cref="Result"/>.</returns>
        public Result DecorateGrid(DataTable dtChild)
        {
            // Styles rows of the live review grid by position: dtChild row n maps to the grid row
            // named _AUTOKEY_n, so the table order must match the grid's row order. Title rows
            // (column 1 is Y) get a pale background and the row style set by SetRowStyle. Other
            // rows whose column 0 reads Failed turn red. With no review grid present, nothing
            // happens and Success is returned.
            Result theResult = Result.Success;

            bool bTileStatus = true;

            Grid review = (Grid)FindControl("grevStatus");
            int rowID = 0;

            if (review != null)
            {
                string rowName = null;
                foreach (DataRow dr in dtChild.Rows)
                {
                    rowName = "";
                    rowName = "_AUTOKEY_" + rowID.ToString();
                    if (rowName != null && rowName.Length > 0)
                    {
                        if (dr[1].ToString() == "Y")
                        {
                            if (bTileStatus)
                            {
                                theResult = review.SetRowBackground(rowName, Color.FromArgb(240, 238, 230));
                            }
                            if (theResult.IsSuccess)
                            {
                                theResult = review.SetRowStyle(rowName, true, false, false);
                            }
                        }
                        else if (dr[0].ToString() == "Failed")
                        {
                            theResult = review.SetRowForeground(rowName, Color.Red);
                        }
                        // Runs only when the previous step succeeded. The gcItemStatus cell turns
                        // red when column 3 contains Pending at a position after its first
                        // character, since IndexOf must return more than 0.
                        if (theResult.IsSuccess && dr[3].ToString().IndexOf("Pending") > 0)
                        {
                            theResult = review.SetCellForeground(rowName, "gcItemStatus", Color.Red);
                        }
                    }
                    rowID++;
                }
            }
            return theResult;
        }

        /// <summary>
        /// Initilize data grid structure base on dtMaster and dtChild
        /// </summary>
        /// <param name="dtMaster">The master table.</param>
        /// <param name="dtChild">The child table.</param>
        /// <param name="StatusType">The status type.</param>
        /// <returns>The <see cref="Result"/>.</returns>
        public Result InitilizeDatatable(ref DataTable dtMaster, ref DataTable dtChild, string StatusType)
        {
            // Builds empty master (12 columns) and child (14 columns) tables whose column names
            // carry a per-type suffix. For example, Fee gives gcStatusFee and Review gives
            // gcStatusR, so the grids' bound names are distinct. Loaders fill rows by position:
            // index 0 is status, 4 type, 5 key, 7 process state key and 9 due date. Reordering
            // columns here changes every loader, and an unrecognised type gets no suffix.
            string prefix = "";
            Result theResult = Result.Success;

            switch (StatusType)
            {
                case "Review": prefix = "R"; break;
                case "Inspection": prefix = "I"; break;
                case "Hearing": prefix = "H"; break;
                case "Fee": prefix = "Fee"; break;
                case "Condition": prefix = "C"; break;
                case "Formula": prefix = "M"; break;
                case "Planning Condition": prefix = "PC"; break;
                case "Open Case": prefix = "OC"; break;
                case "Required": prefix = "RF"; break;
            }

            DataTable dtTempMaster = new DataTable();
            DataTable dtTempChild = new DataTable();

            dtTempMaster.Columns.Add("gcStatus" + prefix, typeof(string));
            dtTempMaster.Columns.Add("gcTitle" + prefix, typeof(string));
            dtTempMaster.Columns.Add("gcItemDescription" + prefix, typeof(string));
            dtTempMaster.Columns.Add("gcItemStatus" + prefix, typeof(string));
            dtTempMaster.Columns.Add("gcType" + prefix, typeof(string));
            dtTempMaster.Columns.Add("gcKey" + prefix, typeof(Int32));
            dtTempMaster.Columns.Add("gcDPDesc" + prefix, typeof(string));
            dtTempMaster.Columns.Add("gcProcessStateKey" + prefix, typeof(Int32));
            dtTempMaster.Columns.Add("gcAssignedTo" + prefix, typeof(string));
            dtTempMaster.Columns.Add("gcDueDate" + prefix, typeof(string));
            dtTempMaster.Columns.Add("gcSop" + prefix, typeof(string));
            dtTempMaster.Columns.Add("gcInspRevType" + prefix, typeof(string));
            // Copy hands the caller a new table that replaces the one passed in by ref; the
            // caller's own empty table is discarded.
            dtMaster = dtTempMaster.Copy();

            dtTempChild.Columns.Add("gcStatus" + prefix, typeof(string));
            dtTempChild.Columns.Add("gcTitle" + prefix, typeof(string));
            dtTempChild.Columns.Add("gcItemDescription" + prefix, typeof(string));
            dtTempChild.Columns.Add("gcItemStatus" + prefix, typeof(string));
            dtTempChild.Columns.Add("gcType" + prefix, typeof(string));
            dtTempChild.Columns.Add("gcKey" + prefix, typeof(Int32));
            dtTempChild.Columns.Add("gcDPDesc" + prefix, typeof(string));
            dtTempChild.Columns.Add("gcProcessStateKey" + prefix, typeof(Int32));
            dtTempChild.Columns.Add("gcAssignedTo" + prefix, typeof(string));
            dtTempChild.Columns.Add("gcDueDate" + prefix, typeof(string));
            dtTempChild.Columns.Add("gcSop" + prefix, typeof(string));
            dtTempChild.Columns.Add("gcInspRevType" + prefix, typeof(string));
            // Only the child table has these two extra columns; the review and inspection
            // sub-grids use them for the series number and the partial flag.
            dtTempChild.Columns.Add("gcSeriesNum" + prefix, typeof(string));
            dtTempChild.Columns.Add("gcIsPartial" + prefix, typeof(string));
            dtChild = dtTempChild.Copy();
            return theResult;
        }


        /// <summary>
        /// To avoid outputing 01/01/0001
        /// </summary>
        /// <param name="date">The date text.</param>
        /// <returns>The date text, or an empty string for the minimum date.</returns>
        private string BlankIfMinDate(string date)
        {
            // Returns the text unchanged unless it is empty or occurs within the current culture's
            // text for DateTime.MinValue, in which case it returns an empty string. A due date
            // formatted exactly as DateTime.MinValue.ToString() is therefore blanked. The argument
            // must not be null, because its Length is read directly.
            string result = "";
            string minDate;
            int strLength;

            minDate = DateTime.MinValue.ToString();
            strLength = date.Length;

            if (strLength > 0 && minDate.IndexOf(date) == -1)
            {
                result = date;
            }

            return result;
        }
        #endregion
    }
}
