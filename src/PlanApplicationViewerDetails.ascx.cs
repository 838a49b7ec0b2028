using System;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.CodeGeneration;
using Welririx.Core.Data;
using Welririx.Core.Data.Extensions;
using Welririx.Core.Interface;
using Welririx.Core.Security;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Planning
{
	/// <summary>
	///		Summary description for PlanApplicationViewerDetails.
	/// </summary>
	public class PlanApplicationViewerDetails : System.Web.UI.UserControl
	{
		protected GridColumn							gcKey;
		protected GridColumn							gLog;
		/// <summary>
		/// The grid and its columns bind by ID from the ascx, so these field names must match the
		/// control IDs there.
		/// </summary>
		protected Grid								    gridApplicationDetails;

		private void Page_Load(object sender, System.EventArgs e)
		{

		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent attaches Page_Load before base.OnInit runs, so the handler is in
		/// place when Load fires.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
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
