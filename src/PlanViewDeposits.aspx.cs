using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Planning
{
	/// <summary>
	/// Page hosting the deposits view. The header title is set both in InitializeComponent and in
	/// Page_Load.
	/// </summary>
	public class PlanViewDeposits : Page
	{
		protected NavigationBar NBPlanViewDeposits;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			HeaderTitle = "PlanningApplicationApplet";
		}

		#region Web Form Designer generated code
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// Designer setup runs first, so Page_Load is wired before the load event fires.
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.HeaderTitle = "PlanningApplicationApplet";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
