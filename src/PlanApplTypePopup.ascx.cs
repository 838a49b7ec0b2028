using System;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Planning
{
	/// <summary>
	/// Summary description for PlanApplTypePopup.
	/// </summary>
	public class PlanApplTypePopup : System.Web.UI.UserControl
	{
		//Controls on this site
		protected CheckBox					ckEffectiveOnly;

		// Controls provided by the parent site
		protected Grid							gdSearch;

		/// <summary>
		/// The applet presets ebApplType by this name, so the field and the control in
		/// PlanApplTypePopup.ascx must keep that ID.
		/// </summary>
		protected EditBox ebApplType;
		protected EditBox ebDescript;
		protected SearchGridLayout cvDiv;

		/// <summary>
		/// Left empty because the search, the date filter and the access filtering are all run by
		/// PlanApplTypePopupApplet.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

	}
}
