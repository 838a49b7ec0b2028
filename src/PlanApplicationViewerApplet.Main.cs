/*
 * Handlers for a planning application viewer applet built on ApplicationViewerBaseApplet. They
 * clear the search and viewer state, run an application number finder popup, turn map drawer
 * selections into associated sites, start a supervisor override, and gate the map drawer button on
 * access rights. Each handler fetches planning application components from CompList by ID and
 * returns a Result. Where += is used, results are combined; a plain assignment replaces whatever
 * was gathered before it. Child applets are opened with CallChildApplet and report back through
 * the EventDelegate callbacks named in those calls.
 */
using System;
using System.Xml.Xsl;
using System.Collections;
using System.Collections.Generic;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Database.Search;
using Welririx.UI;
using Welririx.UI.Security;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.CDR;
using Welririx.Utility;
using System.Web.UI.WebControls;
using Welririx.UI.Shared.WorkStation;
using Welririx.UI.Shared.JavaScript;
using Welririx.Property;
using Welririx.AssetManagement;
using System.Web;

namespace Welririx.CDR.Planning
{
    public partial class PlanApplicationViewerApplet : ApplicationViewerBaseApplet
    {
        private string m_PageURL = "";
        private string m_PropertyTabURL = "";

        /// <summary>
        /// These result codes carry explicit values 0 and 1, one for a null grid state and one for
        /// a component missing from the component list.
        /// </summary>
        public enum CustomResultCodes
        {
            GridStateIsNull = 0,
            ComponentFromCompListIsNull = 1,
        }

        /// <summary>
        /// There are four kinds of associated application, numbered 0 to 3 in declaration order.
        /// </summary>
        public enum AssocApplicationTypes
        {
            Building = 0,
            Project = 1,
            Parent = 2,
            Child = 3
        }

        public PlanApplicationViewerApplet()
        {
        }

        /// <summary>
        /// Clears the viewer application, then the search application and its collection, then the
        /// search control values. It then disables the action, next and previous buttons and swaps
        /// a blank control into the information container. Components missing from CompList are
        /// skipped rather than reported.
        /// </summary>
        public Result OnClear()
        {

            Result result = new Result();
            result = Result.Success;

            IPlanningApplication planningApplication = (IPlanningApplication)base.CompList.GetByID(m_COMPID_PLANapp_Search);
            IPlanningApplication viewerApplication = (IPlanningApplication)base.CompList.GetByID(PlanApplicationViewerApplet.m_APPL);
            IPlanningApplicationCollection planningApplications = (IPlanningApplicationCollection)base.CompList.GetByID(m_COMPID_PLANapp_SearchColl);

            if (viewerApplication != null)
            {
                // The primary address child applet is reloaded only when this clear succeeds,
                // using the address key the cleared application then holds.
                result = viewerApplication.Clear();

                if (result.IsSuccess)
                {
                    VisualDelegate visDel = FindChild("Welririx.Property.AddressPrimaryReadOnlyApplet");
                    if (visDel != null)
                        result += CallChildApplet(visDel, "LoadPrimaryKey", viewerApplication.Address.AddressKey);
                }
            }

            if (planningApplication != null)
                result += planningApplication.Clear();

            if (planningApplications != null)
                result += planningApplications.Clear();

            // This handles clearing all the control values based on Prefix
            IDictionaryEnumerator enumerator = VContext.ControlValues.GetEnumerator();

            // Keys are collected first and set afterwards, so no control value changes while
            // VContext.ControlValues is being enumerated.
            ArrayList keysToClear = new ArrayList();
            while (enumerator.MoveNext())
            {      // Must go like this to dupe Key in collections
                // IndexOf matches the prefix anywhere in the key, so "grid1_SearchEdit_Name" is
                // cleared just as "SearchEdit_Name" is.
                if (enumerator.Key.ToString().IndexOf("SearchEdit_") != -1
                    || enumerator.Key.ToString().IndexOf("SearchCheck_") != -1
                    || enumerator.Key.ToString().IndexOf("SearchRange_") != -1)
                    keysToClear.Add(enumerator.Key.ToString());
            }

            foreach (object oKey in keysToClear)
            {
                // The tests run in this order, so a key containing both "SearchEdit_" and
                // "SearchCheck_" is treated as an edit box. Only keys matching neither reach the
                // range branch.
                if (((string)oKey).IndexOf("SearchEdit_") != -1)
                    result = SetControlValue((string)oKey, "");
                else if (((string)oKey).IndexOf("SearchCheck_") != -1)
                    result = SetControlValue((string)oKey, false);
                //this code will clear out the SearchRange when clicked on Clear Button
                else
                {
                    // A range is cleared by queuing a CmdSetControlValue with an empty string for
                    // each EditBox among its items. Other item types are left unchanged, and
                    // result is not updated in this branch.
                    SearchRange searchRange = GetControlValue((string)oKey) as SearchRange;
                    foreach (object range in searchRange.Items)
                    {
                        if (range is EditBox)
                        {
                            Page.AddCommand(new CmdSetControlValue(((EditBox)range).ID, ""));
                        }
                    }
                }

                // Clearing stops at the first edit or check value that fails to set; the button
                // and view steps after the loop still run.
                if (!result.IsSuccess)
                    break;
            }

            result += Page.AddCommand(new CmdSetInternalButtonDisabled("btAction", true));
            result += DisableNextAndPreviousButton(true);
            // This replaces the information container's content with the blank viewer control
            // found under PagePath.
            result += this.SwapView(m_UCCID_InformationUCC, this.PagePath + "/PlanningInformationViewerBlank.ascx");

            return result;
        }

