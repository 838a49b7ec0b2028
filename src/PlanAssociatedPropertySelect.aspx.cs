using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI;
using Welririx.UI.DataBind;
using Welririx.Data;
using Welririx.CDR;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Users;
using Welririx.Core;
using Welririx.Core.Utility;
using Welririx.Applets;

namespace Welririx.CDR.Planning
{
	public class PlanAssociatedPropertySelect : Welririx.UI.Web.Controls.Page
	{
		/// <summary>
		/// The field name must match the markup ID exactly, including the lower-case b, because C#
		/// names are case-sensitive.
		/// </summary>
		protected Welririx.UI.Web.Controls.NavigationBar Navigationbar1;
		protected Welririx.UI.Web.Controls.UserControlContainer ctlInfo;
		protected Welririx.UI.Web.Controls.DropDownBox ddbSiteType;
		protected Welririx.UI.Web.Controls.Button button1;
		protected Welririx.UI.Web.Controls.Button button2;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
	

		

		private void Page_Load(object sender, System.EventArgs e)
		{

		}

		#region Web Form Designer generated code
		/// <summary>
		/// No Applet is assigned in this page. InitializeComponent only wires Load, and it does so
		/// before base.OnInit runs.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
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
