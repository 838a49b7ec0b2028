using System;
using System.Collections;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Search;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Controls.SchemaControls;
using Welririx.UI.Web.Events;

namespace Welririx.CDR.Planning
{
    /// <summary>
    /// This applet is to allow the user to associate a parent by specifying an application number instead of going through the application search process.
    /// It can handle single application or when called from plan workbench, multiple selected applications.
    /// If the parent can't be updated on one of the selected applications, the data wont be saved for any of them, rolling back the transaction.
    /// This can be reused in the same way in Environmental Health
    /// </summary>
    public class PlanGroupParentRelationshipApplet : ChildVisualApplet
    {
        protected override string PageUrl
        {
            get { return PagePath + "/PlanGroupParentRelationship.aspx"; }
        }
        #region Private constants

        /// <summary>
        /// A help member to keep track of local string provided validations
        /// These names as well as their values should not change.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Parent")]
        private struct ValidationErrors
        {
            public const int None = 0;
            public const int NoAppExists = 1;
            public const int SelfRelationship = 2;
            public const int AlreadyChild = 3;
            public const int AlreadyParent = 4;
            public const int Expired = 5;
        }

        /// <summary>
        /// Those are the Local strings used for parent relationship validations
        /// They are found into the string files for PlanningApplicationApplet
        /// and PlanGroupParentRelationshipApplet
        /// The method LoadLocalString(ref string,string param) is able to retrieve
        /// the string in the current language for those parameters. Since it takes only strings
        /// as parameter the static string values have to match the values found in the string files.
        /// </summary>
        private const string NoAppExists = "Application does not exist.";
        /// <summary>
        /// String.Format fills {0} with the application's own number.
        /// </summary>
        private const string SelfRelationship = "Cannot set the parent relationship with itself. (Application #{0})";
        /// <summary>
        /// {0} is the application's number and {1} the requested parent number.
        /// </summary>
        private const string AlreadyChild = "Cannot set Application #{0} as a parent because it is already associated as a child to Application #{1}.";
        private const string AlreadyParent = "Application is already set as the parent.";
        /// <summary>
        /// These constants are used only when LoadLocalString reports no data for the key of the
        /// same name.
        /// </summary>
        private const string Expired = "Expired application";

        /// <summary>
        /// This is the name under wich the parent relationship is stored in CompList
        /// </summary>
        private const string BOUNDCOMPONENT = "ParentChildRelationship";
        // values under witch the needed values are located
        // Application list
        private const string PAGETITLE = "Parent Relationship";
        private const string COLLECTIONMONIKER = "Welririx.CDR.Planning.PlanningApplicationCollection";
        private const string PLANNINGAPPLICATIONS = "PlanningApplications";
        private const string COMPONENTMONIKER = "Welririx.CDR.Planning.ParentChildRelationship";
        private const string APPLICATIONMONIKER = "Welririx.CDR.Planning.PlanningApplication";

        #endregion


        public PlanGroupParentRelationshipApplet()
        { 
        }

        /// <summary>
        /// The session key is unique to this applet instance, e.g. instance "A1" gives "A1_SOURCE",
        /// so two open instances do not share a source control.
        /// </summary>
        protected string SessionPopupSource
        {
            get { return VContext.InstanceId + "_SOURCE"; }
        }



        /// <summary>
        /// This function initialise the applet value based on the key passed in argument
        /// The launcher must pass an array with the applications that will be part of the collection
        /// </summary>
        /// <param name="keys">array of keys ALL must be integer</param>
        /// <returns>Result to report to calling applet</returns>
        public Result InitView(ArrayList keys)
        {
            Result res = Result.Success;
            try
            {
                IParentChildRelationship Comp = (IParentChildRelationship)NewComponent(COMPONENTMONIKER);
                if (Comp != null)
                {
                    IPlanningApplicationCollection List = (IPlanningApplicationCollection)NewComponent(COLLECTIONMONIKER);
                    if (List != null)
                    {
                        foreach (object item in keys)
                        {
                            IPlanningApplication app = (IPlanningApplication)NewComponent(APPLICATIONMONIKER);
                            if (app != null)
                            {
                                // Unboxing throws InvalidCastException for any key that is not a
                                // boxed int; the catch below shows that error.
                                app.PlanningApplicationKey = (int)item;
                                res = app.LoadByKey();
                                // Keys that are not found are skipped, so the collection may hold
                                // fewer applications than keys were given.
                                if (res.IsSuccess && !res.IsNoDataFound)
                                {
                                    List.Add((IComponent)app);
                                }
                            }
                        }
                        // OnParentChildSave reads both back from CompList under these names.
                        CompList.Add(List, PLANNINGAPPLICATIONS);
                        CompList.Add(Comp, BOUNDCOMPONENT);
                        res = OpenModalWindow(PageUrl, 600, 366, PAGETITLE);
                    }
                }

            }
            catch (Exception err)
            {
                OpenErrorBox(err);
            }
            return res;
        }


