/*
 * Declares a page class that holds a set of form controls: edit boxes, buttons, group boxes, an
 * HTML comments box, an attachments control and a navigation bar. Its only work happens during
 * initialization, where it sets the header title and page ID and attaches an empty Load handler.
 * OnInit calls InitializeComponent before base.OnInit, so those settings exist before the base
 * page runs its own Init work. The HTML comments control is also exposed through a public
 * read-only property.
 */
using System;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Welririx.UI.Web.Controls;
using Welririx.Web;
using Welririx.Security;
using Welririx.Security.Authorization;
using Welririx.Web.Encoders;

using Welririx.Common;
using Welririx.Common.BizComponents;
using Welririx.CDR.CDRCommon;
using Welririx.CDR.CDRCommon.Localization.Framework;
using Welririx.CDR.Planning;


namespace Welririx.CDR.Planning
{
	/// <summary>
	/// Code file for form to edit subtype record information for multiple selected records
	/// </summary>
    public class PlanChangeMultiAPInfo : Welririx.UI.Web.Controls.Page
	{
        #region Form Designer Fields

        /// <summary>
        /// These fields are filled from controls in the page markup whose IDs match the field
        /// names, so they stay null until the control tree is built.
        /// </summary>
        protected Welririx.UI.Web.Controls.EditBox WorkTypeEditBox;
        protected Welririx.UI.Web.Controls.EditBox OccupancyTypeEditBox;
        protected Welririx.UI.Web.Controls.EditBox SquareFtEditBox;
        protected Welririx.UI.Web.Controls.EditBox APNameEditBox;
        protected Welririx.UI.Web.Controls.EditBox PriorityEditBox;
        protected Welririx.UI.Web.Controls.EditBox NoOfPlanEditBox;
        protected Welririx.UI.Web.Controls.EditBox NoOfPgEditBox;
        protected Welririx.UI.Web.Controls.EditBox DeclaredValEditBox;
        protected Welririx.UI.Web.Controls.EditBox ProjectNoEditBox;
        protected Welririx.UI.Web.Controls.Button button1;
        protected Welririx.UI.Web.Controls.Button button2;
        protected Welririx.UI.Web.Controls.Button btHome;
        protected Welririx.UI.Web.Controls.Button button3;
        protected Welririx.UI.Web.Controls.Button button4;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
        protected Welririx.UI.Web.Controls.HTMLComments HTMLDescOfWork;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox2;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox3;
        protected Welririx.UI.Web.Controls.EditBox ebActualVal;
        protected Welririx.UI.Web.Controls.Button button5;
        protected Welririx.UI.Web.Controls.AttachmentsCtl acPlanAttachment;
        protected Welririx.UI.Web.Controls.NavigationBar nbPlanApplicationEdit;
        protected Welririx.UI.Web.Controls.EditBox APTypeEditBox;
        #endregion

        /// <summary>
        /// Returns the same HTMLDescOfWork instance, so code outside the page can read or change
        /// that control; it returns null if read before the controls exist.
        /// </summary>
        public Welririx.UI.Web.Controls.HTMLComments CtrlDescOfWork
        {
            get { return this.HTMLDescOfWork; }
        }

		private void Page_Load(object sender, System.EventArgs e)
		{
		}


		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
            this.InitializeComponent();
			// Runs after InitializeComponent, so the title, ID and Load subscription are already
			// set when the base Init logic and the later Load event run.
			base.OnInit(e);
		}

		/// <summary>
		/// Sets the header title to "Job Description", fixes the page ID and subscribes Page_Load;
		/// each call adds another Load subscription, so it should run only once per page instance.
		/// </summary>
		private void InitializeComponent()
		{
            this.HeaderTitle = "Job Description";
            this.ID = "PlanApplicationEdit";
			this.Load += new System.EventHandler(this.Page_Load);
		}

		private void Page_Unload(object sender, System.EventArgs e)
		{
		}


	}
}
