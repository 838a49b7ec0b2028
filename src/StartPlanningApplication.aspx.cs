using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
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
	public class StartPlanningApplication : Welririx.UI.Web.Controls.Page
	{

		#region Generated Code

		/// <summary>
		/// Nothing runs on load; the page only sets its header title.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent sets HeaderTitle before base.OnInit, so the title is in place before
		/// the base class initialises.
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
            base.HeaderTitle = "Start Planning Application";
            this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

        #endregion
	}
}
