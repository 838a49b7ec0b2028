using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

using DDText = Welririx.CDR.Planning.Language.Designtime.Text;
using DBText = Welririx.CDR.Planning.Language.Runtime.Text;

namespace Welririx.CDR
{
	/// <summary>
	/// Summary description for PlanPlanCopyApplicantCheckIn.
	/// </summary>
	public class PlanPlanCopyApplicantCheckIn : Page
	{
		/// <summary>
		/// These protected fields are bound by ID to controls declared in the markup, so renaming
		/// one breaks that binding.
		/// </summary>
		protected NavigationBar nbPlanCopyEdit;
		protected Grid gPlanCopy;
		protected Welririx.UI.Web.Controls.Button button1;
		protected Welririx.UI.Web.Controls.Button button2;
		protected Welririx.UI.Web.Controls.Button button3;
		protected EditBox ebLocation;
		protected EditBox ebStatusDate;
		protected DropDownItem ddiCheckedIn;
		protected DropDownItem ddiReviewer;
		protected DropDownItem ddiApplicant;
		protected DropDownItem ddiOutsource;
		protected Welririx.UI.Web.Controls.GridColumn gcPlanCopyId;
		protected Welririx.UI.Web.Controls.GroupBox gbComments;
		protected Welririx.UI.Web.Controls.HTMLComments htmlComments;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.GroupBox PageGroupBox;

		private void Page_Load(object sender, System.EventArgs e)
		{
			
		}

		#region Web Form Designer generated code
		/// <summary>
		/// OnInit. override for Web Form Designer generated code.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnInit(EventArgs e)
		{
			// Handlers are attached before base.OnInit runs, so Page_Load is already registered
			// when the page later raises Load.
			InitializeComponent();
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
