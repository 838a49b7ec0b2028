using System;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web.Events;
using Welririx.Search;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Applets;
using Welririx.UI.Web.State;
using Welririx.UI.Web;

namespace Welririx.CDR.Planning
{
	/// <summary>
	///		Search popup for condition types.
	/// </summary>
	public abstract class PlanConditionTypePopup : System.Web.UI.UserControl {
		#region Controls
		protected Welririx.UI.Web.Controls.EditBox ebConditionType;
		/// <summary>
		/// The applet finds this checkbox by its decorated name and, when it is checked, limits
		/// results to condition types in effect today.
		/// </summary>
		protected Welririx.UI.Web.Controls.CheckBox cbEffectiveOnly;
		protected Welririx.UI.Web.Controls.EditBox ebDesc;
		protected Welririx.UI.Web.Controls.SearchGridLayout SearchGridLayout1;
		protected Welririx.UI.Web.Controls.Grid gdSearch;
		#endregion

		#region Page

		private void Page_Load(object sender, System.EventArgs e) {}
	
		protected override void OnInit(System.EventArgs e) 
		{
			//
			// CODEGEN: The following call is required by ASP.NET Web Form Designer.
			//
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
