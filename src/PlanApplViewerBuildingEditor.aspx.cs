using System;
using Welririx.UI.Web.Controls;


namespace Welririx.CDR.Planning
{
	/// <summary>
	/// Summary description for PlanApplViewerBuildingEditor.
	/// </summary>
	public class PlanApplViewerBuildingEditor : Page
	{
		protected GroupBox GroupBox1;
		protected GroupBox GroupBox2;
		protected EditBox ebAppNo;
		protected HTMLComments HTMLComments1;
		protected NavigationBar NavigationBar1;


		private void Page_Load(object sender, System.EventArgs e)
		{

		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			// Applet is set here and again in InitializeComponent, both before base.OnInit, so the
			// page is bound to BldgApplicationViewerApplet before base initialization runs.
			base.Applet = "Welririx.CDR.Planning.BldgApplicationViewerApplet";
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
			base.Applet = "Welririx.CDR.Planning.BldgApplicationViewerApplet";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
