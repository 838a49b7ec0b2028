using System;
using System.Collections;
using System.Data;
using System.Web.UI.HtmlControls;
using Welririx.UI.Navigation.Web;
using Welririx.UI.Navigation.Web.UI;
using Welririx.UI.Navigation.Web.HttpModules;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.HttpModules;
using Welririx.UI.Web.Mapping;
using Welririx.Utility;
using Welririx.Core;
using Welririx.Http.Session;
using Welririx.UI.Parameters;

#region Welririx Custom Code
// DO NOT DELETE OR MODIFY CODE BETWEEN THIS AND #endregion OR YOU WILL BREAK CUSTOM CODE SCRIPTS

#endregion

namespace Welririx.CDR.Planning
{
	/// <summary>
	/// This class provides the logic for the web page Page.
	/// </summary>
	public class StartPlanErrorsApplet : Welririx.UI.Web.ChildVisualApplet
	{	
		#region Generated Code
	
        #region Control Declarations
	
        #endregion

        /// <summary>
        /// This is the constructor for the class: StartPlanErrorsApplet
        /// </summary>
		public StartPlanErrorsApplet()
        {
		}

        #region Event Handlers

        #endregion

        #region Servlet Methods

        /// <summary>
        /// The InitView method is used to call the StartPlanError applet. It'll set the
        /// error list, before calling the applet. 
        /// </summary>
        /// <param name="sPrimarySite">The name of the primary site that the application is
        ///             associated with. This can be either address, parcel or property </param>
        /// <param name="ValidationErrorList">Hashtables containing the contents of the error table.</param>
        /// <returns>Welririx.Core.Result returned from the base.OpenModalWindow call. </returns>
        public Welririx.Core.Result InitView(String sPrimarySite, Hashtable[] ValidationErrorList)
        {
            // A null site is stored as "address" so ValidationErrorsToString, which calls ToString
            // on this state value, always finds a value.
            if (sPrimarySite != null)
                SaveStateValue("PrimarySite", sPrimarySite);
            else
                SaveStateValue("PrimarySite", "address");
             

            // Three parallel tables keyed by row number: index 0 holds the eValidationErrors
            // value, 1 the description and 2 the object name. InitialLoad reads them in this
            // layout.
            Hashtable[] tmpErrors = new Hashtable[3];
            tmpErrors[0] = new Hashtable();
            tmpErrors[1] = new Hashtable();
            tmpErrors[2] = new Hashtable();

            // The caller must pass at least three tables. Tables 1 and 2 must hold the same
            // integer keys as table 0. A key absent from either is copied as null.
            if (tmpErrors != null && ValidationErrorList != null){
                // The row count comes from table 0, and keys are taken to run from 0 to Count-1.
                // With Count 2, keys 0 and 1 are copied from each table. A key outside that range
                // is not copied.
                for (int i = ValidationErrorList[0].Count, j = 0; j < i; j++){
                    for (int k = 0; k < 3; k++) {
                        tmpErrors[k][j] = ValidationErrorList[k][j];
                    }
                }
            }
            
            // Fresh Hashtables are stored, so later changes to the caller's tables do not alter
            // the stored list. The values themselves are shared.
            SaveStateValue("ValidationErrorList", tmpErrors);
                        
            //Send to selected error page.
            return base.OpenModalWindow(this.PagePath + "/StartPlanErrors.aspx", 510, 336, "Planning Application Errors");
        }

        /// <summary>
        /// CleanUpStatSettings is used to clean up the Viewstate collection of 
        /// any bit of information required from the base.CleanUpStateSettings call. 
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            // The base state is cleared first, then the two keys this applet saved in InitView.
            base.CleanUpStateSettings();

            //Clean states
            ClearStateValue("ValidationErrorList");
            ClearStateValue("PrimarySite");
            
            return;
        }


        /// <summary>
        /// InitialLoad is used to initially set all fields on the applet. It will get the validationerrorlist
        /// and set the grid on the applet. It uses the function ValidationErrorToString to set the descriptions
        /// for the error codes. 
        /// </summary>
        /// <returns>Welririx.Core.Result.Success</returns>
        protected override Welririx.Core.Result InitialLoad()
        {            
            //Call base initial load
            base.InitialLoad();

            //Get handle to grid
            Welririx.UI.Web.Controls.Grid gdErrors = (Welririx.UI.Web.Controls.Grid) this.FindControl(base.GetDecoratedName("gdErrors"));

            //Get errorlist out of viewstate.
            Hashtable[] validationError = (Hashtable[]) GetStateValue("ValidationErrorList");
                       
            //Prepare the errors to be displayed
            if (gdErrors != null && validationError != null) {
                //Add a row for each error
                for (int i = 0; i < validationError[0].Count; i++) {
                    //Add info to the row
                    String row = gdErrors.AddRow(i.ToString());
                    // Both entries are converted with ToString, so tables 1 and 2 need a non-null
                    // value for every row index.
                    String desc = validationError[1][i].ToString();
                    String objName = validationError[2][i].ToString();

                    // An empty object name leaves the description as it is. Otherwise it is
                    // appended, for example "Missing value" and "Owner" give "Missing value:
                    // Owner".
                    if (objName.Length > 0) {
                        desc += ": " + objName;           
                    }

                    // The cast requires table 0 to hold eValidationErrors values. Any other type
                    // throws here.
                    gdErrors.SetCellData(row, "colError",
                        ValidationErrorsToString((PlanningApplet.eValidationErrors)validationError[0][i]));
                    gdErrors.SetCellData(row, "colDescription", desc);                    
                }
            }

            // Success is returned even when the grid or the list is not found; the grid then just
            // gets no rows.
            return Welririx.Core.Result.Success;
        }

        /// <summary>
        /// Translates the ValidationError values into their respective descriptions. 
        /// This function is used to populate the Error Summary grid. 
        /// </summary>
        /// <param name="valError">Error enum that contains the error to translate</param>
        /// <returns>Returns the description associated with the error enum</returns>
        private String ValidationErrorsToString(PlanningApplet.eValidationErrors valError)
        {
            // The site name only affects the PrimarySiteError text. InitView always stores it,
            // defaulting to "address".
            String site = GetStateValue("PrimarySite").ToString();
            String returnStr = "Invalid Value";

            if (site == null)
                site = "address";

            if (valError == PlanningApplet.eValidationErrors.ApplicationTypeError) {
                returnStr = "Application Type";
            } else if (valError == PlanningApplet.eValidationErrors.ApplicantError) {
                returnStr = "Applicant";
            } else if (valError == PlanningApplet.eValidationErrors.PrimarySiteError) {
                // For example, a site of "parcel" gives "Primary parcel".
                returnStr = "Primary " + site;
            } else if (valError == PlanningApplet.eValidationErrors.AssociatedSiteError) {
                returnStr = "Associated Site";
            } else if (valError == PlanningApplet.eValidationErrors.ConstraintError) {
                returnStr = "Constraint";
            } else if (valError == PlanningApplet.eValidationErrors.AgencyError) {
                returnStr = "Agency";
            } else if (valError == PlanningApplet.eValidationErrors.ApplicationError) {
                returnStr = "Add Application";
            } else {
                // Any enum value not listed above, including one added later, shows as "Invalid
                // Value".
                returnStr = "Invalid Value";
            }

            return returnStr;
        }


        #endregion

		#region User Functions

        #endregion

        #endregion

    }
}