        //  Applications methods

        public Result OnApplicationNoPopup()
        {
            Result result = new Result();
            result = Result.Success;

            // Opens the application finder popup with true as its single argument; the chosen row
            // comes back through OnApplicationNoClosed.
            result = this.CallChildApplet("Welririx.CDR.Planning.PlanApplicationsPopupApplet", new EventDelegate(this.OnApplicationNoClosed), new object[] { true });
            return result;
        }

        /// <summary>
        /// Handles the closing of the application number finder popup
        /// </summary>
        public Result OnApplicationNoClosed(params object[] obj)
        {
            Result result = new Result();
            result = Result.Success;
            // If the popup closes with no arguments, or with a first argument that is not a
            // GridState, nothing changes and success is returned.
            if (obj.Length > 0 && obj[0] is GridState)
            {
                GridState gs = (GridState)obj[0];
                result += this.SetControlValueContaining("EBApplicationNumber", gs.SelectedKey);
            }
            return result;
        }

        /// <summary>
        /// Enables or disables the map drawer button based on the user's access to the Application
        /// </summary>
        /// <returns></returns>
        private Result SetAccessMapDrawerButton()
        {
            Result result = new Result();
            result = Result.Success;

            IPlanningApplication application = (IPlanningApplication) base.CompList.GetByID(m_APPL);

            bool bEnableMapDrawer = false;
            // A key of 1 or less leaves the button disabled. Otherwise both checks must pass: the
            // View Map right for the application type, and the same right for the status code.
            if (application != null && application.PlanningApplicationKey > 1)
            {
                bEnableMapDrawer = this.CurrentUser.HasAccess("CDR", "Planning", "Application Types", application.ApplicationType.ApplicationType,
                    PlanApplicationViewerApplet.m_COMPID_Application, "View Application", "View Map")
                    && this.CurrentUser.HasAccess("CDR", "Planning", "Status Codes", PlanApplicationViewerApplet.m_COMPID_Application, "View Application", "View Map", "Status", application.PlanApplicationStatus.Code);
            }

            // The flag is negated, so a false result from either access check disables the button.
            result += this.Page.AddCommand(new CmdSetInternalButtonDisabled("btnMapDrawer", !bEnableMapDrawer));

            return result;
        }