        /// <summary>
        /// This overrided function bring the new component into the complist.
        /// </summary>
        /// <returns></returns>
        protected override Result InitialLoad()
        {
            Result res = Result.Success;
            try
            {
                res = base.InitialLoad();
            }
            catch (Exception err)
            {
                OpenErrorBox(err);
            }
            return res;
        }


        #region Event handling
        /// <summary>
        /// This event open the application popup to find a parent application
        /// </summary>
        /// <returns></returns>
        public Result PlanApplicationsPopup()
        {
            Result res = Result.Success;
            object[] param = new object[1];
            param[0] = true;

            // The popup's answer comes back on a later request, so the calling control's id is
            // kept in session for PopupClosed.
            VContext.Session[SessionPopupSource] = VContext.SourceID;

            res = CallChildApplet("Welririx.CDR.Planning.PlanApplicationsPopupApplet", new EventDelegate(PopupClosed), param);
            return res;
        }


/// <summary>
        /// This event open the application popup without Expired application
        /// </summary>
/// <remarks>
/// <para>
        /// 1. Call Child applet PlanApplicationsPopupApplet and also call popupclosed event after operation.
/// </para></remarks>
        /// <returns></returns>
        public Result PlanApplicationsPopupWithoutExpired()
        {
            Result res = Result.Success;
            object[] param = new object[2];
            param[0] = true;
            param[1] = false;

            VContext.Session[SessionPopupSource] = VContext.SourceID;

            res = CallChildApplet("Welririx.CDR.Planning.PlanApplicationsPopupApplet", new EventDelegate(PopupClosed), param);
            return res;
        }

        /// <summary>
        /// This event handle the normal close of the popup
        /// </summary>
        /// <returns></returns>
        public Result PopupClosed(params object[] info)
        {

            // Only a GridState return is handled. Any other return leaves the control unchanged,
            // and CleanUpStateSettings removes the session entry.
            if (info != null && info.Length > 0 && info[0] is GridState)
            {
                string ctrlID = (string)VContext.Session[SessionPopupSource];
                // The entry is removed once read, so a later popup cannot pick up this control id.
                VContext.Session.Remove(SessionPopupSource);

                GridState state = info[0] as GridState;
                if (state != null)
                {

                    if (state.SelectedRows.Count > 0)
                    {
                        foreach (GridState.GridRow row in state.SelectedRows)
                        {
                            foreach (GridState.GridCell cell in row.Cells)
                            {

                                if (cell.Column.ID != null && cell.Column.Bind.CompareTo("PlanningApplication.PlanningApplicationKey") == 0)
                                {
                                    int.Parse(cell.Value.ToString());
                                    break;
                                }
                            }
                        }
                    }

                    // The control receives the grid's selected key as text.
                    return SetControlValue(ctrlID, Converter.CastToString(state.SelectedKey));
                }
            }
            return Result.Success;
        }

