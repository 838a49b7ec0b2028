/*
 * Declares a page class that holds an address control, its bind override, two grids, a site-type
 * drop-down, buttons and a navigation bar. During initialization it sets the header title to
 * "Change Site/Property" and attaches an empty Load handler. OnInit calls InitializeComponent
 * before base.OnInit, so both are in place before the base page's Init work.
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
using Welririx.Logging;
using Welririx.CDR.CDRCommon;


namespace Welririx.CDR.Planning
{
	/// <summary>
	/// Code file for form to edit application sites/properties of one or more selected applications.
	/// </summary>
    public class PlanChangeSiteProperty : Welririx.UI.Web.Controls.Page
	{
        #region Form Designer Fields
        /// <summary>
        /// These fields are filled from markup controls with matching IDs;
        /// uccPlanApplicationAddress is typed as a Property AddressControl rather than a generic
        /// container.
        /// </summary>
        protected Welririx.UI.Web.Controls.UserControlContainer UserControlContainer1;
        protected Welririx.UI.Web.Controls.Button button1;
        protected Welririx.Property.AddressControl uccPlanApplicationAddress;
        protected Welririx.UI.Web.Controls.UCCBindOverride uccPlanAddrBindOverride;
        protected Welririx.UI.Web.Controls.Grid gAddressesGrid;
        protected Welririx.UI.Web.Controls.EditBox APTypeEditBox;
        protected Welririx.UI.Web.Controls.DropDownBox ddbSiteType;
        protected Welririx.UI.Web.Controls.UserControlContainer ctlInfo;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
        protected Welririx.UI.Web.Controls.Grid grAssocProp;
        protected Welririx.UI.Web.Controls.Button btFill;
        protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
        #endregion


		private void Page_Load(object sender, System.EventArgs e)
		{
		}



		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			this.InitializeComponent();
			base.OnInit(e);
		}

		/// <summary>
		/// Each call adds another Load subscription, so it should run only once per page instance,
		/// as OnInit does.
		/// </summary>
		private void InitializeComponent()
		{
			HeaderTitle = "Change Site/Property";
			this.Load += new System.EventHandler(this.Page_Load);
		}

	}
}
