/*
 * Web Forms page that, during init, sets its header title and page ID and attaches an empty Load
 * handler; a read-only property hands out its application status edit box.
 */
#region USING DIRECTIVES

using System;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.Core;
using Welririx.Core.Business;


#endregion


namespace Welririx.CDR.Planning
{
	public partial class PlanChangeStatusState : Page
	{
		
		public EditBox ApplicationStateBox
		{
			get {return this.ebApplicationStatus;}
		}
		
		private void Page_Load(object sender, System.EventArgs e)
		{
		}
		
		#region WELRIRIX GENERATED CODE DO NOT REMOVE

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent runs first, so the title, ID and Load handler are already set
			// when the base OnInit runs.
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{
			base.HeaderTitle = "Change Application Status/ Milestone"; 
			this.ID = "ChangeStateStatus";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