        // the current supported Associated Address, Associated Parcel, Associated Property and Associated Asset

        public Result OnSelectAssocSitesFromMapDrawer(ComponentList complist)
        {
            Result result = new Result();
            result = Result.Success;

            // Each entry's value becomes a new associated property of the matching type and is
            // handed to OnAssocPopupClosed as if it had been chosen in the popup. Those return
            // values are ignored, so the method returns Result.Success.
            IDictionaryEnumerator enumerator = (IDictionaryEnumerator)(IEnumerator)complist.GetEnumerator();
           
            if (enumerator != null)
            {
                while (enumerator.MoveNext())
                {
                    object[] args = new object[1];
                    IComponent compFromMapDrawer =  enumerator.Value as IComponent;
                    // The new associated property is created before the null check. Addresses,
                    // parcels, properties and assets get their key and Type set; any other
                    // component type is passed on with neither set.
                    IAssociatedProperty newAssocSite = this.NewComponent<IAssociatedProperty>(); 
                    // A null value shows a message box, and the loop moves on to the next entry.
                    if (compFromMapDrawer != null)
                    {
                        if (compFromMapDrawer is IAddress)
                        {
                            newAssocSite.Address.AddressKey = ((IAddress)compFromMapDrawer).AddressKey;
                            newAssocSite.Type = ApplicationSiteOption.Address;
                            
                        }
                        else if (compFromMapDrawer is IParcel)
                        {
                            newAssocSite.Parcel.ParcelKey = ((IParcel)compFromMapDrawer).ParcelKey;
                            newAssocSite.Type = ApplicationSiteOption.Parcel;
                        }
                        else if (compFromMapDrawer is IPropertyInformation)
                        {
                            newAssocSite.Property.PropertyKey = ((IPropertyInformation)compFromMapDrawer).PropertyKey;
                            newAssocSite.Type = ApplicationSiteOption.Property;
                        }
                        else if (compFromMapDrawer is IAsset)
                        {
                            newAssocSite.Asset.AssetKey = ((IAsset)compFromMapDrawer).AssetKey;
                            newAssocSite.Type = ApplicationSiteOption.Asset;
                        }

                        args[0] = newAssocSite;
                        OnAssocPopupClosed(args);
                    }
                    else
                        this.OpenMessageBox("Unable to get the Component from the CompList.");
                }
            }
            return result;
        }

        #region Supervisor Override
        public Result OnSupervisorOverride()
        {
            Result result = new Result();
            result = Result.Success;

            IPlanningApplication application = (IPlanningApplication)this.CompList.GetByID(m_APPL);

            // A missing application, or one with a key of 1 or less, does nothing and returns
            // success.
            if (application != null && application.PlanningApplicationKey > 1)
            {
                IApplicationProcessState nextState;
                result = application.GetNextProcessState(out nextState);

                // The override applet opens only when a next process state exists and the current
                // state is not completed; for example, a completed application gets the localized
                // OverrideNextStateNotAvailable message even when a next state exists. The child
                // applet receives the application key and reports back through
                // OnApplicationReload.
                if (nextState != null && !application.ProcessState.IsCompletedProcessState)
                    result = this.CallChildApplet("Welririx.CDR.Planning.PlanSupervisorOverrideApplet",
                        new EventDelegate(this.OnApplicationReload), application.PlanningApplicationKey);
                else
                {
                    string message = "";
                    //Localized in catalouge
                    message = LoadLocalString("OverrideNextStateNotAvailable");
                    result = OpenMessageBox(message);
                }
            }

            return result;
        }
        #endregion

        /// <summary>
        /// Returns the Application held by the planning application stored under m_APPL, or null
        /// when CompList has nothing under that ID.
        /// </summary>
        protected override IApplication GetCDRApplicationObject()
        {
            Result result = Result.Success;

            IPlanningApplication application = (IPlanningApplication)this.CompList.GetByID(m_APPL);
            if (application != null)
                return application.Application;

            return null;
        }

    }
}
