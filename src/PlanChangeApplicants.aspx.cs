/*
 * Web page that, during initialization, sets its header title and ID and attaches its load
 * handler, while holding references to its grid, edit box, buttons and menu commands.
 */
using System;
using Welririx.UI.Web.Controls;
using Welririx.Core;
using Welririx.CDR;
namespace Welririx.CDR.Planning {
    public class PlanChangeApplicants:Page {
        protected EditBox ebApNumber;
        protected Grid gApplicants;
        protected Button Button1;
        protected MenuCommand mcAddApplicant;
        protected MenuCommand mcUpdateApplicant;
        protected MenuCommand mcDeleteApplicant;
        protected Button Button2;
        protected Button btHome;
        protected NavigationBar nbPlanChangeApplicants;
        protected GroupBox GroupBox3;
        private void Page_Load(object sender, EventArgs e) {
          }
        protected override void OnInit(EventArgs e) {
            // InitializeComponent runs before base.OnInit so the Load handler is attached before
            // the page raises Load.
            InitializeComponent();
            base.OnInit(e);
        }
        private void InitializeComponent() {
            this.HeaderTitle = "Change Applicants";
            this.ID = "PlanChangeApplicants";
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
