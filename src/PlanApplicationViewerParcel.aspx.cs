/*
 * Code-behind for a parcel variant of the planning application viewer page. It holds the
 * application, status, review, inspection, employee, log, condition, applicant and attachment
 * controls, plus a parcel ID box. InitializeComponent binds it to the same
 * PlanApplicationViewerApplet and turns the page header off. OnInit calls InitializeComponent
 * before base.OnInit, so both settings are in place when the base page initializes. Unlike
 * PlanApplicationViewer, the moniker is not set again in Page_Load.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.Core.Security;
using Welririx.UI.SS;
using Welririx.SS.Lib.Criteria;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Utilities.DSOD;
using Welririx.Utilities.DSOD.Controls.Business;

namespace Welririx.CDR.Planning
{
	/// <summary>
	/// Summary description for PlanApplicationViewerParcel.
	/// </summary>
    public class PlanApplicationViewerParcel : InfoViewerPage
    {
        protected System.Web.UI.WebControls.TextBox TextBox1;
        protected NavigationBar		NavigationBar1	;
        protected EditBox			ebAPNo;
        protected EditBox ebApplicationType;
        protected EditBox ebWorkType;
        protected EditBox ebOccupancyType;
        protected EditBox ebPlanningArea;
        protected EditBox ebPriority;
        protected EditBox ebNoOfPlans;
        protected EditBox ebNoOfPages;
        protected EditBox ebDeclaredValuation;
        protected Grid gApplicants;
        protected EditBox ebLocation;
        protected GroupBox ivpProperty;
        protected GridColumn gcApplicantCapacity;
        protected GridColumn gcApplicantCapacityType;
        protected GridColumn gcApplicantCoName;
        protected GridColumn gcPrimaryApplicant;
        protected GridColumn gcApplicantEffective;
        protected GridColumn gcApplicantExpire;
        protected GridColumn gcApplicantComments;
        /// <summary>
        /// Parcel ID box; PlanApplicationViewer has no such field.
        /// </summary>
        protected EditBox			ebParcelID;
        protected EditBox			ebProcessStatus;
        protected EditBox			ebState;
        protected EditBox			ebAPExpires;
        protected Grid				gStatus		;
        protected GroupBox			gbStatus		;
        protected Grid gReviews;
        protected GroupBox			gbReviews		;
        protected Grid				gInspections	;
        protected GroupBox			gbInspections	;
        protected Grid				gEmployees	;
        protected GroupBox			gbEmployee	;
        protected Grid				gEventLog	;
        protected GroupBox			gbLog	;
        protected AttachmentsCtl						AttachmentsCtl1;
        protected GroupBox			gbApplicants	;
        protected NavigationBar		nbPlanApplViewer;
        protected Grid							gConditions;
        protected GroupBox							gbConditions;
        protected EditBox ebApplTypeDesc;
        protected EditBox ebWorkTypeDesc;
        protected EditBox ebOccupancyTypeDesc;
        protected EditBox ebPriorityDesc;
        protected EditBox ebWorkDesc;
        /// <summary>
        /// Groups the application information fields, as on the main viewer page.
        /// </summary>
        protected GroupBox			gbApplInfo;
        protected EditBox ebProcessStatusDesc;
        protected System.Web.UI.WebControls.Label Label1;



        /// <summary>
        /// Empty; the applet binding and header setting happen during initialization instead.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {

        }

        #region Web Form Designer generated code
        /// <summary>
        /// InitializeComponent must run before base.OnInit so Applet and HasHeader are set when the
        /// base page initializes.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            base.Applet = "Welririx.CDR.Planning.PlanApplicationViewerApplet";
            base.HasHeader = false;
			this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion
    }
}
