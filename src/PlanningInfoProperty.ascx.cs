using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Welririx.Core;
using Welririx.CDRCommon;
using Welririx.UI.Web.Controls; // Required for page specific controls
using UserControlContainer = Welririx.UI.Web.Controls.UserControlContainer; // need it to disambiguate between Welririx and System frameworks
using Welririx.UI.Web.Events;
using Welririx.UI.Admin;
using Welririx.UI.DataGrid;
using Welririx.Resources;
using Welririx.Data;

using Welririx.CDR.Common;



namespace Welririx.CDR.Planning
{
	/// <summary>
	///		Property information of a planning application.
	/// </summary>
	public class PlanningInfoProperty : System.Web.UI.UserControl
	{
        /// <summary>
        /// ASP.NET binds each field to the control with the same ID in the .ascx markup. A field
        /// whose name does not match stays null.
        /// </summary>
        protected Welririx.UI.Web.Controls.EditBox hebLocation;
        protected Welririx.UI.Web.Controls.Grid gAddressesGrid;
        protected Welririx.UI.Web.Controls.GroupBox gbAddress;
        protected Welririx.UI.Web.Controls.Grid gParcelsGrid;
        protected Welririx.UI.Web.Controls.GroupBox gbParcel;
        protected Welririx.UI.Web.Controls.EditBox ebPropertyID;
        protected Welririx.UI.Web.Controls.EditBox hebPropertyID;
        protected Welririx.UI.Web.Controls.GroupBox hgbProperty;
	
		/// <summary>
		/// The empty handler is kept because InitializeComponent subscribes it to Load.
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
			// The designer wiring runs before base.OnInit, so the Load handler exists before Load
			// is raised.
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
}
}
