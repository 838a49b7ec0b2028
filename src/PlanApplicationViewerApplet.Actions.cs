/*
 * Handles the Action-menu and navigation events of a planning application viewer, and keeps the
 * viewer's grids, titles and child applets in step with the stored application. Most handlers
 * follow one pattern. They fetch the application component from CompList by m_APPL, require its
 * key to be above 1, and open a child applet through CallChildApplet with the key or the
 * application number. Some also pass a callback, such as OnApplicationReload, UpdateAddress or
 * UpdateFees, that runs when the child returns. OnApplicationReload reloads the application from
 * storage and then calls DisplayInfo. DisplayInfo decides view access, sets the title and button
 * states, and swaps the header and tab views. Grid helpers find GridState objects in
 * VContext.ControlValues by name fragment and refresh them.
 */
using System;
using System.Web;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.CDR;
using Welririx.Property;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;


namespace Welririx.CDR.Planning
{
    public partial class PlanApplicationViewerApplet : Welririx.CDR.ApplicationViewerBaseApplet
    {
#region "Event Handlers"
        /// <summary>
        /// Opens a popup window to generate a notification and places it in the queue 
        /// to be sent out to any owners of linked properties.
        /// </summary>
        /// <returns> Success or failure of operation</returns>
        public Result OnGenerateNotification()
        {
            // Keys of 1 or less are treated as no usable application, so nothing opens and the
            // method returns Success.
            Result ret = Result.Success;
            IPlanningApplication planAppl = (IPlanningApplication)CompList.GetByID(m_APPL);
            if (planAppl != null && planAppl.PlanningApplicationKey > 1)
                ret = CallChildApplet("Welririx.GIS.PlanNotificationsApplet", null, new object[] { planAppl.ApplicationNumber });
            return ret;
        }

		/*
		 * Update the Applets to ensure the changes stay after a return via a CallChildApplet call.  A simple Refresh 
		 * will not work as this is a Viewer and not a Viewer Container.  The data will be evaulated and then 
		 * call the appropriate applet.
		 */
        public Result UpdateAddress(params Object[] obj)
        {
            Result ret = Result.Success;

            // Every step below is joined with +=, so each one runs even when an earlier one
            // reports failure, and the combined result is returned.
            IPlanningApplication planAppl = (IPlanningApplication)CompList.GetByID(m_APPL);
            if (planAppl != null)
                ret += planAppl.LoadByKey();
            // Both location grids are refreshed before the address applets reload, so the grids
            // show the address change made in the child applet.
            ret += RefreshAssociatedLocations();
            ret += RefreshLinkedLocations();
            // This runs after LoadByKey above, so the address applets receive the freshly stored
            // address key.
            ret += ReloadAddressApplets();
            return ret;
        }

        /// <summary>
        /// Open popup window that will show the address details associated with this Planning Application.
        /// </summary>
        /// <returns> Success or failure of operation</returns>
        public Result OnChangeAddress()
        {
            // A null component gives an error Result. A key of 1 or less quietly returns Success.
            Result ret = Result.Success;
            IPlanningApplication planAppl = (IPlanningApplication)CompList.GetByID(m_APPL);
            if (planAppl != null)
            {
                // UpdateAddress is the return callback here, instead of the full
                // OnApplicationReload used by the other change handlers.
                if (planAppl.PlanningApplicationKey > 1)
                    ret = CallChildApplet("Welririx.CDR.Planning.PlanChangeSitePropertyApplet", UpdateAddress, new object[] { planAppl.PlanningApplicationKey });
            }
            else
                ret = new Result(this, ResultEnum.Failed, ResultSeverity.Error, "Planning Application came from CompList as null.");
            return ret;
        }

		/*
		 * Brings up the PlanBulkAddApplet in popup where the user may need to check off linked locations 
		 */
        public Result OnGroupAdd()
        {
            // The application is reloaded from storage before the bulk-add applet opens. When the
            // applet does open, its result replaces the load result.
            Result ret = Result.Success;
            IPlanningApplication planAppl = (IPlanningApplication)CompList.GetByID(m_APPL);
            if (planAppl != null)
                ret = planAppl.LoadByKey();

            if (planAppl != null && planAppl.PlanningApplicationKey > 1)
                ret = CallChildApplet("Welririx.CDR.Planning.PlanBulkAddApplet", new EventDelegate(OnApplicationReload), new object[] { planAppl.PlanningApplicationKey });
            return ret;
        }

        /// <summary>
        /// Opens the deposits list for the current key with no return callback.
        /// </summary>
        public Result OnViewAllDeposits()
        {
            Result ret = Result.Success;
            IPlanningApplication planAppl = (IPlanningApplication)CompList.GetByID(m_APPL);
            if (planAppl != null && planAppl.PlanningApplicationKey > 1)
                ret = CallChildApplet("Welririx.CDR.Planning.PlanViewDepositsApplet", null, new object[] { planAppl.PlanningApplicationKey });
            return ret;
        }

