/*
 * Lets the user edit the plan copies of one planning application in a modal window, with a grid of
 * copies and edit boxes that fill from the rows the user selects. InitView stores the application
 * and its copy collection in CompList, and SetDefaultValues adds a blank PlanCopy component whose
 * values carry the user's edits. OnSelectGrid fills the edit boxes from the selected rows.
 * OnSavePlanCopy first checks every selected row and then writes them back through
 * FindAndUpdateCopy, then reloads the collection by key and refreshes the grid. OnAddCopy opens a
 * separate add applet and refreshes the grid when it closes.
 */
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using System;
using System.Web;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Welririx.CDR.Planning
{
    public class PlanPlanCopyEditApplet : ChildVisualApplet
    {
        /// <summary>
        /// These are the IDs under which components are stored in and fetched from CompList, and
        /// PLANCOPYMONIKER is the component type passed to NewComponent.
        /// </summary>
        private const String PLANCOPIES = "PlanCopies";
        private const String WINDOW_TITLE = "Add/Edit Plan Copy Information";
        private const String PLANCOPY = "PlanCopy";
        private const String PLANCOPYMONIKER = "Welririx.CDR.Planning.PlanCopy";
        private const String APPLICATION = "PlanApp";

        public PlanPlanCopyEditApplet()
        {
        }

        #region Overridden Methods

        protected override String PageUrl
        {
            get
            {
                return PagePath + "/PlanPlanCopyEdit.aspx";
            }
        }

        /// <summary>
        /// The state key is built from the view instance ID, so each open instance of this applet
        /// gets its own entry.
        /// </summary>
        protected String SessionPopupSource
        {
            get
            {
                return VContext.InstanceId + "_SOURCE";
            }
        }

        /// <summary>
        /// Clears the per-instance source key along with the base state, so nothing stays in state
        /// after the window closes.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            ClearStateValue(SessionPopupSource);
        }

        /// <summary>
        /// Registers a fresh PlanCopy as PLANCOPY once the base defaults succeed. FindAndUpdateCopy
        /// copies this component's fields onto each saved record. An exception is shown in an error
        /// box, and the result from the base call is still returned.
        /// </summary>
        protected override Result SetDefaultValues()
        {
            Result result = Result.Success;
            try
            {
                result = base.SetDefaultValues();
                if (result.IsSuccess)
                {
                    IPlanCopy oPlanCopy = (IPlanCopy)NewComponent(PLANCOPYMONIKER);
                    if (null != oPlanCopy)
                        CompList.Add(oPlanCopy, PLANCOPY);
                }
            }
            catch (Exception e)
            {
                OpenErrorBox(e);
            }
            return result;
        }

        /// <summary>
        /// Stamps the PLANCOPY component's location and status times with the current time. The
        /// copy-number box starts hidden, and OnSelectGrid shows it only when exactly one row is
        /// selected.
        /// </summary>
        protected override Result InitialLoad()
        {
            Result result = Result.Success;
            result = base.InitialLoad();
            IPlanCopy planCopy = (IPlanCopy)CompList.GetByID(PLANCOPY);
            if (null != planCopy)
            {
                planCopy.CurrentLocationDateTime = System.DateTime.Now;
                planCopy.CopyStatusDateTime = System.DateTime.Now;
            }
            result += Page.AddCommand(new CmdSetControlAttribute("ebCopyNo", "Visible", "false"));
            return result;
        }

        /// <summary>
        /// The key must be an IPlanningApplication. Any other type throws InvalidCastException
        /// here, before the try block in the typed overload.
        /// </summary>
        public override Result InitView(Object key)
        {
            return InitView((IPlanningApplication)key);
        }

        public Result InitView(IPlanningApplication PlanApplication)
        {
            Result result = Result.Success;
            try
            {
                IPlanCopyCollection oPlanCopies = PlanApplication.PlanCopies;  // This is just to load PlanCopyCollection because it doesn't get loaded when planApplication does

                // The collection is stored under PLANCOPIES and read back by FindAndUpdateCopy and
                // OnSavePlanCopy. The application is stored under APPLICATION and read by
                // OnAddCopy.
                CompList.Add(PlanApplication.PlanCopies, PLANCOPIES);

                CompList.Add(PlanApplication, APPLICATION);

                // The result is still Success at this point, so the window opens unless one of the
                // steps above threw.
                if (result.IsSuccess)
                    result = OpenModalWindow(PageUrl, 720, 431, WINDOW_TITLE);
            }
            catch (Exception e)
            {
                OpenErrorBox(e);
            }
            return result;
        }

        private void ClearControlValues()
        {
            SetControlValue("ebCopyId", "");
            SetControlValue("ebVersion", "");
            SetControlValue("ebLocation", "");
            SetControlValue("ebType", "");
            SetControlValue("ebCopyNo", "");
        }

        /// <summary>
        /// With one row selected, all five boxes take that row's values. With none or several
        /// selected, the boxes are cleared and the copy-number box is hidden.
        /// </summary>
        public Result OnSelectGrid()
        {
            Result result = Result.Success;
            GridState grdPlanCopy = (GridState)GetControlValue("gPlanCopy");

            if (null != grdPlanCopy)
                if (grdPlanCopy.SelectedRows.Count == 1)
                {
                    SetControlValue("ebCopyId", grdPlanCopy.SelectedRows[0].Cells["CopyId"].Value);
                    SetControlValue("ebVersion", grdPlanCopy.SelectedRows[0].Cells["Version"].Value);
                    SetControlValue("ebLocation", grdPlanCopy.SelectedRows[0].Cells["CurrentLocation"].Value);
                    SetControlValue("ebType", grdPlanCopy.SelectedRows[0].Cells["PlanCopyType"].Value);
                    SetControlValue("ebCopyNo", grdPlanCopy.SelectedRows[0].Cells["CopyNumber"].Value);
                    result += Page.AddCommand(new CmdSetControlAttribute("ebCopyNo", "Visible", "true"));
                }
                else
                {
                    ClearControlValues();
                    result += Page.AddCommand(new CmdSetControlAttribute("ebCopyNo", "Visible", "false"));

                    if (grdPlanCopy.SelectedRows.Count > 0)
                    {
                        // With several rows selected, each of the four boxes keeps the first row's
                        // value only if every other selected row has the same value. For example,
                        // rows with Version "1" and "2" but Location "X" in both leave ebVersion
                        // blank and set ebLocation to "X".
                        String[] sValue = { grdPlanCopy.SelectedRows[0].Cells["CopyId"].Value.ToString(),
							  grdPlanCopy.SelectedRows[0].Cells["Version"].Value.ToString(),
							  grdPlanCopy.SelectedRows[0].Cells["CurrentLocation"].Value.ToString(),
							  grdPlanCopy.SelectedRows[0].Cells["PlanCopyType"].Value.ToString()};

                        // Each flag stays true while every row checked so far matches the first
                        // row in that column.
                        Boolean[] bValue = new Boolean[4];
                        for (int index = 0; index < 4; index++)
                            bValue[index] = true;

                        // Starts at 1 because row 0 supplied the reference values in sValue.
                        for (int i = 1; i < grdPlanCopy.SelectedRows.Count; i++)
                        {
                            if (bValue[0])
                                if (sValue[0] != grdPlanCopy.SelectedRows[i].Cells["CopyId"].Value.ToString())
                                    bValue[0] = false;

                            if (bValue[1])
                                if (sValue[1] != grdPlanCopy.SelectedRows[i].Cells["Version"].Value.ToString())
                                    bValue[1] = false;

                            if (bValue[2])
                                if (sValue[2] != grdPlanCopy.SelectedRows[i].Cells["CurrentLocation"].Value.ToString())
                                    bValue[2] = false;

                            if (bValue[3])
                                if (sValue[3] != grdPlanCopy.SelectedRows[i].Cells["PlanCopyType"].Value.ToString())
                                    bValue[3] = false;
                        }

                        if (bValue[0])
                            SetControlValue("ebCopyId", sValue[0]);
                        if (bValue[1])
                            SetControlValue("ebVersion", sValue[1]);
                        if (bValue[2])
                            SetControlValue("ebLocation", sValue[2]);
                        if (bValue[3])
                            SetControlValue("ebType", sValue[3]);
                    }
                }
            return result;
        }

        /// <summary>
        /// Called back when the add applet closes, and refreshes the grid so that newly added
        /// copies appear.
        /// </summary>
        public Result OnAddClosed(params Object[] vals)
        {
            Result result = Result.Success;
            GridState grdPlanCopy = (GridState)GetControlValue("gPlanCopy");
            if (null != grdPlanCopy)
                grdPlanCopy.Refresh(true);
            return result;
        }

        /// <summary>
        /// Does nothing and returns Success if InitView has not stored an application.
        /// </summary>
        public Result OnAddCopy()
        {
            Result result = Result.Success;
            
            IPlanningApplication planApplication = (IPlanningApplication)CompList.GetByID(APPLICATION);

            if (null != planApplication)
                result = CallChildApplet(
                    "Welririx.CDR.Planning.PlanPlanCopyAddApplet",
                    new EventDelegate(OnAddClosed),
                    planApplication);
            
            return result;
        }

        /// <summary>
        /// Loads the stored record for CopyKey and merges the user's values from the PLANCOPY
        /// component into it. With bValidateOnly true it only checks the values; with false it
        /// saves the merged record through UpdateCopy. bValid is set to true only when the values
        /// pass, and OnSavePlanCopy uses it to decide whether to run the save pass.
        /// </summary>
        private Result FindAndUpdateCopy(int CopyKey, GridState grid, Boolean bValidateOnly, ref Boolean bValid)
        {
            Result result = Result.Success;
            IPlanCopy oPlanCopy = (IPlanCopy)CompList.GetByID(PLANCOPY);
            IPlanCopyCollection oPlanCopies = (IPlanCopyCollection)CompList.GetByID(PLANCOPIES);
            
            // A separate component is loaded from storage, so the grid's collection is not changed
            // until OnSavePlanCopy rebuilds it.
            IPlanCopy loadedPlanCopy = (IPlanCopy)NewComponent(PLANCOPYMONIKER, CurrentUser);
            bValid = false;
            if (null != oPlanCopies && null != oPlanCopy && null != loadedPlanCopy)
            {
                String oldCode = "";
                // Giving the edit component this key lets ValidateAgainstExistingCopies skip the
                // record being edited when it looks for duplicates.
                oPlanCopy.PlanCopyKey = CopyKey;
                loadedPlanCopy.Clear();
                loadedPlanCopy.PlanCopyKey = CopyKey;

                // If the load fails, the method returns at once with bValid still false.
                result += loadedPlanCopy.LoadByKey();
                if (!result.IsSuccess)
                    return result;

                // When several rows are selected, this rejects the save if another selected row
                // with a different key has the same copy number as the loaded record.
                if (grid.SelectedRows.Count > 1)
                    for (int i = 1; i < grid.SelectedRows.Count; i++)
                    {
                        // Int32.Parse throws on a non-numeric cell, and the try block in
                        // OnSavePlanCopy catches the exception.
                        int checkKey = Int32.Parse(grid.SelectedRows[i].Cells["PlanCopyKey"].Value.ToString());
                        if (checkKey != CopyKey)
                        {
                            int checkNumber = Int32.Parse(grid.SelectedRows[i].Cells["CopyNumber"].Value.ToString());
                            if (loadedPlanCopy.CopyNumber == checkNumber)
                            {
                                String doesNotMatch = "";
                                Result messageResult = LoadLocalString(ref doesNotMatch, "ValidateMsg2", new String[0]);
                                if (!messageResult.IsNoDataFound)
                                {
                                    doesNotMatch = "Duplicate Copy #: " + oPlanCopy.CopyNumber.ToString();
                                }
                                else
                                {
                                    doesNotMatch = String.Format(doesNotMatch, oPlanCopy.CopyNumber);
                                }
                                result = SetValidationMessage("ebCopyId", doesNotMatch);
                                return result;
                            }
                        }
                    }

                // The duplicate check against the whole collection runs only in the validate pass.
                // The save pass relies on the validate pass having succeeded.
                Boolean newValid = true;
                if (bValidateOnly)
                    newValid = ValidateAgainstExistingCopies(oPlanCopies, oPlanCopy);

                if (newValid)
                {
                    bValid = true;
                    if (grid.SelectedRows.Count == 1)
                        loadedPlanCopy.CopyNumber = oPlanCopy.CopyNumber;
                    else
                        oPlanCopy.CopyNumber = loadedPlanCopy.CopyNumber;

                    oPlanCopy.CopyNumber = loadedPlanCopy.CopyNumber;

                    oldCode = loadedPlanCopy.CurrentLocation.Code;
                    // With one row selected, every field is copied even when blank. With several
                    // rows selected, only non-empty fields are copied, so a box that OnSelectGrid
                    // left blank keeps each record's own value.
                    if (grid.SelectedRows.Count == 1 || !String.IsNullOrEmpty(oPlanCopy.CurrentLocation.Code))
                        loadedPlanCopy.CurrentLocation.Code = oPlanCopy.CurrentLocation.Code;
                    // A real location code, meaning one that is neither empty nor a single space,
                    // stamps the current time only if it changed, for example from "A" to "B".
                    // Moving from "A" to "A" keeps the old time, and a blank code resets the time
                    // to the default.
                    if ((loadedPlanCopy.CurrentLocation.Code.Length > 0) && (loadedPlanCopy.CurrentLocation.Code.CompareTo(" ") != 0))
                    {
                        if (oldCode != loadedPlanCopy.CurrentLocation.Code)
                            loadedPlanCopy.CurrentLocationDateTime = System.DateTime.Now;
                    }
                    else
                        loadedPlanCopy.CurrentLocationDateTime = NullDefault.DateTimeDefault;

                    if (grid.SelectedRows.Count == 1 || !String.IsNullOrEmpty(oPlanCopy.CopyId))
                        loadedPlanCopy.CopyId = oPlanCopy.CopyId;
                    if (grid.SelectedRows.Count == 1 || !String.IsNullOrEmpty(oPlanCopy.Version))
                        loadedPlanCopy.Version = oPlanCopy.Version;
                    if (grid.SelectedRows.Count == 1 || !String.IsNullOrEmpty(oPlanCopy.PlanCopyType.Code))
                        loadedPlanCopy.PlanCopyType.Code = oPlanCopy.PlanCopyType.Code;
                    // Sets the key again before the update, so the save targets the row that was
                    // loaded.
                    loadedPlanCopy.PlanCopyKey = CopyKey;

                    if (!bValidateOnly)
                        result += loadedPlanCopy.UpdateCopy();
                }
                else
                {
                    // No update is made. The conflicting values are reported against ebCopyId, and
                    // bValid stays false.
                    string doesNotMatch = "";
                    Result messageResult = LoadLocalString(ref doesNotMatch, "ValidateMsg1", new String[0]);
                    if (!messageResult.IsNoDataFound)
                    {
                        doesNotMatch = "Existing Plan Copy already exists:  Copy ID: " + oPlanCopy.CopyId + ", Version: '";
                        doesNotMatch = doesNotMatch + oPlanCopy.Version + "', Copy #: " + oPlanCopy.CopyNumber + ", Copy Type: '";
                        doesNotMatch = doesNotMatch + oPlanCopy.PlanCopyType.Code + "'";
                    }
                    else
                    {
                        doesNotMatch = String.Format(doesNotMatch, oPlanCopy.CopyId, oPlanCopy.Version, oPlanCopy.CopyNumber, oPlanCopy.PlanCopyType.Code);
                    }
                    result = SetValidationMessage("ebCopyId", doesNotMatch);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns false at the first other copy whose copy number is equal and whose Version,
        /// CopyId and type code each match. An empty string and a single space count as equal, so
        /// Version "" matches " ". An empty collection returns true.
        /// </summary>
        private Boolean ValidateAgainstExistingCopies(IPlanCopyCollection oPlanCopies, IPlanCopy planCopy)
        {
            Boolean valid = true;
            foreach (IPlanCopy oldCopy in oPlanCopies)
            {
                if (oldCopy.PlanCopyKey != planCopy.PlanCopyKey &&
                    oldCopy.CopyNumber == planCopy.CopyNumber)
                    if (oldCopy.Version == planCopy.Version ||
                        (oldCopy.Version.Length == 0 && planCopy.Version == " ") ||
                        oldCopy.Version == " " && planCopy.Version.Length == 0)
                        if (oldCopy.CopyId == planCopy.CopyId ||
                            oldCopy.CopyId.Length == 0 && planCopy.CopyId == " " ||
                            oldCopy.CopyId == " " && planCopy.CopyId.Length == 0)
                            if (oldCopy.PlanCopyType.Code == planCopy.PlanCopyType.Code ||
                                (oldCopy.PlanCopyType.Code.Length == 0 && planCopy.PlanCopyType.Code == " ") ||
                                oldCopy.PlanCopyType.Code == " " && planCopy.PlanCopyType.Code.Length == 0)
                            {
                                valid = false;
                                break;
                            }
            }
            return valid;
        }

        /// <summary>
        /// Runs in two passes over the selected rows. The first only validates and stops at the
        /// first failure; the second saves and runs only if the first found no problem. Rows whose
        /// PlanCopyKey is 1 or lower are skipped in both passes.
        /// </summary>
        public Result OnSavePlanCopy()
        {
            Result result = Result.Success;
            IPlanCopyCollection oPlanCopyCollection = (IPlanCopyCollection)CompList.GetByID(PLANCOPIES);

            // Takes a snapshot of the keys before saving, so the collection can be rebuilt from
            // storage afterwards.
            ArrayList oPlanCopies = new ArrayList();

            foreach (IPlanCopy oPlanCopy in oPlanCopyCollection)
            {
                oPlanCopies.Add(oPlanCopy.PlanCopyKey);
            }

            GridState grid = (GridState)GetControlValue("gPlanCopy");
            if (null != grid)
                if (ValidatePageControls())
                {
                    try
                    {
                        Boolean ok = true;
                        foreach (GridState.GridRow planCopy in grid.SelectedRows)
                        {
                            Int32 CopyKey = Int32.Parse(planCopy.Cells["PlanCopyKey"].Value.ToString());
                            if (CopyKey > 1)
                            {
                                result += FindAndUpdateCopy(CopyKey, grid, true, ref ok);
                                // Stops validating at the first failure. ok stays true if no row
                                // was checked.
                                if (result != Result.Success || !ok)
                                    break;
                            }
                        }

                        if (ok)
                            foreach (GridState.GridRow planCopy in grid.SelectedRows)
                            {
                                Int32 CopyKey = Int32.Parse(planCopy.Cells["PlanCopyKey"].Value.ToString());
                                if (CopyKey > 1)
                                {
                                    result += FindAndUpdateCopy(CopyKey, grid, false, ref ok);
                                    if (result != Result.Success)
                                        break;
                                }
                            }
                    }
                    catch (Exception theException)
                    {
                        OpenErrorBox(theException);
                    }

                    // Runs even after an exception is caught, so the grid reloads whatever was
                    // stored.
                    oPlanCopyCollection.Clear();

                    for (int i = 0; i < oPlanCopies.Count; ++i)
                    {
                        // Each copy is loaded again by key as a new component, so the grid shows
                        // the values that were saved, not edited objects still in memory.
                        IPlanCopy oPlanCopy = (IPlanCopy)NewComponent(PLANCOPYMONIKER);
                        oPlanCopy.PlanCopyKey = (Int32)oPlanCopies[i];
                        oPlanCopy.LoadByKey();
                        oPlanCopyCollection.Add(oPlanCopy);
                    }
                    grid.Refresh(true);

                }
            return result;
        }

        public Result OnClosePlanCopy()
        {
            Result result = Result.Success;
            result = CloseModalView();
            return result;
        }
        #endregion
    }
}
