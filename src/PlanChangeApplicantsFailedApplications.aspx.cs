/*
 * Code-behind for the change-applicants page: it declares the controls the markup binds to (an
 * application number box, the applicants grid with add, update and delete menu commands, buttons
 * and a navigation bar) and, during initialization, sets the page header title and ID and wires an
 * empty Load handler.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Core;
using Welririx.Resources;
using Welririx.CDR.Common;
using Welririx.UI.DataGrid;
using Welririx.Core.Business;

namespace Welririx.CDR.Planning
{
	/// <summary>
	/// Change applicants page for failed applications.
	/// </summary>
	public class PlanChangeApplicantsFailedApplications : Welririx.UI.Web.Controls.Page
    {
        protected Welririx.UI.Web.Controls.EditBox ebApNumber;
        protected Welririx.UI.Web.Controls.Grid gApplicants;
        protected Welririx.UI.Web.Controls.Button button1;
        protected Welririx.UI.Web.Controls.MenuCommand mcAddApplicant;
        protected Welririx.UI.Web.Controls.MenuCommand mcUpdateApplicant;
        protected Welririx.UI.Web.Controls.MenuCommand mcDeleteApplicant;
        protected Welririx.UI.Web.Controls.Button button2;
        protected Welririx.UI.Web.Controls.Button button3;
        protected Welririx.UI.Web.Controls.NavigationBar nbPlanChangeApplicants;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox3;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		protected override void OnInit(EventArgs e)
		{
			// InitializeComponent runs before base.OnInit, so the title, the ID and the Load
			// handler are already set when the base page's initialization runs.
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{
			this.HeaderTitle = "Change Applicants";
			this.ID = "PlanChangeApplicants";
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
