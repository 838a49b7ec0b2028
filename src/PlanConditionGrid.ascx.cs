using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CommonSA = Welririx.CDR.Common.ServerApplication;
using Welririx.Utility;
using Welririx.CDR.ClientApplet;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using ContextSA = Welririx.Core.ServerApplication;
using System.ComponentModel;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Printing;
using Welririx.Core.Business;

namespace Welririx.CDR.Planning
{
	/// <summary>
	/// Hosts the conditions grid. PlanConditionApplet.InitInfoViewer finds this grid by a control
	/// value containing "gConditions" to enable info viewer paging, so the field name must keep
	/// that text.
	/// </summary>
	public abstract class PlanConditionGrid : UserControl
	{
		protected Grid gConditions;
  
		private void Page_Load(object sender, System.EventArgs e)
		{
		}


		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent attaches Page_Load during Init, before the Load event fires.
		/// </summary>
		protected override void OnInit(EventArgs e)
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