        /// <summary>
        /// Will valid all information on a application record to make sure that the application
        /// number requested can be associated as a parent to this application
        /// </summary>
        /// <param name="app">The application where the number was put</param>
        /// <param name="addedNumber">requested number</param>
        /// <param name="errorMsg">Error string to be display by calling function, found into the string file
        /// Planning Application has a duplication of those value containing a key that is translated in the desired language</param>
        /// <returns></returns>
        public Result ValidateNewRelationShip(IPlanningApplication app, string addedNumber, ref string errorMsg)
        {
            Result res = Result.Success;
            IPlanningApplication toAdd = (IPlanningApplication)NewComponent(APPLICATIONMONIKER);
            toAdd.ApplicationNumber = addedNumber;

            // Try to recuperate the failling message from the translation file
            errorMsg = "";

            // Test if the parentapplication was found
            // Gets results FOR EXACT NUMBER MATCH
            res = toAdd.Load();
            // The caller decides on errMsg as well as on the result, so every refusal below sets
            // errMsg before returning.
            if (res.IsNoDataFound)
            {
                // When the string files have no entry, the result reports no data and the constant
                // is used instead. The same pattern repeats below.
                res += LoadLocalString(ref errorMsg, "NoAppExists");
                if (res.IsNoDataFound)
                    errorMsg = NoAppExists;
                return res;
            }

            // test to see if it is trying to add relation to itself
            if (app.ApplicationNumber == addedNumber)
            {
                res += LoadLocalString(ref errorMsg, "SelfRelationship");
                if (res.IsNoDataFound)
                    errorMsg = SelfRelationship;

                // Fill the error string with the appropriate data
                errorMsg = String.Format(errorMsg, app.ApplicationNumber);

                Result finale = new Result(100,
                                           res.Severity,
                                           res.Description,
                                           res.Exception);
                finale += res;
                return finale;
            }

            // An expire date on the date of DateTime.MinValue means none is set, and the expiry
            // check is skipped.
            DateTime curDate1 = DateTime.Now;
            DateTime minDate = DateTime.Parse("01/01/0001");
            if (toAdd.ExpireDateTime.Date != minDate.Date)
            {
                // An application is refused from its expiry day onward, including the expiry day
                // itself.
                if (curDate1.Date >= toAdd.ExpireDateTime.Date)
                {
                    res += LoadLocalString(ref errorMsg, "Expired");
                    if (res.IsNoDataFound)
                        errorMsg = Expired;
                    Result fnl = new Result(100,
                                               res.Severity,
                                               res.Description,
                                               res.Exception);
                    fnl += res;
                    return fnl;
                }
            }
            // test to see if it is trying to add a child as parent
            foreach (IParentChildRelationship child in app.ChildRelationships)
            {
                if (child.ChildApplication.ApplicationNumber == addedNumber)
                {
                    res += LoadLocalString(ref errorMsg, "AlreadyChild");
                    if (res.IsNoDataFound)
                        errorMsg = AlreadyChild;

                    // Fill the error string with the appropriate data
                    errorMsg = String.Format(errorMsg, app.ApplicationNumber, addedNumber);

                    Result finale = new Result(100,
                                               res.Severity,
                                               res.Description,
                                               res.Exception);
                    finale += res;
                    return finale;
                }
            }

            // test to see if it is trying to add parent to existing parent
            foreach (IParentChildRelationship parent in app.ParentRelationships)
            {
                if (parent.ParentApplication.ApplicationNumber == addedNumber)
                {
                    res += LoadLocalString(ref errorMsg, "AlreadyParent");
                    if (res.IsNoDataFound)
                        errorMsg = AlreadyParent;

                    // The AlreadyParent message is left unformatted so it stays equal to the copy
                    // OnParentChildSave loads for comparison.
                    Result finale = new Result(100,
                                               res.Severity,
                                               res.Description,
                                               res.Exception);
                    finale += res;
                    return finale;
                }
            }

            // Return success is the default behaviour
            return res;
        }

        /// <summary>
        /// This function add a parent-child relationship to a given application
        /// </summary>
        /// <param name="app"></param>
        /// <param name="relation"></param>
        /// <returns></returns>
        public Result AddRelationship(IPlanningApplication app, IParentChildRelationship relation)
        {
            Result res = Result.Success;

            // Set the child app
            relation.ChildApplication.PlanningApplicationKey = app.PlanningApplicationKey;
            res = relation.AddParentChildRelationship();
            if (res.IsSuccess)
            {

                // The parent list is reloaded after the add so the application shows its new
                // parent.
                app.ParentRelationships.Clear();
                app.ParentRelationships.ChildApplication = app.PlanningApplicationKey;
                app.ParentRelationships.LoadByID();

            }
            return res;
        }

