using System;
using Welririx.Core;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Planning
{
	/// <summary>The viewer's fee grids: the members its fee actions call back.</summary>
	public partial class PlanApplicationViewerApplet
	{
		/// <summary>After a payment is reversed or voided: the application and its fee grids are shown again.</summary>
		public Result UpdateFees(params object[] obj)
		{
			// The application is reloaded before the grids are refreshed. Only the reload result
			// is returned; the grid refresh reports nothing back.
			Result result = ReloadApplication();
			RefreshFeeGrids();
			return result;
		}

		/// <summary>Refreshes the fee grids of the fees tab.</summary>
		private void RefreshFeeGrids()
		{
			foreach (string grid in new[] { "gAllFees", "gFeePayments", "gFeeTransactions", "gDepositAccts" })
			{
				// A grid not found on the page is skipped.
				GridState gs = GetControlValueContaining(grid) as GridState;
				if (gs != null) gs.Refresh(true);
			}
		}
	}
}
