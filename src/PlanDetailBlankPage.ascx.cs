using System;
using System.Web;
using System.Web.UI;
using Welririx.Core;
using Welririx.Configuration;
using Welririx.UI.Web.Applets;
using Welririx.UI.Web.State;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.CDR.Planning
{
	/// <summary>
	///		Blank placeholder for plan details.
	/// </summary>
	public class PlanDetailBlankPage : System.Web.UI.UserControl
	{
		#region Page

		/// <summary>
		/// Page_Load is empty, and this control declares no child controls, so it renders nothing
		/// of its own.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e) {}
	
		protected override void OnInit(System.EventArgs e) 
		{
			// Load is wired before base.OnInit, so the handler is attached before Init is raised.
			this.InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

	}
}
