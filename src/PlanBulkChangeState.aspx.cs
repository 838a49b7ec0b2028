/*
 * Code-behind for a page that sets its control ID and hooks an empty Load handler during
 * initialization, before base initialization runs.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Welririx.CDR.Planning
{
    public partial class PlanBulkChangeState : Welririx.UI.Web.Controls.Page
    {
        private void Page_Load(object sender, EventArgs e)
        {
        }

        protected override void OnInit(EventArgs e)
        {
            // Called before base.OnInit, so the ID and handler are set when base initialization
            // runs.
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.ID = "PlanBulkChangeState";
            this.Load += new EventHandler(Page_Load);
        }
    }
}
