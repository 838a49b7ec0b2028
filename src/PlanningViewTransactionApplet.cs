using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.Core.Business;

using DDText = Welririx.CDR.Planning.Language.Designtime.Text;
using DBText = Welririx.CDR.Planning.Language.Runtime.Text;

namespace Welririx.CDR.Planning
{
	/// <summary>
	/// Summary description for PlanningViewTransactionApplet.
	/// </summary>
	public class PlanningViewTransactionApplet : ChildVisualApplet
	{
		#region Constants
		private const string m_Planning = "PlanningApplication";
		#endregion
		#region Applet Overrides
		/// <summary>
		/// Initial processing when booting in to a view
		/// </summary>
		/// <param name="objKey"></param>
		/// <returns></returns>
		public override Result InitView(object objKey)
		{
			Result result = Result.Success;

			// Convert.ToInt32 throws on non-numeric text and turns null into 0.
			int appKey = Convert.ToInt32 (objKey);

			// This component is registered under m_Planning in SetDefaultValues.
			IPlanningApplication appl = (IPlanningApplication) CompList.GetByID (m_Planning);
			appl.PlanningApplicationKey = appKey;
			result = appl.LoadByKey ();

			// The window opens only after the application loads successfully.
			if ( result.IsSuccess )
			{
				// PageUrl picks the billing or the standard page by licence.
				result = OpenModalWindow (this.PageUrl, 750, 536 , "Transactions");
			}
			return result;
		}

		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;

			result = base.SetDefaultValues ();

			//load up the activity type
			IPlanningApplication appl = (IPlanningApplication) ServerApplication.NewComponent ("Welririx.CDR.Planning.PlanningApplication" , null , base.CurrentUser );
			if ( appl != null )
			{
				CompList.Add (appl, m_Planning );
			}
			return result;
		}


		protected override Result InitialLoad()
		{
			Result result = Result.Success;
			// Results are combined with +=, so a base failure is kept even if the grid load
			// succeeds.
			result += base.InitialLoad ();

			// Load the transactions grid if the user purchased the CDR Billing Server license.
			if ( CurrentUser.HasPurchasedServerLicense ( "CDR Billing" ) )
			{
				result  += LoadTransactionsGrid ( );
			}

			return result;
		}
		#endregion
		#region Properties

		/// <summary>
		/// The Transactions page that is loaded depends on whether or not the user has purchased
		/// the CDR Billing Server license. If so, a customized Transaction page is loaded. Otherwise
		/// the standard Transactions page will be loaded.
		/// </summary>
		protected override string PageUrl
		{
			get
			{ 
				if ( CurrentUser.HasPurchasedServerLicense ("CDR Billing") )
					return this.PagePath + @"/PlanningViewTransactionBilling.aspx"; 
				else
					return this.PagePath + @"/PlanningViewTransaction.aspx"; 
			}
		}

		/// <summary>
		/// The session id for the popup source
		/// Specify the page the popup was triggered from
		/// </summary>
		protected string SessionPopupSource
		{
			get
			{ 
				return this.VContext.InstanceId + "_SOURCE";
			}
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Load the billing fee transactions of the application into the transactions grid
		/// </summary>
		/// <returns></returns>
		private Result LoadTransactionsGrid()
		{
			Result result = Result.Success;

			// Check if appl is null
			IPlanningApplication appl = (IPlanningApplication) CompList.GetByID (m_Planning);
			if ( appl != null )
			{
				// Get the applications table for the grid
				DataTable gridDataTable = new DataTable();

				// The table is filled through the ref parameter, so the call may also replace it,
				// which is why it is null-checked below.
				result += appl.Application.LoadFeeTransactionsBilling ( ref gridDataTable );

				Grid gTransactions = (Grid) FindControl ("gFeeTransactions");
				if ( gTransactions  != null )
				{
					if ( gridDataTable != null )
						result += gTransactions.AddData ( gridDataTable );
				}
				else
				{

					// When the grid control is not in the current control tree, the rows go to its
					// stored GridState instead.
					GridState gs		= (GridState)  GetControlValue ("gFeeTransactions");
					if ( gs != null && gridDataTable != null )
						result			+= gs.AddData ( gridDataTable );
				}
			}
			return result;
		}
		#endregion
	}
}
