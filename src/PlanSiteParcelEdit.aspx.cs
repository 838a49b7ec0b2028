/*
 * Code-behind for the planning application parcel page. It declares the edit boxes, grids and
 * group boxes that the page framework binds by name. During OnInit it sets the header title and
 * hooks an empty Page_Load handler before base initialisation runs.
 */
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
	/// Summary description for PlanSiteParcelEdit.
	/// </summary>
	public class PlanSiteParcelEdit : Welririx.UI.Web.Controls.Page
	{
		protected Welririx.UI.Web.Controls.EditBox ParcelIDEditBox;
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.Button button1;
		protected Welririx.UI.Web.Controls.EditBox APTypeEditBox;
		protected Welririx.UI.Web.Controls.Grid gAddressesGrid;
		protected Welririx.UI.Web.Controls.GroupBox gbAddress;
		protected Welririx.UI.Web.Controls.Grid gParcelsGrid;
		protected Welririx.UI.Web.Controls.GroupBox gbParcel;
		protected Welririx.UI.Web.Controls.EditBox PLocationEditBox;
		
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
		/// Setting the header title here, during OnInit, puts it in place before base
		/// initialisation and before the Load event fires.
		/// </summary>
		private void InitializeComponent()
		{   
			this.HeaderTitle= "Planning Application Parcel";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion		
	}
}
