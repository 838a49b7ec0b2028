using System;
using System.Web;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.CDR;

namespace Welririx.CDR.Planning
{
    /// <summary>
    /// Summary description for PlanningApplicationStatus.
    /// </summary>
    public class PlanningApplicationStatus : Welririx.UI.Web.Controls.Page
    {
        #region Defining Controls

        protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
        /// <summary>
        /// Bound by ID to the control in the markup. If that control is missing, this field stays
        /// null and wiring its Click in InitializeComponent throws during OnInit.
        /// </summary>
        protected Welririx.UI.Web.Controls.TextButton tbBeginMsg;
        protected Welririx.UI.Web.Controls.TextButton tbZoomMsg;
        protected Welririx.UI.Web.Controls.TextButton tbEndMsg;
        protected Welririx.UI.Web.Controls.EditBox ebProcessState;
        protected Welririx.UI.Web.Controls.HTMLComments HTMLProcessStateComments;
        protected Welririx.UI.Web.Controls.Button btCheckStatus;
        protected Welririx.UI.Web.Controls.NavigationBar nbApplicationStatus;

        #endregion

        #region Application Page Operations

        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        protected override void OnInit(System.EventArgs e)
        {
            //CODEGEN: This call is required by the ASP.NET Web Form Designer.
            InitializeComponent();
            // InitializeComponent runs first so the Load and click handlers and the header title
            // are set before the base class raises Init.
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tbBeginMsg.Click += new EventHandler(this.tbBeginMsg_Click);

            this.HeaderTitle = "Planning Application Status";
            this.Load += new System.EventHandler(this.Page_Load);

        }

        #endregion

        private void tbBeginMsg_Click(object sender, System.EventArgs e)
        {
        }
    }
}