        /// <summary>
        /// Reversal is allowed only when the newest payment is Paid. Any other status shows the
        /// ReversePaidStatusPaymentOnly message. With no payment keyed above 1, the method does
        /// nothing and returns Success.
        /// </summary>
        public Result OnReverseLastPayment()
        {
            Result ret = Result.Success;
            IPlanningApplication planAppl = (IPlanningApplication)CompList.GetByID(m_APPL);
            if (planAppl != null && planAppl.PlanningApplicationKey > 1)
            {
                bool bReverse, bVoid;
                // Both out flags describe only the payment with the highest key, not any earlier
                // one.
                int nLastPaymentKey = GetLastPayment(planAppl, out bReverse, out bVoid);
                if (nLastPaymentKey > 1)
                {
                    // On return, the reverse applet's callback UpdateFees refreshes the fee
                    // display.
                    if (bReverse)
                        ret = CallChildApplet("Welririx.CDR.Planning.PlanFeeReverseApplet", UpdateFees, new object[] { planAppl.PlanningApplicationKey, nLastPaymentKey });
                    else
                        ret = DisplayMessage("ReversePaidStatusPaymentOnly");
                }
            }
            return ret;
        }

        /// <summary>
        /// Finds the newest payment by taking the highest PaymentKey and reports its status through
        /// the two flags. For example, payments keyed 5 (Paid) and 9 (Awaiting) return 9 with bVoid
        /// true and bReverse false. A null or empty collection returns 0 with both flags false.
        /// Because the test is a strict less-than, the first of two equal keys is kept, and keys of
        /// 0 or below are never picked.
        /// </summary>
        private int GetLastPayment(IPlanningApplication planAppl, out bool bReverse, out bool bVoid)
        {
            int nLastPaymentKey = 0;
            bReverse = false;
            bVoid = false;
            if (planAppl != null && (planAppl.Application.FeePayments != null))
            {
                foreach (IFeePayment feePay in planAppl.Application.FeePayments)
                {
                    if (nLastPaymentKey < feePay.PaymentKey)
                    {
                        nLastPaymentKey = feePay.PaymentKey;
                        // Both flags are set again on each new maximum, so a flag from an earlier,
                        // lower-keyed payment never carries over. A status other than Awaiting or
                        // Paid leaves both flags false.
                        if (feePay.PaymentStatus == PaymentStatus.Awaiting)
                            bVoid = true;
                        else
                            bVoid = false;

                        if (feePay.PaymentStatus == PaymentStatus.Paid)
                            bReverse = true;
                        else
                            bReverse = false;

                    }
                }
            }

            // Callers treat a result of 1 or less as no payment to act on.
            return nLastPaymentKey;
        }

        /// <summary>
        /// Only an Awaiting payment can be voided. Other statuses show
        /// VoidAwaitingStatusPaymentOnly.
        /// </summary>
        public Result OnVoidLastPayment()
        {
            Result ret = Result.Success;
            IPlanningApplication planAppl = (IPlanningApplication)CompList.GetByID(m_APPL);
            if (planAppl != null && planAppl.PlanningApplicationKey > 1)
            {
                bool bReverse, bVoid;
                int nLastPaymentKey = GetLastPayment(planAppl, out bReverse, out bVoid);
                if (nLastPaymentKey > 1)
                {
                    // Voiding runs directly on the server instead of through a child applet.
                    if (bVoid)
                        ret = VoidLastPayment(planAppl, nLastPaymentKey);
                    else
                        ret = DisplayMessage("VoidAwaitingStatusPaymentOnly");
                }
            }
            return ret;
        }

        /// <summary>
        /// Voids the payment through the application component, identifying it by key alone on a
        /// new FeePayment component. No child applet returns from this path, so the fee refresh
        /// runs here by hand.
        /// </summary>
        private Result VoidLastPayment(IPlanningApplication planAppl, int nLastPaymentKey)
        {
            Result res = Result.Success;
            // A new component is built rather than searching FeePayments, and only its PaymentKey
            // is filled in.
            IFeePayment feePay = (IFeePayment)(Core.ServerApplication.NewComponent("Welririx.CDR.FeePayment", (IComponent) null, CurrentUser));
            if (planAppl != null && feePay != null)
            {
                feePay.PaymentKey = nLastPaymentKey;
                // This key check repeats the caller's guard, so keys of 1 or less never reach
                // VoidPayment.
                if (feePay.PaymentKey > 1)
                {
                    res = planAppl.VoidPayment(feePay);
                    // Fees are refreshed only when the void succeeded. A failed void returns its
                    // Result unchanged.
                    if (res.IsSuccess)
                        UpdateFees(new object[] { true});
                }
            }
            return res;
        }

