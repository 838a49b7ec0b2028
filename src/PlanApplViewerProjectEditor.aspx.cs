/*
 * Code-behind for a Welririx page that declares its markup controls as fields, names an applet in
 * Applet during init, and subscribes an empty Page_Load to Load.
 */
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
	public class PlanApplViewerProjectEditor : Welririx.UI.Web.Controls.Page
	{
		/// <summary>
		/// ASP.NET fills each protected field from the markup control with the same ID; renaming
		/// only one side leaves the field null.
		/// </summary>
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.Button button1;
		protected Welririx.UI.Web.Controls.Button button2;
		protected Welririx.UI.Web.Controls.Button button3;
		protected Welririx.UI.Web.Controls.EditBox ebAppNo;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox2;
		protected Welririx.UI.Web.Controls.HTMLComments HTMLComments1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{

			

		}


		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			this.Applet = "Welririx.CDR.Planning.BldgApplicationViewerApplet";
			
			
			// InitializeComponent sets Applet again to the same string, and because it runs second
			// its value is the one kept, so both literals must be edited together.
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Applet = "Welririx.CDR.Planning.BldgApplicationViewerApplet";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
