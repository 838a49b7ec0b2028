/*
 * Tests the lists of an application's meetings and hearings, deposits and fee transactions, each
 * built from records saved straight to the store. The Listed helper, which
 * HearingsAndFeesJobsTests also uses, reads one column of a shown grid as text.
 */
using System;
using System.Linq;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Xunit;

namespace Welririx.CDR.Planning.Tests
{
	public class HearingsAndFeesTests
	{
		internal static string[] Listed(VisualApplet applet, string grid, string column)
		{
			// Shows the grid as a page would and turns each row's cell in the column into text,
			// giving an empty string for a null cell.
			return ((GridState)AppletHost.DisplayValue(applet, grid)).Rows.Select(r => Convert.ToString(r[column].Value)).ToArray();
		}

		[Fact]
		public void TheApplicationsMeetingsAndHearingsAreListed()
		{
			Host host = new Host();
			PlanningApplication app = StartPlanningApplicationTests.Start(host, "Baker");
			new PlanningHearing { PlanningApplicationKey = app.PlanningApplicationKey, HearingType = "Hearing", HearingDateTime = new DateTime(2026, 3, 2) }.Save();
			new PlanningHearing { PlanningApplicationKey = app.PlanningApplicationKey, HearingType = "Meeting", HearingDateTime = new DateTime(2026, 1, 5) }.Save();
			// A hearing saved under another application key, which the list below leaves out.
			new PlanningHearing { PlanningApplicationKey = 1, HearingType = "Other application" }.Save();

			VisualApplet hearings = host.Start("Welririx.CDR.Planning.PlanMeetingHearingApplet", app.PlanningApplicationKey);
			Assert.EndsWith("/PlanMeetingHearing.aspx", hearings.ViewPage);
			// The meeting was saved second but has the earlier date, so it lists first.
			Assert.Equal(new[] { "Meeting", "Hearing" }, Listed(hearings, "gdHearings", "gcHearingType"));
		}

		[Fact]
		public void TheApplicationsDepositsAndTransactionsAreListedWithoutTheBillingPage()
		{
			Host host = new Host();
			PlanningApplication app = StartPlanningApplicationTests.Start(host, "Baker");
			new FeeDeposit { PlanningApplicationKey = app.PlanningApplicationKey, Amount = 500m, AmountApplied = 120m }.Save();
			new FeeTransaction { PlanningApplicationKey = app.PlanningApplicationKey, TransactionType = "Payment", Amount = 120m }.Save();

			VisualApplet deposits = host.Start("Welririx.CDR.Planning.PlanViewDepositsApplet", app.PlanningApplicationKey);
			// The balance is the amount less the amount applied: 500 - 120 = 380. Parsing and
			// formatting with no decimals compares it whatever scale the grid shows.
			Assert.Equal(new[] { "380" }, Listed(deposits, "gdDeposits", "gcBalance").Select(b => decimal.Parse(b).ToString("0")).ToArray());

			VisualApplet transactions = host.Start("Welririx.CDR.Planning.PlanningViewTransactionApplet", app.PlanningApplicationKey);
			Assert.EndsWith("/PlanningViewTransaction.aspx", transactions.ViewPage);
			Assert.Equal(new[] { "Payment" }, Listed(transactions, "gFeeTransactions", "gcType"));
		}
	}
}