        /// <summary>
        /// Changes the AP Information.  Opens a CallChildApplet applet for changing the AP Information.
        /// </summary>
        public void OnChangeAPInfo()
        {
            // The method returns void, so the child applet's Result is dropped.
            IPlanningApplication planAppl = (IPlanningApplication)CompList.GetByID(m_APPL);
            if (planAppl != null && planAppl.PlanningApplicationKey > 1)
                CallChildApplet("Welririx.CDR.Planning.PlanChangeAPInfoApplet", new EventDelegate(OnApplicationReload), new object[] { planAppl.PlanningApplicationKey });
        }

        /// <summary>
        /// Opens the same site-property applet as OnChangeAddress, but returns through the full
        /// OnApplicationReload instead of UpdateAddress.
        /// </summary>
        public void OnChangeSitePropertyInfo()
        {
            IPlanningApplication planAppl = (IPlanningApplication)CompList.GetByID(m_APPL);
            if (planAppl != null && planAppl.PlanningApplicationKey > 1)
                CallChildApplet("Welririx.CDR.Planning.PlanChangeSitePropertyApplet", new EventDelegate(OnApplicationReload), new object[] { planAppl.PlanningApplicationKey });
        }

        /// <summary>
        /// Used to change the applicants of the Planning Application.
        /// </summary>
        /// <returns> Success or failure of operation</returns>
        public Result OnChangeApplicants()
        {
            // Like OnChangeStatusState, only a null component yields an error. The CallChildApplet
            // result is not assigned, so the method returns Success whenever the component exists.
            Result ret = Result.Success;
            IPlanningApplication planAppl = (IPlanningApplication)CompList.GetByID(m_APPL);
            if (planAppl != null)
            {
                // The literal "PLANAPPLICATIONVIEWER" goes to the child as its second argument,
                // after the key.
                if (planAppl.PlanningApplicationKey > 1)
                    CallChildApplet("Welririx.CDR.Planning.PlanChangeApplicantsApplet", new EventDelegate(OnApplicationReload), new object[] { planAppl.PlanningApplicationKey, "PLANAPPLICATIONVIEWER" });
            }
            else
                ret = new Result(this, ResultEnum.Failed, ResultSeverity.Error, "Planning Application came from CompList as null.");
            return ret;
        }

        /// <summary>
        /// Used to change the Status and State of the ePlan.
        /// </summary>
        /// <returns> Success or failure of operation</returns>
        public Result OnChangeStatusState()
        {
            Result ret = Result.Success;
            IPlanningApplication planAppl = (IPlanningApplication)CompList.GetByID(m_APPL);
            if (planAppl != null)
            {
                if (planAppl.PlanningApplicationKey > 1)
                    CallChildApplet("Welririx.CDR.Planning.PlanChangeStatusStateApplet", new EventDelegate(OnApplicationReload), new object[] { planAppl.PlanningApplicationKey });
            }
            else
                ret = new Result(this, ResultEnum.Failed, ResultSeverity.Error, "Planning Application came from CompList as null.");
            return ret;
        }

        /// <summary>
        /// Returns Success whatever CallChildApplet reports, because its result is not assigned.
        /// OnCreateInspection behaves the same way.
        /// </summary>
        public Result OnCreateReview()
        {
            Result ret = Result.Success;
            IPlanningApplication planAppl = (IPlanningApplication)CompList.GetByID(m_APPL);
            if (planAppl != null && planAppl.PlanningApplicationKey > 1)
                CallChildApplet("Welririx.CDR.Planning.CreatePlanReviewApplet", new EventDelegate(OnApplicationReload), new object[] { planAppl.ApplicationNumber });
            return ret;
        }

        public Result OnCreateInspection()
        {
            Result ret = Result.Success;
            IPlanningApplication planAppl = (IPlanningApplication)CompList.GetByID(m_APPL);
            if (planAppl != null && planAppl.PlanningApplicationKey > 1)
                CallChildApplet("Welririx.CDR.Planning.CreatePlanInspectionApplet", new EventDelegate(OnApplicationReload), new object[] { planAppl.ApplicationNumber });
            return ret;
        }

        /// <summary>
        /// Opens a popup window to check the status of a planning application.  Details checked 
        /// are dependent on the status of all other datails associated to the applicaiton.  
        /// </summary>
        /// <returns> Success or failure of operation</returns>
        public Result OnCheckStatus()
        {
            Result ret = Result.Success;
            IPlanningApplication planAppl = (IPlanningApplication)CompList.GetByID(m_APPL);
            // The child receives true ahead of the key in its argument array.
            if (planAppl != null && planAppl.PlanningApplicationKey > 1)
                ret = CallChildApplet("Welririx.CDR.Planning.PlanCheckApplicationStatusApplet", new EventDelegate(OnApplicationReload), new object[] { true, planAppl.PlanningApplicationKey });
            return ret;
        }

