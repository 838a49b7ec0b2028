using System;
using System.Web.UI.HtmlControls;
using Welririx.UI.Navigation.Web;
using Welririx.UI.Navigation.Web.UI;
using Welririx.UI.Navigation.Web.HttpModules;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.HttpModules;
using Welririx.UI.Web.Mapping;
using Welririx.Utility;
using Welririx.Core;
using Welririx.Http.Session;

#region Welririx Custom Code
// DO NOT DELETE OR MODIFY CODE BETWEEN THIS AND #endregion OR YOU WILL BREAK CUSTOM CODE SCRIPTS

#endregion

namespace Welririx.CDR.Planning
{
	/// <summary>
	/// This class provides the logic for the web page Page.
	/// </summary>
	public class StartPlanErrors : Welririx.UI.Web.Controls.Page
	{
	
		#region Generated Code
	
		#region Control Declarations
        /// <summary>
        /// These fields are filled from the markup controls whose IDs match their names; renaming
        /// one without its markup ID leaves it null.
        /// </summary>
        protected Welririx.UI.Web.Controls.Grid gdErrors;
        protected Welririx.UI.Web.Controls.GridColumn colKey;
        protected Welririx.UI.Web.Controls.GridColumn colError;
        protected Welririx.UI.Web.Controls.GridColumn colDescription;
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{

		}

		#region Web Form Designer generated code

        /// <summary>
        /// The Load handler is attached and the header title set before base.OnInit, so both are in
        /// place before the Init and Load events fire.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{  
            
            //Page title
            base.HeaderTitle = "Planning Application Summary";

            this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		#endregion

	}
}
