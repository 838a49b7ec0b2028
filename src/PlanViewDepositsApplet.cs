/*
 * Opens a deposits view for one planning application. SetDefaultValues registers a
 * PlanningApplication component, and InitView loads it by key and opens PageUrl as a 750 by 536
 * modal window.
 */
using System;
using Welririx.CDR.Planning;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;


namespace Welririx.CDR.Planning
{
	public class PlanViewDepositsApplet : ChildVisualApplet
	{
		private const string m_Planning = "PlanningApplication";

		public PlanViewDepositsApplet()
			: base()
		{ }
		public override Result InitView(object objKey)
		{
			Result res = Result.Success;

			// Convert.ToInt32 accepts the key as any convertible object, such as an int or a
			// numeric string. A failed load returns without opening the window.
			int applicationKey = Convert.ToInt32(objKey);
			IPlanningApplication comp = (IPlanningApplication)CompList.GetByID(m_Planning);
			comp.PlanningApplicationKey = applicationKey;
			res = comp.LoadByKey();
			if (res.IsSuccess)
			{
				string ApplSearchTitle = "Deposits";
				// The title defaults to "Deposits" and is replaced by the localized DepositTitle
				// string when one loads.
				res = res + LoadLocalString(ref ApplSearchTitle, "DepositTitle");
				if (res.IsSuccess)
					res = OpenModalWindow(this.PageUrl, 750, 536, ApplSearchTitle);
			}
			return res;
		}
		protected override Result SetDefaultValues()
		{
			Result res = Result.Success;

			res = base.SetDefaultValues();
			IPlanningApplication comp = (IPlanningApplication)ServerApplication.NewComponent("Welririx.CDR.Planning.PlanningApplication", null, this.CurrentUser);
			if (comp != null)
				this.CompList.Add(comp, m_Planning);
			return res;
		}

		//-------------------------
		protected override Result InitialLoad()
		{
			Result res = Result.Success;
			res = res + base.InitialLoad();

			return res;
		}
		#region Show/Hide pages

		//-----------------------
		protected override string PageUrl
		{
			get { return this.PagePath + "/PlanViewDeposits.aspx"; }
		}
		#endregion
	}
}
