using System;

namespace Welririx.CDR.CodeEnforcement
{
    /// <summary>
    /// Code behind for the meeting and hearing page.
    /// </summary>
    public class CaseMeetingHearing : Welririx.UI.Web.Controls.Page
    {
        /// <summary>
        /// ASP.NET binds protected fields to controls whose IDs match these names in the markup, so
        /// renaming a field without its control leaves it null.
        /// </summary>
        protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
        protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
        protected Welririx.UI.Web.Controls.Label lbApplicationNumber;
        protected Welririx.UI.Web.Controls.UserControlContainer UserControlContainer1;

        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // InitializeComponent runs before base.OnInit raises Init, so Page_Load is already
            // attached when the Load event follows.
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
