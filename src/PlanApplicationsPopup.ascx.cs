/*
 * Code-behind for the planning-application search popup user control. It declares fields for the
 * search criteria boxes, the result grid and its columns, and the menu commands and buttons, all
 * filled by ASP.NET from controls with matching IDs. Its only logic is in InitializeComponent,
 * which fixes the control's ID and hooks an empty Load handler before the base OnInit runs.
 */
namespace Welririx.CDR.Planning
{
	#region Using directives
	using System;
	using System.ComponentModel;
	using System.Data.SqlTypes;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	using Welririx.Core;
	using Welririx.Core.Data.Paging;
	using Welririx.UI.Web.Controls;
	using Welririx.UI.Web.Controls.XForms;
	#endregion

	/// <summary>
	/// Abstract, so it is used only through the class ASP.NET generates from the .ascx markup,
	/// which derives from it.
	/// </summary>
	public abstract class PlanApplicationsPopup : System.Web.UI.UserControl
	{
		/// <summary>
		/// Each field stays null unless the markup declares a control with the same ID.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox ebAPNo;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn1;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn2;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn3;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn4;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn5;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn10;
		protected Welririx.UI.Web.Controls.GridColumn gcApplKey;
		protected Welririx.UI.Web.Controls.Grid gdSearch;
		protected Welririx.UI.Web.Controls.UserControlContainer uccAddress;
		protected Welririx.UI.Web.Controls.MenuCommand mcChangeSiteProperty;
		protected Welririx.UI.Web.Controls.MenuCommand mcChangeApplicationInfo;
		protected Welririx.UI.Web.Controls.MenuCommand mcChangeStatus;
		protected Welririx.UI.Web.Controls.MenuCommand mcChangeApplicant;
		protected Welririx.UI.Web.Controls.MenuCommand mcChangeApplicants;
		protected Welririx.UI.Web.Controls.MenuCommand mcChangeStatusState;
		protected Welririx.UI.Web.Controls.Button button1;
		protected Welririx.UI.Web.Controls.Button button2;
		protected Welririx.UI.Web.Controls.DropDownItem ddiApplicantTypeNone;
		protected Welririx.UI.Web.Controls.DropDownItem ddiCapacityNone;
		protected Welririx.UI.Web.Controls.Button button3;
		protected Welririx.UI.Web.Controls.GroupBox gbSearchCriteria;
		protected Welririx.UI.Web.Controls.NavigationBar nbSearchPlanAppl;
		protected Welririx.UI.Web.Controls.EditBox ebApplType;
		protected Welririx.UI.Web.Controls.EditBox ebWorkType;
		protected Welririx.UI.Web.Controls.EditBox ebOccupancyType;
		protected Welririx.UI.Web.Controls.EditBox ebPriority;
		protected Welririx.UI.Web.Controls.DropDownBox ddbApplicantType;
		protected Welririx.UI.Web.Controls.EditBox ebLastName;
		protected Welririx.UI.Web.Controls.EditBox ebFirstName;
		protected Welririx.UI.Web.Controls.EditBox ebCapacityType;
		protected Welririx.UI.Web.Controls.EditBox ebApNumber;
		protected Welririx.UI.Web.Controls.EditBox ebProcessState;
		protected Welririx.UI.Web.Controls.DropDownItem ddiApplStatusStopWork;
		protected Welririx.UI.Web.Controls.UserControlContainer UserControlContainer2;
		protected Welririx.UI.Web.Controls.Label lblAddress;
		protected Welririx.UI.Web.Controls.SearchGridLayout RG;
		protected Welririx.UI.Web.Controls.EditBox ebApplStatus;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn6;
		
		/// <summary>
		/// No load-time logic; search and grid behavior come from the markup and the controls
		/// themselves.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		override protected void OnInit(EventArgs e)
		{
			// Setting the ID here, before the base OnInit, gives the control a fixed name, and
			// because a user control is a naming container, that name becomes the prefix of its
			// children's ClientIDs.
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ID = "PlanApplicationsPopup";
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