        /// <summary>
        /// This is the return callback for most child applets. If the first key is an int, it
        /// becomes the application key, the next process state is run and the application is
        /// reloaded. Null or empty keys skip that block. In every case where earlier steps
        /// succeeded, the component is then cleared and reloaded from storage, and DisplayInfo
        /// redraws the viewer.
        /// </summary>
        public override Result OnApplicationReload(params object[] keys)
        {
            Result ret = Result.Success;
            IPlanningApplication planAppl = (IPlanningApplication)CompList.GetByID(m_APPL);
            // Each condition must hold. A non-int first key, such as the null sent when the child
            // was cancelled, skips the state processing.
            if (keys != null && keys.Length > 0 && planAppl != null && keys[0] != null && keys[0] is int)
            {//don't reload if key question was exited
                // The key returned by the child replaces the component's key before
                // ProcessNextState, so the state change applies to that application.
                planAppl.PlanningApplicationKey = (int)keys[0];
                ret = planAppl.ProcessNextState();

                // ReloadApplication runs only when ProcessNextState succeeds.
                if (ret.IsSuccess)
                    ret += ReloadApplication();

                //only clear and reload the AP if this is not from a address change or linked change
                if (keys.Length <= 2 && keys[0] is bool && !((bool)keys[0]))
                {
                    ret += planAppl.AssociatedProperties.Clear();
                    // The owning application key is set between Clear and Load, so the reloaded
                    // collection belongs to the current application.
                    planAppl.AssociatedProperties.PlanningApplication = planAppl.PlanningApplicationKey;
                    ret += planAppl.AssociatedProperties.Load();
                }
            }

            if (ret.IsSuccess && planAppl != null)
            {
                // The key is saved because Clear resets the component, and it is written back so
                // LoadByKey reloads the same application.
                int nPlanningKey = planAppl.PlanningApplicationKey;
                ret = planAppl.Clear();
                if (ret.IsSuccess)
                {
                    planAppl.PlanningApplicationKey = nPlanningKey;
                    ret += planAppl.LoadByKey();
                }
            }

            // DisplayInfo runs only when every earlier step succeeded. Otherwise the failure is
            // returned without redrawing.
            if (ret.IsSuccess)
                ret = DisplayInfo();

            return ret;
        }

        //we don't know what the parcel/address/property key data type is.  We parse it here when
        //we pass it to the parcel/propertyApplet
        public Result OnPropertyInfoViewer()
        {
            Result ret = Result.Success;
            IPlanningApplication planAppl = (IPlanningApplication)CompList.GetByID(m_APPL);
            if (planAppl == null)
                return ret;
            // The LoadByKey result is not checked. If loading fails, the key read next decides
            // whether anything opens.
            if (!planAppl.IsLoaded) 
                planAppl.LoadByKey();
            // The key stays an object. ParseKey converts it only for the range check, and the
            // original object is what goes to the child.
            Object pk = planAppl.Property.PropertyKey;
            if (ParseKey(pk) <= 1)
                return ret;
            // The current source ID is stored under SessionPopupSource before the popup opens. The
            // parcel and address viewers below do the same.
            VContext.Session[SessionPopupSource] = VContext.SourceID;
            ret = CallChildApplet("Welririx.Property.PropertyViewerApplet", null, new object[] { pk });
            return ret;
        }

        public Result OnParcelInfoViewer()
        {
            Result ret = Result.Success;
            IPlanningApplication planAppl = (IPlanningApplication)CompList.GetByID(m_APPL);
            if (planAppl == null)
                return ret;
            if (!planAppl.IsLoaded) 
                planAppl.LoadByKey();
            // Same flow as the property viewer, but it reads the parcel key.
            Object pk = planAppl.Parcel.ParcelKey;
            if (ParseKey(pk) <= 1)
                return ret;
            VContext.Session[SessionPopupSource] = VContext.SourceID;
            ret = CallChildApplet("Welririx.Property.ParcelViewerApplet", null, new object[] { pk });
            return ret;
        }

        public Result OnAddressInfoViewer()
        {
            Result ret = Result.Success;
            IPlanningApplication planAppl = (IPlanningApplication)CompList.GetByID(m_APPL);
            if (planAppl == null)
                return ret;
            if (!planAppl.IsLoaded) 
                planAppl.LoadByKey();
            // The address key is already an int, so no parsing is needed. Keys of 1 or less open
            // nothing.
            int pk = planAppl.Address.AddressKey;
            if (pk <= 1)
                return ret;
            VContext.Session[SessionPopupSource] = VContext.SourceID;
            // The key and true are passed as separate arguments rather than in a built array.
            ret = CallChildApplet("Welririx.Property.AddressViewerApplet", null, pk, true);
            return ret;
        }
        /// <summary>
        /// Turns a key of unknown type into an int for range checks. A string such as "42" becomes
        /// 42 through int.Parse, which throws on non-numeric text. A boxed int is unboxed. Any
        /// other type reaches the same unboxing cast. The key must not be null, because GetType is
        /// called on it.
        /// </summary>
        private static int ParseKey(Object key)
        {
            int nKey;
            if (key.GetType() == typeof(string))
                nKey = int.Parse((string)key);//not likely but possible
            else if (key.GetType() == typeof(int))
                nKey = (int)key;
            else
                nKey = (int)key;
            return nKey;
        }
#endregion //"Event Handlers"


