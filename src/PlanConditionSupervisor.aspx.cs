using System;
using System.Web;
using System.Web.UI;
using Welririx.Core;
using Welririx.Configuration;
using Welririx.UI.Web.Applets;
using Welririx.UI.Web.State;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Search;
using Welririx.Core.Business;

namespace Welririx.CDR.Planning
{
	/// <summary>
	///		Page for supervisor sign-off of a condition.
	/// </summary>
	public class PlanConditionSupervisor : Welririx.UI.Web.Controls.Page {
		#region Controls
		/// <summary>
		/// The controls below are protected so they can be bound to the matching server controls in
		/// the page markup.
		/// </summary>
		protected Welririx.UI.Web.Controls.GroupBox gbConditionSupervisor;
		protected Welririx.UI.Web.Controls.NavigationBar nbConditionSupervisor;
		protected Welririx.UI.Web.Controls.EditBox ebUserName;
		protected Welririx.UI.Web.Controls.EditBox ebPassword;
		#endregion
		
		#region Page

		private void Page_Load(object sender, System.EventArgs e) {}
	
		protected override void OnInit(System.EventArgs e) 
		{
			// InitializeComponent runs before base.OnInit, so the page ID and the Load handler are
			// set before the base class raises Init.
			this.InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {    
			this.ID = "PlanConditionSupervisor";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

	}
}
