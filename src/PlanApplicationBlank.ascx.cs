namespace Welririx.CDR.Planning
{
	#region Using directives

	using System;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	#endregion

	/// <summary>
	/// Summary description for PlanApplicationBlank.
	/// </summary>
	public class PlanApplicationBlank : System.Web.UI.UserControl
	{

		
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// InitializeComponent turns view state off for this control, so nothing it holds is
		/// carried across postbacks.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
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
			this.EnableViewState = false;
			this.Load += new System.EventHandler(this.Page_Load);

		}
	}
}