        /// <summary>
        /// Sets the GBSearch group title to the localized NumRecsFound text, formatted with count
        /// as the only argument. For example, a text of "{0} found" with count 3 gives "3 found".
        /// </summary>
        private Result SetSearchText(int count)
        {
            Result ret = Result.Success;

            string searchResults = null; //the group box title text
            ret += base.LoadLocalString(ref searchResults, "NumRecsFound");
            // An empty or missing string is sent unformatted, so the title is set to null or empty
            // instead of failing in string.Format.
            if (searchResults != null && searchResults.Length > 0)
                searchResults = string.Format(searchResults, count);

            CmdSetGroupTitle cmd = new CmdSetGroupTitle("GBSearch", searchResults);
            ret += base.Page.AddCommand(cmd);

            return ret;
        }

        private Result SetBlankGBTitle(String sInfoText, bool bFromSwap)
        {
            Result ret = Result.Success;

            //for an initial load, the applet must use the CmdSetGroupTitle,  but if the user 
            //has pressed next or previous, swapping the views, the cmd does not work, so the text
            //must be set directly on the group box control
            if (!bFromSwap)
            {
                CmdSetGroupTitle cmd = new CmdSetGroupTitle(GBInformationID, sInfoText);
                base.Page.AddCommand(cmd);
            }
            else
            {
                GroupBox gbInformation = (GroupBox)FindControl("GBInformation");
                if (gbInformation != null)
                {
                    gbInformation.GroupBoxTitle = sInfoText;
                    // The client ID is saved so that later command-based title updates can target
                    // this group box.
                    GBInformationID = gbInformation.ClientID;
                }
            }

            return ret;
        }

        /// <summary>
        /// Sends one command to each of the two nav-bar buttons, giving both the same disabled
        /// state.
        /// </summary>
        private Result DisableNextAndPreviousButton(bool Disable)
        {
            Result ret = Result.Success;
            ret += Page.AddCommand(new CmdSetInternalButtonDisabled(m_CTRLID_NavBarID, m_CTRLID_Previous, Disable));
            ret += Page.AddCommand(new CmdSetInternalButtonDisabled(m_CTRLID_NavBarID, m_CTRLID_Next, Disable));
            return ret;
        }

        /// <summary>
        /// Sets the information group-box title from the localized GBInfoTitle text, formatted with
        /// the application number. On initial load it writes the control directly. Otherwise it
        /// sends a title command aimed at the header's decorated ID.
        /// </summary>
        private Result SetViewerTitle(bool bFromInitialLoad)
        {
            Result ret = Result.Success;


            // A missing component leaves the title unchanged and returns Success.
            IPlanningApplication planAppl = (IPlanningApplication)CompList.GetByID(m_APPL);
            if (planAppl != null)
            {
                string strInfoText = null;
                ret += base.LoadLocalString(ref strInfoText, "GBInfoTitle");
                if (strInfoText != null && strInfoText.Length > 0)
                    strInfoText = string.Format(strInfoText, planAppl.ApplicationNumber);

                //for an initial load the set the text directly
                if (bFromInitialLoad)
                {
                    // On the direct path, the control's ClientID is also saved into
                    // GBInformationID.
                    GroupBox gbInformation = (GroupBox)FindControl("GBInformation");
                    if (gbInformation != null)
                    {
                        gbInformation.GroupBoxTitle = strInfoText;
                        GBInformationID = gbInformation.ClientID;
                    }
                }
                else
                    ret += base.Page.AddCommand(new CmdSetGroupTitle(uccHeaderDecoratedID + "GBInformation", strInfoText));
            }
            return ret;
        }


        /// <summary>
        /// The result of the linked refresh is assigned and the associated refresh is added to it.
        /// Both refresh helpers return Success.
        /// </summary>
        public Result OnReviewLinkedLocations()
        {
            Result ret = Result.Success;
            ret = RefreshLinkedLocations();
            ret += RefreshAssociatedLocations();
            return ret;
        }

        /// <summary>
        /// Finds the first control value whose key contains grAssocProp and refreshes it. The value
        /// must be a GridState or null for the cast to succeed. The Refresh result is not used, so
        /// the method always returns Success.
        /// </summary>
        private Result RefreshAssociatedLocations()
        {
            Result ret = Result.Success;
            GridState myGrid = (GridState)GetControlValueContaining("grAssocProp");
            if (myGrid != null)
                myGrid.Refresh(true);
            return ret;
        }

        /// <summary>
        /// Same as the associated-location refresh, for the control value containing grLinkSite.
        /// </summary>
        private Result RefreshLinkedLocations()
        {
            Result ret = Result.Success;
            GridState myGrid = (GridState)GetControlValueContaining("grLinkSite");
            if (myGrid != null)
                myGrid.Refresh(true);
            return ret;
        }