        /// <summary>
        /// This function update the relationship information by adding the new comments
        /// !!! The name is misleading, after validating that there is comment, it will simply add the comment to an
        /// existing relationship. It wont update anything else, wont even try
        /// </summary>
        /// <param name="app"></param>
        /// <param name="relation"></param>
        /// <returns></returns>
        public Result UpdateRelationship(IPlanningApplication app, IParentChildRelationship relation)
        {
            Result res = Result.Success;
            // Without new comments nothing is written and Success is returned.
            if (relation.Comments.Length > 0)
            {
                IParentChildRelationship existRel = (IParentChildRelationship)NewComponent(COMPONENTMONIKER);
                if (existRel != null)
                {
                    existRel.ParentApplication = relation.ParentApplication;
                    existRel.ChildApplication = app;
                    Result res2 = existRel.Load();
                    // If no existing relationship is found, nothing is written and Success is
                    // returned.
                    if (res2.IsSuccess && !res2.IsNoDataFound)
                    {
                        // New comments are appended after two line breaks, e.g. "a" and "b" become
                        // "a<BR><BR>b".
                        existRel.Comments = existRel.Comments + "<BR><BR>" + relation.Comments;
                        res = existRel.Update();
                        if (res.IsSuccess)
                        {
                            app.ParentRelationships.Clear();
                            app.ParentRelationships.ChildApplication = app.PlanningApplicationKey;
                            app.ParentRelationships.LoadByID();
                        }
                    }
                }
                else
                {
                    res = new Result(100,ResultSeverity.Error,"UpdateRelationship: Unable to allocate a ParentChildRelationship object.");
                }
            }
            return res;


        }



        /// <summary>
        /// This do the save of the new parent relationship
        /// </summary>
        /// <returns></returns>
        public Result OnParentChildSave()
        {
            Result res = Result.Success;

            // Get the reference to the parent count grid
            IParentChildRelationship relation = (IParentChildRelationship)CompList.GetByID(BOUNDCOMPONENT);
            IPlanningApplicationCollection apps = (IPlanningApplicationCollection)CompList.GetByID(PLANNINGAPPLICATIONS);

            // Reset the errormsg
            string errMsg = "";
            string alreadyParentMsg = "";
            // This message is loaded once so each application's errMsg can be compared with it to
            // recognise the AlreadyParent case.
            if (LoadLocalString(ref alreadyParentMsg, "AlreadyParent").IsNoDataFound)
                alreadyParentMsg = AlreadyParent;

            // When page controls are invalid, Success is returned without saving and the view
            // stays open.
            if (ValidatePageControls())
            {
                // One transaction covers every application, so a refusal on any of them rolls back
                // those already saved.
                apps.BeginTransaction("UpdateParent");
                foreach (IPlanningApplication app in apps)
                {

                    res = ValidateNewRelationShip(app, relation.ParentApplication.ApplicationNumber, ref errMsg);
                    if (res.IsSuccess && errMsg.Length == 0)
                    {
                        res = AddRelationship(app, relation);

                    }
                    else if (errMsg == alreadyParentMsg)
                    {
                        // The component editted by the user has the same parent application as the one we want to add
                        // so we simply add the comments to his component
                        res = UpdateRelationship(app, relation);
                    }
                    else if (errMsg.Length > 0)
                    {
                        // The message is shown on the number box. A non-empty message other than
                        // AlreadyParent is enough to send the save to rollback.
                        SetValidationMessage(GetDecoratedName("ebAppNo"),
                                             errMsg);
                        res = Result.NoDataFound;
                        break;
                    }
                    else
                    {
                        // This branch is reached only when validation failed without a message, so
                        // res is already a failure and the save rolls back.
                        break;
                    }
                    if (!res.IsSuccess)
                        break;
                }
                // Commit needs a successful last result and a message that is either empty or the
                // AlreadyParent one.
                if (res.IsSuccess && (errMsg.Length == 0 || errMsg == alreadyParentMsg))
                {
                    res = apps.CommitTransaction("UpdateParent");
                    if (res.IsSuccess)
                    {
                        // this operation cant fail, if error it will simply lock up the ui
                        res = CloseModalView(true); 
                    }
                }
                else
                {
                    // The rollback result is merged into res so both outcomes are reported.
                    res += apps.RollBackTransaction("UpdateParent");
                }
            }

            return res;
        }

        /// <summary>
        /// This function close the application
        /// </summary>
        /// <returns></returns>
        public Result OnRelationClose()
        {
            Result res = Result.Success;

            // this operation cant fail, if error it will simply lock up the ui
            res = CloseModalView(true);
            return res;
        }

        #endregion

        /// <summary>
        ///     Clean up the session stuff use by the popup
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();

            // The entry is removed here too, in case the popup never returned through PopupClosed.
            VContext.Session.Remove(SessionPopupSource);
        }
    }
}
