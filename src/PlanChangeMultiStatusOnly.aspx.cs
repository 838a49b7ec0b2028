using System;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Planning
{
	/// <summary>
	/// Code file for web form to change application status only.
	/// </summary>
	public class PlanChangeMultiStatusOnly : Welririx.UI.Web.Controls.Page
	{
        #region Form Designer Fields
        
        protected Welririx.UI.Web.Controls.DropDownBox ddbApplicationState;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
        protected Welririx.UI.Web.Controls.HTMLComments HTMLStatusLogComments;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox2;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox3;
        /// <summary>
        /// Label1 is the standard ASP.NET Label, not the Welririx control. The markup tag with this
        /// ID must be of that type.
        /// </summary>
        protected System.Web.UI.WebControls.Label Label1;
        protected Welririx.UI.Web.Controls.NavigationBar NBBldgChangeMultiStatusOnly;
        
        #endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
            // This replaces the title set in InitializeComponent on each request, so both strings
            // must change together.
            HeaderTitle = "Change Application Status/Milestone";
        }

		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			this.InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            HeaderTitle = "Change Application Status/Milestone";
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