        /// <summary>
        /// Reads one bound cell from a grid's pending changes. The grid is found by name suffix.
        /// The row set is AddedRows when nActionFlag equals m_nActionAdd and UpdatedRows otherwise,
        /// and a value is read only when that set holds exactly one row. For example, one added row
        /// whose Name-bound column holds "Smith" returns "Smith". Two rows, no match or no grid
        /// return "".
        /// </summary>
        private string GetGridCellData(string sBind, string sGridName, int nActionFlag)
        {
            string sData = "";
            string strName = "";

            if (sGridName != null && sGridName.Length > 0 && sGridName != null)
            {
                strName = GetGridName(sGridName);
                if (strName.Length > 0)
                {
                    GridState myGrid = GetControlValue(strName) as GridState;
                    if (myGrid != null)
                    {
                        GridState.GridRowCollection rgRows = null;
                        // get the last added row value from the grid
                        if (nActionFlag == m_nActionAdd)
                            rgRows = myGrid.AddedRows;
                        else
                            rgRows = myGrid.UpdatedRows;

                        // With zero or several changed rows it is unclear which one is meant, so
                        // nothing is returned.
                        if (rgRows.Count == 1)
                        {
                            foreach (GridState.GridCell cell in rgRows[0].Cells)
                            {
                                // Bind is compared with CompareTo, so the match follows the
                                // current culture. The first matching column wins.
                                if (cell.Column.ID != null && cell.Column.Bind.CompareTo(sBind) == 0)
                                {
                                    sData = cell.Value.ToString();
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return sData;
        }

        /// <summary>
        /// Returns the first ControlValues key that ends with sName, or "" if none does. With
        /// several matches, the dictionary's enumeration order decides which key is returned.
        /// </summary>
        private string GetGridName(string sName)
        {
            string strGridName = "";
            string strKeyValue = "";
            IDictionaryEnumerator ide = base.VContext.ControlValues.GetEnumerator();
            if (ide != null)
            {
                while (ide.MoveNext())
                {
                    strKeyValue = ide.Key.ToString();

                    // Control keys carry container prefixes, so only the end of each key is
                    // matched against the short grid name.
                    if (strKeyValue.EndsWith(sName))
                    {
                        strGridName = strKeyValue;
                        break;
                    }
                }
            }
            return strGridName;
        }

        /// <summary>
        /// Refreshes the applicant, review, condition, address, parcel and status grids by suffix
        /// name, then the fee grids. A grid whose value comes back null is skipped. None of the
        /// refresh results are checked, so this always returns Success.
        /// </summary>
        private Result SetBoundDataUpdateForGrids()
        {
            Result ret = Result.Success;

            //refresh the Grids
            string strGridApplicants = GetGridName("gApplicants");
            GridState myGridApplicants = (GridState)GetControlValue(strGridApplicants);
            if (myGridApplicants != null)
                myGridApplicants.Refresh(true);

            string strGridReviews = GetGridName("gReviews");
            GridState myGridReviews = (GridState)GetControlValue(strGridReviews);
            if (myGridReviews != null)
                myGridReviews.Refresh(true);

            string strGridConditions = GetGridName("gConditions");
            GridState myGridConditions = (GridState)GetControlValue(strGridConditions);
            if (myGridConditions != null)
                myGridConditions.Refresh(true);

            //refresh address grids
            string strGridAddresses = GetGridName("gAddressesGrid");
            GridState myGridAddresses = (GridState)GetControlValue(strGridAddresses);
            if (myGridAddresses != null)
                myGridAddresses.Refresh(true);

            //refresh parcel grids
            string strGridParcels = GetGridName("gParcelsGrid");
            GridState myGridParcels = (GridState)GetControlValue(strGridParcels);
            if (myGridParcels != null)
                myGridParcels.Refresh(true);

            //refresh status grid
            string strGridStatus = GetGridName("gStatus");
            GridState myGridStatus = (GridState)GetControlValue(strGridStatus);
            if (myGridStatus != null)
                myGridStatus.Refresh(true);

            // The fee-grid refresh result is dropped as well.
            RefreshFeeGrids();
            return ret;
        }

        /// <summary>
        /// Shows the localized message for sMsgID in a message box and returns the string-load
        /// result. When Strings is null, nothing is loaded, sMsg stays null and no box opens.
        /// </summary>
        private Result DisplayMessage(string sMsgID)
        {
            Result ret = Result.Success;
            string sMsg = null;
            // The cast to object makes this a plain reference null test on Strings.
            if ((object)Core.ServerApplication.Strings != null)//this is null in unit testing
                ret = LoadLocalString(ref sMsg, sMsgID);
            if (ret.IsSuccess && sMsg != null && sMsg.Length > 0)
                base.OpenMessageBox(sMsg);
            return ret;
        }

	    /// <summary>
	    /// Reloads every child applet with the AddressPrimaryReadOnlyApplet moniker using the
	    /// application's current address key, so the application must already be reloaded.
	    /// </summary>
	    private Result ReloadAddressApplets()
	    {
            Result ret = Result.Success;
            IPlanningApplication planAppl = (IPlanningApplication)CompList.GetByID(m_APPL);
            if (planAppl != null)
            {
                foreach (VisualDelegate vd in ChildDelegates)
                {
                    // The moniker is matched exactly. Each match is sent LoadPrimaryKey, and the
                    // results are added together.
                    if (vd.Moniker == "Welririx.Property.AddressPrimaryReadOnlyApplet")
                        ret += CallChildApplet(vd, "LoadPrimaryKey", planAppl.Address.AddressKey);
                }
            }
            return ret;
	    }

        /// <summary>
        /// Refreshes every GridState among the control values, whatever its name. Non-grid values
        /// are skipped, and Success is always returned.
        /// </summary>
        private Result ReloadAllGrids()
        {
            Result ret = Result.Success;

            foreach (object o in VContext.ControlValues.Values)
            {
                if (o is GridState)
                {
                    GridState gs = (GridState)o;

                    gs.Refresh(true);
                }
            }

            return ret;
        }

        /// <summary>
        /// Rebuilds the viewer from storage in a fixed order. It saves the fee subtab, refreshes
        /// the named grids, reloads the application and resets the header text. Only if all of that
        /// succeeded does it refresh all grids and then push data to the child applets, whose
        /// result replaces the running total.
        /// </summary>
        public Result ReloadApplication()
        {
            Result ret = Result.Success;
            IPlanningApplication planAppl = (IPlanningApplication)CompList.GetByID(m_APPL);
            if (planAppl != null)
            {
                // capture where the last tab was pointing in the Fee Transactions grid
                string strTpApplFees = GetDecoratedName("tpApplicationFees");
                // The fee subtab is saved before any grid is refreshed, so the fee tab currently
                // open is kept in CurrentFeesSubtab.
                if (strTpApplFees != null)
                    this.CurrentFeesSubtab = GetControlValContaining<string>(GetDecoratedName("tpApplicationFees"));

                ret += SetBoundDataUpdateForGrids();

                ret += planAppl.LoadByKey();
                ret += SetHeaderAreaText();

                if (ret.IsSuccess)
                    ret += ReloadAllGrids();

                // ToChildApplets is assigned rather than added, so its result alone is returned
                // when it runs.
                if (ret.IsSuccess)
                    ret = ToChildApplets();
            }

            return ret;
        }

        /// <summary>
        /// Returns the first GridState whose key equals sGridID or contains "_" plus sGridID, or
        /// null. The match is a substring, so "gFees" finds both "x_gFees" and "x_gFeesOld",
        /// whichever comes first in enumeration order.
        /// </summary>
        private GridState FindGridState(string sGridID)
        {
            string strUnderScore = "_" + sGridID;
            IDictionaryEnumerator id = VContext.ControlValues.GetEnumerator();
            while (id.MoveNext())
            {
                if (id.Key.ToString() == sGridID || id.Key.ToString().IndexOf(strUnderScore) != -1)
                {
                    // The type is matched by its full name, so only exactly GridState counts, not
                    // a derived type.
                    if (id.Value.GetType().FullName == "Welririx.UI.Web.Controls.GridState")
                        return (GridState)id.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Redraws the viewer for the current application. View access is computed first, because
        /// the nav-bar setters called next read HasViewAccess. With access, it swaps in the full
        /// header and tab views and records WasLastShown as true. Without access, it swaps in the
        /// no-access header and a blank tab area.
        /// </summary>
        private Result DisplayInfo()
        {
            Result ret = Result.Success;

            IPlanningApplication planAppl = (IPlanningApplication)CompList.GetByID(m_APPL);
            if (planAppl != null)
            {
                // Both paths are checked: one built from the application type and one from the
                // status code. For type A1 and status S1 they end in "A1/Application/View
                // Application/View Application" and "View/Status/S1".
                HasViewAccess = CurrentUser.HaveAccRight(@"CDR/Planning/Application Types/" + planAppl.ApplicationType.ApplicationType + "/Application/View Application/View Application",
                    @"CDR/Planning/Status Codes/Application/View Application/View/Status/" + planAppl.PlanApplicationStatus.Code);

                ret += SetViewerTitle(false);

                // The button setters disable the report and check-status buttons when
                // HasViewAccess is false.
                SetNavBarButtonAccess().Assert();

                if (HasViewAccess)
                {//more fixes for the parent/child set grid attributes
                    //get any field values that were updated between tabs and viewers
                    object bOnParentTab = GetStateValue("BoolOnParentTab");
                    // The state value may be missing, so it is cast to bool only after the null
                    // test.
                    if (bOnParentTab != null && (bool)bOnParentTab)
                        ret += SetParentChildGridTitles();

                    //set exinfo
                    ret += SetPrimaryApplicant();

                    ret += SwapView("uccHeader", PagePath + "/PlanApplicationViewerHeader.ascx");
                    ret += SwapView("uccTabPages", PagePath + "/PlanApplicationViewerTabPages.ascx");

                    // Header text is set only after both view swaps succeeded, so it writes into
                    // the newly loaded header.
                    if (ret.IsSuccess)
                        ret += SetHeaderAreaText();

                    WasLastShown = true;
                }
                else
                {
                    ret += SwapView("uccHeader", PagePath + "/PlanApplicationViewerHeaderNo.ascx");
                    ret += SwapView("uccTabPages", PagePath + "/PlanApplicationBlank.ascx");
                    WasLastShown = false;
                }
            }
            return ret;
        }

        /// <summary>
        /// The base class moves to the next record first. DisplayInfo then redraws for the
        /// application that is now current.
        /// </summary>
        public override Result InfoNextButtonClicked(object val, bool windowClosed)
        {
            Result ret = base.InfoNextButtonClicked(val, windowClosed);
            ret += DisplayInfo();
            return ret;
        }

        /// <summary>
        /// Mirrors the next-button handler after the base class moves to the previous record.
        /// </summary>
        public override Result InfoPreviousButtonClicked(object val, bool windowClosed)
        {
            Result ret = base.InfoPreviousButtonClicked(val, windowClosed);
            ret += DisplayInfo();
            return ret;
        }

        /// <summary>
        /// Handles deletions from the application-details grid itself and leaves other grids to the
        /// base class. Each deleted key is loaded and needs two delete rights. The first is the
        /// detail type's access path with its last element replaced by "Delete". The second is the
        /// status-code delete right. Rows without rights get a validation message and are not
        /// deleted.
        /// </summary>
        protected override Result DeleteGridRows(GridState gs)
        {
            Result ret = Result.Success;

            // The grid is matched by ID substring, so any ID containing gridApplicationDetails
            // takes this path.
            if ((gs.ID.IndexOf("gridApplicationDetails") != -1))
            {
                foreach (int nKey in gs.DeletedKeys)
                {
                    IApplicationDetail appDetail = (IApplicationDetail)NewComponent("Welririx.CDR.Planning.ApplicationDetail");

                    appDetail.ApplicationDetailKey = nKey;
                    // ret is reassigned by each load, so the returned result reflects the last row
                    // processed plus that row's delete.
                    ret = appDetail.LoadByKey();
                    if (ret.IsSuccess)
                    {
                        // Access IDs 0 and 1 skip the path lookup and get the no-access validation
                        // message.
                        int accessId = appDetail.ApplicationDetailType.AccessItem.AccessId;

                        //modify for the special case of System Administrator (accessid = 1)
                        if (accessId != 0 && accessId != 1)
                        {
                            IList<string> accessPath;
                            Result res = CurrentUser.GetAccessPath(accessId, out accessPath);

                            if (res.IsSuccess)
                            {
                                // For example, a path ending in "View" becomes the same path
                                // ending in "Delete".
                                int lastIndex = accessPath.Count - 1;
                                accessPath.RemoveAt(lastIndex);
                                accessPath.Add("Delete");

                                if (CurrentUser.HasAccess(accessPath))
                                {
                                    // Both the detail-type right and the status-code right must
                                    // pass before anything is deleted.
                                    if (CurrentUser.HasAccess("CDR", "Planning", "Status Codes", "Application Detail", "Delete", "Status", appDetail.PlanningApplication.PlanApplicationStatus.Code))
                                    {
                                        ret += appDetail.Delete();
                                        // On a successful delete, the loop moves to the next key
                                        // without a validation message.
                                        continue;
                                    }
                                }
                                base.SetValidationMessage(gs.ID, "User does not have access to delete " + appDetail.ApplicationDetailType.Description + " application details.");

                            }
                            else
                                base.OpenMessageBox("There was an error getting the access path from the access id.");
                        }
                        else
                            base.SetValidationMessage(gs.ID, "User does not have access to delete " + appDetail.ApplicationDetailType.Description + " application details.");
                    }
                }

                //refresh the grid
                gs.Refresh(true);
            }
            else
                ret = base.DeleteGridRows(gs);

            return ret;
        }

        /// <summary>
        /// Opens the PlanApplViewerSOP page in a new window, with 600 and 436 passed as its size,
        /// and returns that call's result.
        /// </summary>
        public Result OpenSOP()
        {
            Result ret = Result.Success;

            ret = OpenWindow(PagePath + "/PlanApplViewerSOP.aspx", 600, 436);

            return ret;
        }

        /// <summary>
        /// The reports button is disabled exactly when view access is missing, so HasViewAccess
        /// must be set before this runs.
        /// </summary>
        private Result SetReportButton()
        {
            return Page.AddCommand(new CmdSetInternalButtonDisabled("btReports", !HasViewAccess));
        }

        /// <summary>
        /// Same rule as the report button, for the check-status button.
        /// </summary>
        private Result SetCheckStatusButton()
        {
            return Page.AddCommand(new CmdSetInternalButtonDisabled("btnCheckStatus", !HasViewAccess));
        }
    }
}
