using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;


namespace Welririx.CDR.Planning
{
    ///<summary>
    /// Code behind class for the PlanningInformationViewerSwap page.
    ///</summary>
    public class PlanningInformationViewerSwap : System.Web.UI.UserControl
    {
        /// <summary>
        /// Field names must match the control IDs in the .ascx markup, or ASP.NET leaves them null.
        /// </summary>
        protected Welririx.UI.Web.Controls.EditBox ebApplicationType;
        protected Welririx.UI.Web.Controls.UserControlContainer uccAddress;
        protected Welririx.UI.Web.Controls.Button btnSOP;
        protected Welririx.UI.Web.Controls.TabPane tpApplInfo;
        protected Welririx.UI.Web.Controls.MapDrawer mdAddressGIS;
        protected Welririx.UI.Web.Controls.TabPage tpgApplCDR;
        protected Welririx.UI.Web.Controls.EditBox ebPrimaryAppl;
        protected Welririx.UI.Web.Controls.EditBox ebPrimaryApplLastName;
        protected Welririx.UI.Web.Controls.GroupBox GBInformation;

        #region Generated Code
        /// <summary>
        /// The empty handler is kept because InitializeComponent attaches it to Load.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // InitializeComponent runs first so the Load subscription is made before base
            // initialisation.
            base.OnInit(e);
        }

        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
