namespace Welririx.CDR.Planning
{
	#region Using directives

	using System;
	using System.Web.UI;
	using System.Web.UI.WebControls;

	using Welririx.Core;
	using Welririx.UI.Web.Controls;
	#endregion Using directives

	/// <summary>
	/// Summary description for PlanApplicationDeleteConfirm.
	/// </summary>
	public class PlanApplicationDeleteConfirm : Welririx.UI.Web.Controls.Page
	{
		/// <summary>
		/// ASP.NET binds these fields to the markup controls with the same IDs. tbPlanDeleteConfirm
		/// must keep the same ID in both places or it stays null.
		/// </summary>
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.TextButton tbPlanDeleteConfirm;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		override protected void OnInit(EventArgs e)
		{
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
	}
}
