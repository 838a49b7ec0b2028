/*
 * Applicant edit page whose fields are bound to controls declared in the page markup. Page_Load
 * reads two query-string values and either hides the owner-name label or shows it with the encoded
 * owner name. OnInit runs InitializeComponent, which sets the header title and hooks Page_Load,
 * before the base OnInit.
 */
namespace Welririx.CDR.Planning
{
	#region Using directives
	using System;
	using System.ComponentModel;
	
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	using Welririx.Core;
	using Welririx.Core.Data.Paging;
	using Welririx.Core.Data;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
	using Welririx.UI.Web.Controls.XForms;

	#endregion Using directives

	
	public class PlanApplicantEdit : Welririx.UI.Web.Controls.Page
	{
		/// <summary>
		/// ASP.NET fills these fields by matching control IDs in the markup; of all of them, only
		/// TextOwnerName is used in this code.
		/// </summary>
		protected internal Welririx.UI.Web.Controls.GridColumn ColPrimary;

		protected internal Welririx.UI.Web.Controls.GridColumn ColCapacity;

		protected internal Welririx.UI.Web.Controls.GridColumn ColOther;

		protected internal Welririx.UI.Web.Controls.GridColumn ColContact;

		protected internal Welririx.UI.Web.Controls.GridColumn ColEffective;

		protected internal Welririx.UI.Web.Controls.GridColumn ColExpire;

		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;

		protected internal Welririx.UI.Web.Controls.Button button2;

		protected internal Welririx.UI.Web.Controls.Button button3;

		protected internal Welririx.UI.Web.Controls.Button button4;

		protected internal Welririx.UI.Web.Controls.GridColumn gridColumn1;

		protected internal Welririx.UI.Web.Controls.GridColumn gridColumn2;

		protected internal Welririx.UI.Web.Controls.GridColumn gridColumn3;

		protected internal Welririx.UI.Web.Controls.GridColumn gridColumn4;

		protected internal Welririx.UI.Web.Controls.GridColumn gridColumn5;


		protected System.Web.UI.WebControls.Label TextOwnerName;

		protected Welririx.UI.Web.Controls.DropDownBox ddbApplicantType;

		protected Welririx.UI.Web.Controls.DropDownItem ddiContact;

		protected Welririx.UI.Web.Controls.DropDownItem ddiContractor;

		protected Welririx.UI.Web.Controls.Button button1;

		protected Welririx.UI.Web.Controls.UserControlContainer uccApplicantSwap;

		protected Welririx.UI.Web.Controls.HTMLComments PropOwnerEditComments;

		protected Welririx.UI.Web.Controls.GroupBox gbOtherApplicantComments;

		protected Welririx.UI.Web.Controls.DropDownItem ddiSubcontractor;

		protected Welririx.UI.Web.Controls.DropDownItem ddiOtherContact;
		protected Welririx.UI.Web.Controls.EditBox ebEffectiveDate;
		protected Welririx.UI.Web.Controls.EditBox ebExpireDate;
		protected Welririx.UI.Web.Controls.CheckBox PrimaryApplCheckBox;
		protected Welririx.UI.Web.Controls.EditBox ebCapacityType;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Only the exact value "1" hides the label; any other value, or a missing parameter,
			// shows it.
			string strFlag = Request.QueryString.Get("bDisable");
			string PrimaryOwner = Request.QueryString.Get("OwnerName");

			if (strFlag == "1")
			{
				TextOwnerName.Visible = false;
			}
			else
			{
				TextOwnerName.Visible = true;
				// The owner name comes straight from the query string, so it is HTML-encoded
				// before it goes into the label text.
				TextOwnerName.Text = HttpUtility.HtmlEncode(PrimaryOwner);
			}			
		}

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent runs first, so the header title and Load handler are in place
			// before the base initialization.
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			base.HeaderTitle = "Planning Application Applicant";
			this.Load += new System.EventHandler(this.Page_Load);

		}
	}
}
