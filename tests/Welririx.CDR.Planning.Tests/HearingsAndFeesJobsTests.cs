/*
 * Follows hearings and fees through the screens that create and open them. Hearings are made from
 * the viewer's tab and from a search row, listed in date order and opened. Fees are added in the
 * viewer, paid in one payment from the page left after starting the application, and that payment
 * is then reversed. Values posted to a screen stay in its boxes between posts, so a second save
 * only posts the box that was wrong.
 */
using System;
using System.Linq;
using Welririx.UI.Web;
using Xunit;

namespace Welririx.CDR.Planning.Tests
{
	/// <summary>Creating and opening a hearing, and an application's fees, through the screens that open them.</summary>
	public class HearingsAndFeesJobsTests
	{
		[Fact]
		public void HearingsCreatedFromTheViewerAndTheSearchAreListedAndOpen()
		{
			Host host = new Host();
			PlanningApplication app = StartPlanningApplicationTests.Start(host, "Baker");
			VisualApplet viewer = host.Start("Welririx.CDR.Planning.PlanApplicationViewerApplet", app.ApplicationNumber);
			// Selects the hearings tab before raising its create event.
			AppletHost.Post(viewer, null, "Rule_swpHearings", "tpApplInfo", "tbgHearings");
			Host.Post(viewer, "OnCreateHearing");
			VisualApplet create = host.Top;
			// An empty date and time is refused with a message on its box.
			Host.Post(create, "OnCreateHearingSave", "ddbHearingType", "Meeting", "ebHearingDateTime", "");
			Assert.Contains(create.Messages, m => m.Key == "ebHearingDateTime" && m.Value == "Enter the date and time of the meeting or hearing.");
			// The meeting type posted before is kept. With a date, time and location the hearing
			// saves and the viewer is on top again.
			Host.Post(create, "OnCreateHearingSave", "ebHearingDateTime", "2026-03-02 18:30", "ebLocation", "Council chamber");
			Assert.Same(viewer, host.Top);

			VisualApplet search = host.Start("Welririx.CDR.Planning.SearchPlanApplicationsApplet");
			Host.Post(search, "OnSearch");
			Host.Post(search, "OnCreateHearing", "gdSearch", "0");
			Host.Post(host.Top, "OnCreateHearingSave", "ddbHearingType", "Hearing", "ebHearingDateTime", "2026-01-05 10:00");
			Assert.Same(search, host.Top);

			// The hearing made second has the earlier time and lists first, so the grid is in date
			// order. Parsing and reformatting compares the times whatever format the grid shows.
			Assert.Equal(new[] { "2026-01-05 10:00", "2026-03-02 18:30" }, HearingsAndFeesTests.Listed(viewer, "gdPlanHearing", "gcHearingDate").Select(d => DateTime.Parse(d).ToString("yyyy-MM-dd HH:mm")));
			// Row 1 is the meeting, and the opened screen shows its location.
			AppletHost.Post(viewer, null, "OnZoomHearing", "gdPlanHearing", "1");
			Assert.Equal("Council chamber", AppletHost.DisplayValue(host.Top, "lbLocation"));
			Host.Post(host.Top, "OnNavigationClose");
			Host.Post(viewer, "OnMeetingsHearings");
			// The meetings and hearings screen lists them in the same date order.
			Assert.Equal(new[] { "Hearing", "Meeting" }, HearingsAndFeesTests.Listed(host.Top, "gdHearings", "gcHearingType"));
		}

		[Fact]
		public void FeesAddedArePaidFromTheAfterSavePageAndTheLastPaymentIsReversed()
		{
			Host host = new Host();
			PlanningApplication app = StartPlanningApplicationTests.Start(host, "Baker");
			// Starting the application leaves its after-save page on top, and that page pays the
			// fees later.
			VisualApplet afterSave = host.Top;
			Host.Post(afterSave, "OnApplicationInfoViewer");
			VisualApplet viewer = host.Top;
			AppletHost.Post(viewer, null, "Rule_swpFees", "tpApplInfo", "tpgFees");
			Host.Post(viewer, "OnFeeAddRow");
			Host.Post(host.Top, "OnFeeCreateSave", "ddbFeeCode", "APPL", "ebAmount", "");
			Assert.Contains(host.Top.Messages, m => m.Key == "ebAmount" && m.Value == "Enter the fee's amount.");
			// The fee code posted before is kept, and with amount 100 the first fee saves.
			Host.Post(host.Top, "OnFeeCreateSave", "ebAmount", "100");
			Host.Post(viewer, "OnFeeAddRow");
			Host.Post(host.Top, "OnFeeCreateSave", "ddbFeeCode", "ADVERT", "ebAmount", "50");
			Assert.Equal(new[] { "Unpaid", "Unpaid" }, HearingsAndFeesTests.Listed(viewer, "gFees", "gcFeeStatus"));
			// The label totals the unpaid fees: 100 + 50 gives 150.00.
			Assert.Equal("Unpaid fees: 150.00", AppletHost.DisplayValue(viewer, "labelAppStat3"));
			Host.Post(viewer, "OnNavigationClose");

			Host.Post(afterSave, "PayFee");
			// The payment screen opens with the unpaid total, 150, as its amount.
			Assert.Equal(150m, AppletHost.DisplayValue(host.Top, "ebAmount"));
			Host.Post(host.Top, "OnPayFeesSave", "ebAmount", "150", "ddbPaymentMethod", "Card", "ebReceiptNumber", "R-1");
			Assert.Same(afterSave, host.Top);

			// A fresh viewer shows that the one payment of 150 paid both fees.
			viewer = host.Start("Welririx.CDR.Planning.PlanApplicationViewerApplet", app.ApplicationNumber);
			AppletHost.Post(viewer, null, "Rule_swpFees", "tpApplInfo", "tpgFees");
			Assert.Equal(new[] { "Paid", "Paid" }, HearingsAndFeesTests.Listed(viewer, "gFees", "gcFeeStatus"));
			// Reversing the last payment makes both fees unpaid again and marks the payment
			// Reversed.
			Host.Post(viewer, "OnReverseLastPayment");
			Host.Post(host.Top, "OnReversePaymentSave");
			Assert.Same(viewer, host.Top);
			Assert.Equal(new[] { "Unpaid", "Unpaid" }, HearingsAndFeesTests.Listed(viewer, "gFees", "gcFeeStatus"));
			Assert.Equal(new[] { "Reversed" }, HearingsAndFeesTests.Listed(viewer, "gFeePayments", "gcPaymentStatus"));
			Host.Post(viewer, "OnReverseLastPayment");
			// The last payment is now reversed, so a second reversal is refused with a message.
			Assert.Contains(viewer.Messages, m => m.Value == "Only a paid payment can be reversed.");

			Host.Post(viewer, "OnViewTransactions");
			// Fees, payments and reversals each show as two transactions. Sorting the types makes
			// the comparison independent of the grid's order.
			Assert.Equal(new[] { "Fee", "Fee", "Payment", "Payment", "Reversal", "Reversal" }, HearingsAndFeesTests.Listed(host.Top, "gFeeTransactions", "gcType").OrderBy(t => t));
		}
	}
}
