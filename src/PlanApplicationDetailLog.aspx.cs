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
	/// Summary description for PlanApplicationDetailLog.
	/// </summary>
	public class PlanApplicationDetailLog : Welririx.UI.Web.Controls.Page
	{
		/// <summary>
		/// Opened at 673 by 536 from PlanApplicationDetailLogApplet.InitView, which registers the
		/// detail and its log as "Detail" and "DetailLog". Fields are bound by ID to the markup.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox ebDescription;
		protected Welririx.UI.Web.Controls.NavigationBar nbDetail;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn1;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn2;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn3;
		protected Welririx.UI.Web.Controls.Grid gDetailsLog;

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
