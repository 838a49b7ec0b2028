using System;
using Welririx.UI.Web.Controls;


namespace Welririx.CDR.Planning
{
	/// <summary>
	/// Code file for form to change applicants of multiple applications.
	/// </summary>
    public class PlanChangeMultiApplicant : Welririx.UI.Web.Controls.Page
	{
        #region Form Designer Fields
        
        /// <summary>
        /// These fields are bound by ID to controls in the markup. Each name and control type must
        /// match, or the field stays null.
        /// </summary>
        protected Welririx.UI.Web.Controls.DropDownBox ddbApplicantType;
        protected Welririx.UI.Web.Controls.EditBox ebCapacityType;
        protected Welririx.UI.Web.Controls.CheckBox PrimaryApplCheckBox;
        protected Welririx.UI.Web.Controls.EditBox ebEffectiveDate;
        protected Welririx.UI.Web.Controls.EditBox ebExpireDate;
        protected Welririx.UI.Web.Controls.UserControlContainer uccApplicantSwap;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
        protected Welririx.UI.Web.Controls.HTMLComments PropOwnerEditComments;
        protected Welririx.UI.Web.Controls.GroupBox gbOtherApplicantComments;
        protected Welririx.UI.Web.Controls.DropDownBox ddbChangeType;
        protected Welririx.UI.Web.Controls.NavigationBar NBBldgChangeMultiApplicant;
        
        #endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
            // Load runs after Init, so this value replaces the title set in InitializeComponent on
            // every request, postbacks included. Change both places together.
            HeaderTitle = "Change Applicants";          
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
            HeaderTitle = "Change Applicants";
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
