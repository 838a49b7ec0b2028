/*
 * Code-behind for the planning application viewer page. It holds the page's application fields,
 * the grids for applicants, status, reviews, inspections, employees, event log and conditions, and
 * the fee and payment menu commands. It binds the page to PlanApplicationViewerApplet through
 * base.Applet. The moniker is assigned in OnInit, again in InitializeComponent, and on every
 * Page_Load. The OnInit assignment happens before base.OnInit, so the base page already has it
 * during its own initialization.
 */
using System;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Utilities.DSOD;
using Welririx.UI.Web.Controls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Condition;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;

namespace Welririx.CDR.Planning
{
	/// <summary>
	/// Summary description for PlanApplicationViewer.
	/// </summary>
	public class PlanApplicationViewer : InfoViewerPage
	{
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected NavigationBar		NavigationBar1	;
		protected Grid gReviews;
		protected Grid				gInspections;
		/// <summary>
		/// Applicant grid columns, kept as fields so code can reach individual columns of
		/// gApplicants.
		/// </summary>
		protected GridColumn gcApplicantCapacity;
		protected GridColumn gcApplicantCapacityType;
		protected GridColumn gcApplicantCoName;
		protected GridColumn gcPrimaryApplicant;
		protected GridColumn gcApplicantEffective;
		protected GridColumn gcApplicantExpire;
		protected GridColumn gcApplicantComments;
		protected Grid				gEmployees	;
		protected Grid				gEventLog	;
		protected GridColumn				gcApplicationLogKey;
		protected GridColumn				gcLogInspection;
		protected Grid				gApplicants	;
		protected Grid				gStatus		;
		protected Grid				gConditions	;
		protected NavigationBar		nbPlanApplViewer;
		protected AttachmentsCtl AttachmentsCtl1;
		protected EditBox			ebAPNo;
		protected EditBox			ebApplicationType;
		protected EditBox			ebApplTypeDesc;
		protected GroupBox			gbApplInfo;
		protected TabPane			tpApplInfo;
		protected EditBox			ebWorkType;
		protected EditBox			ebWorkTypeDesc;
		protected EditBox			ebOccupancyType;
		protected EditBox			ebOccupancyTypeDesc;
		protected EditBox			ebPlanningArea;
		protected EditBox			ebApplicationName;
		protected EditBox			ebPriority;
		protected EditBox			ebPriorityDesc;
		protected EditBox			ebNoOfPlans;
		protected EditBox			ebNoOfPages;
		protected EditBox			ebDeclaredValuation;
		protected EditBox			ebParentAPNo;
		protected EditBox			ebWorkDesc;
		protected UserControlContainer uccAddress;
		protected EditBox			ebLocation;
		protected GroupBox			gbProperty;
		protected GroupBox			gbApplicants;
		protected EditBox			ebState;
		protected EditBox			ebProcessStatus;
		protected EditBox			ebProcessStatusDesc;
		protected EditBox			ebAPExpires;
		protected GroupBox			gbStatus;
		protected GroupBox			gbReviews;
		protected GroupBox			gbInspections;
		protected UserControlContainer				uccConditionGrid;
		protected GroupBox			gbConditions;
		protected GroupBox			gbEmployee	;
		protected GroupBox			gbLog	;
		/// <summary>
		/// Menu commands for fees, payments, reviews and inspections; this class attaches no
		/// handlers to them.
		/// </summary>
		protected Welririx.UI.Web.Controls.MenuCommand mcPayFee;
		protected Welririx.UI.Web.Controls.MenuCommand mcCreateReview;
		protected Welririx.UI.Web.Controls.MenuCommand mcCreateInspection;
		protected Welririx.UI.Web.Controls.MenuCommand mcConfirmPayment;
		protected Welririx.UI.Web.Controls.MenuCommand mcWaiveFee;
		protected Welririx.UI.Web.Controls.MenuCommand mcReversePayment;
		protected Welririx.UI.Web.Controls.MenuCommand mcVoidPayment;
		protected System.Web.UI.WebControls.Label Label1;

		/// <summary>
		/// Runs on every load, including postbacks, and sets the same moniker again.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			base.Applet = "Welririx.CDR.Planning.PlanApplicationViewerApplet";
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			// Set before InitializeComponent and base.OnInit so the base page's initialization
			// sees the applet moniker.
			base.Applet = "Welririx.CDR.Planning.PlanApplicationViewerApplet";
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// Runs after InitializeComponent has attached the Load handler.
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{   
			base.Applet = "Welririx.CDR.Planning.PlanApplicationViewerApplet";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Empty handler; a TextChanged event on ebLocation has no effect in this class.
		/// </summary>
		protected void ebLocation_TextChanged(object sender, EventArgs e)
		{

		}
	}
}
