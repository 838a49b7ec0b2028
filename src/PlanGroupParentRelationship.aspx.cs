using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;

using Welririx.UI.Web.Controls;

using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Applets;
using Welririx.UI.Web.Events;
using Welririx.Search;


namespace Welririx.CDR.Planning
{
	/// <summary>
	///		Page for the parent relationship of a plan group.
	/// </summary>
	public class PlanGroupParentRelationship : Welririx.UI.Web.Controls.Page {
        
		#region Controls
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.Button button1;
		protected Welririx.UI.Web.Controls.Button button2;
		protected Welririx.UI.Web.Controls.Button button3;
		protected Welririx.UI.Web.Controls.EditBox ebAppNo;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox2;
		protected Welririx.UI.Web.Controls.HTMLComments HTMLComments1;
		#endregion
	
		#region Page

		/// <summary>
		/// Page_Load is attached in InitializeComponent, so any logic added here runs on every
		/// request, including postbacks.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e) {}
	
		protected override void OnInit(System.EventArgs e) 
		{
			// InitializeComponent must run before base.OnInit so the Load handler is in place
			// before the base class raises Init.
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
