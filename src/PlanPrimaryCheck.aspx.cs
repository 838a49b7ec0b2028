namespace Welririx.CDR.Planning
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;

	using Welririx.Core;
	using Welririx.Core.Data;
	using Welririx.Core.Diag;
	using Welririx.Core.Security;
	using Welririx.Core.Business;
	using Welririx.UI.Web.Controls;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Events;

	/// <summary>
	/// Summary description for PlanPrimaryCheck.
	/// </summary>
	public class PlanPrimaryCheck : Welririx.UI.Web.Controls.Page
	{		
		/// <summary>
		/// These fields are bound by id to controls in the page markup.
		/// </summary>
		protected System.Web.UI.WebControls.Label Label1;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.Button button1;
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}

		#region Web Form Designer generated code
		
		protected override void OnInit(EventArgs e)
		{
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// The header title is set here, which runs from OnInit before base.OnInit. The title is in
		/// place for the rest of the page lifecycle.
		/// </summary>
		private void InitializeComponent()
		{    
            this.HeaderTitle = "Primary Applicant Confirmation";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion		
	}
}
