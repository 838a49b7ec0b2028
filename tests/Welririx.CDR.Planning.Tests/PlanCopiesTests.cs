/*
 * Tests an application's plan copies: adding them with a duplicate check, editing one or several,
 * deleting, moving them out to the applicant or an outsource and back, and each copy's log. The
 * screens are started with the loaded application object and change its copies in place, so the
 * tests read that object, and reload a second one to see what was stored. Copies are numbered from
 * 1 in the order added, while grid rows are zero-based.
 */
using System.Linq;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Xunit;

namespace Welririx.CDR.Planning.Tests
{
	public class PlanCopiesTests
	{
		/// <summary>An application saved through the start with two plan copies, as the viewer loads it.</summary>
		private static PlanningApplication SavedApplication(Host host)
		{
			// The started application is reloaded by number into a new object, which is the one
			// the screens are given.
			PlanningApplication app = new PlanningApplication { ApplicationNumber = StartPlanningApplicationTests.Start(host, "Baker").ApplicationNumber };
			app.LoadByID();
			return app;
		}

		/// <summary>
		/// Returns the copy numbers in the application's current order.
		/// </summary>
		private static int[] Numbers(PlanningApplication app) { return app.PlanCopies.Cast<IPlanCopy>().Select(c => c.CopyNumber).ToArray(); }

		/// <summary>Shows the applet's grid as a page does, then the user checks the rows and raises the event.</summary>
		private static Result PostRows(VisualApplet applet, string eventName, string rows, params string[] idsAndValues)
		{
			AppletHost.DisplayValue(applet, "gPlanCopy");
			return Host.Post(applet, eventName, new[] { "gPlanCopy", rows }.Concat(idsAndValues).ToArray());
		}

		/// <summary>
		/// Works like PostRows, but the rows go in the event's argument and no control values are
		/// posted.
		/// </summary>
		private static Result RowEvent(VisualApplet applet, string eventName, string arg)
		{
			AppletHost.DisplayValue(applet, "gPlanCopy");
			return AppletHost.Post(applet, null, eventName, "gPlanCopy", arg);
		}

		/// <summary>
		/// Opens the log for one row of the status screen and reads each entry as action, location
		/// and comments joined by spaces, then closes the log. An empty part leaves its space, as
		/// in "Added OFFICE ".
		/// </summary>
		private static string[] Log(Host host, VisualApplet status, string row)
		{
			RowEvent(status, "OnLogHistory", row);
			VisualApplet log = host.Top;
			string[] actions = ((PlanCopyLogCollection)log.CompList.GetByID("PlanCopyLog")).Cast<PlanCopyLog>().Select(l => l.Action + " " + l.Location + " " + l.Comments).ToArray();
			Host.Post(log, "OnClosePlanCopyLog");
			return actions;
		}

		[Fact]
		public void CopiesAreAddedADuplicateAsksFirstOneIsEditedOneDeletedAndTheLogListsTheChanges()
		{
			Host host = new Host();
			PlanningApplication app = SavedApplication(host);
			VisualApplet status = host.Start("Welririx.CDR.Planning.PlanPlanCopyStatusApplet", app);

			Host.Post(status, "OnAddPlanCopy");
			VisualApplet first = host.Top;
			// an empty required number is refused; a number that can't be read stops the save
			Host.Post(first, "OnSavePlanCopy", "ebNumCopies", "", "ebCopyId", "A", "ebVersion", "1", "ebType", "FULL", "ebLocation", "OFFICE");
			// Only the copy-count box gets the required message.
			Assert.Equal(new[] { "A value is required." }, first.Messages.Where(m => m.Key == "ebNumCopies").Select(m => m.Value));
			Host.Post(first, "OnSavePlanCopy", "ebNumCopies", "two");
			// "two" leaves a single message, keeps the text in its box and adds no copy. The count
			// is still the two that the start saved.
			Assert.Equal(new[] { "A whole number is required." }, first.Messages.Select(m => m.Value));
			Assert.Equal("two", first.GetControlValue("ebNumCopies"));
			Assert.Equal(2, app.PlanCopies.Count);
			// Two copies are added after the two saved, numbered 3 and 4.
			Host.Post(first, "OnSavePlanCopy", "ebNumCopies", "2");
			Assert.Same(status, host.Top);
			Assert.Equal(new[] { 1, 2, 3, 4 }, Numbers(app));

			Host.Post(status, "OnAddPlanCopy");
			VisualApplet add = host.Top;
			// Same copy id, version, type and location as the copies just added, so the save asks
			// before going on and adds nothing yet.
			Host.Post(add, "OnSavePlanCopy", "ebNumCopies", "3", "ebCopyId", "A", "ebVersion", "1", "ebType", "FULL", "ebLocation", "OFFICE");
			Assert.Contains(add.Messages, m => m.Value.StartsWith("Existing Plan Copy already exists"));
			Assert.Equal(4, app.PlanCopies.Count);
			// Answering Yes adds the three copies as numbers 5, 6 and 7.
			AppletHost.Post(add, null, "OnMessageBoxAnswer", null, "Yes");
			Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7 }, Numbers(app));

			VisualApplet edit = host.Start("Welririx.CDR.Planning.PlanPlanCopyEditApplet", app);
			// Row 2 is copy 3, one of those added at the office.
			PostRows(edit, "OnSelectGrid", "2");
			Assert.Equal("OFFICE", edit.GetControlValue("ebLocation"));
			PostRows(edit, "OnSavePlanCopy", "2", "ebCopyId", "A", "ebVersion", "2", "ebType", "FULL", "ebCopyNo", "3", "ebLocation", "ENG");
			IPlanCopy third = app.PlanCopies.Cast<IPlanCopy>().First(c => c.CopyNumber == 3);
			Assert.Equal("2", third.Version);
			Assert.Equal("ENG", third.CurrentLocation.Code);

			// "d0" deletes row 0, which is copy 1. The other copies keep their numbers.
			RowEvent(status, "OnDeletePlanCopy", "d0");
			Assert.Equal(new[] { 2, 3, 4, 5, 6, 7 }, Numbers(app));
			PlanningApplication stored = new PlanningApplication { ApplicationNumber = app.ApplicationNumber };
			stored.LoadByID();
			// Copy 2 from the start has no version, copy 3 was edited to 2, and copies 4 to 7 were
			// added as 1.
			Assert.Equal(new[] { "", "2", "1", "1", "1", "1" }, stored.PlanCopies.Cast<IPlanCopy>().Select(c => c.Version));

			// Row 1 is now copy 3, and its log shows the addition at the office and the edit to
			// ENG.
			Assert.Equal(new[] { "Added OFFICE ", "Updated ENG " }, Log(host, status, "1"));

			// two copies whose version and location differ: the editor leaves those blank, and they are kept
			edit = host.Start("Welririx.CDR.Planning.PlanPlanCopyEditApplet", app);
			// Rows 1 and 2 are copies 3 and 4, with versions 2 and 1 and locations ENG and OFFICE.
			PostRows(edit, "OnSelectGrid", "1,2");
			Assert.Equal("", edit.GetControlValue("ebVersion"));
			PostRows(edit, "OnSavePlanCopy", "1,2", "ebCopyId", "B");
			stored.LoadByID();
			IPlanCopy[] both = stored.PlanCopies.Cast<IPlanCopy>().Where(c => c.CopyNumber == 3 || c.CopyNumber == 4).ToArray();
			// Only the copy id changes to B. Each copy keeps its own version and location.
			Assert.Equal(new[] { "B 2 ENG", "B 1 OFFICE" }, both.Select(c => c.CopyId + " " + c.Version + " " + c.CurrentLocation.Code));
		}

		[Fact]
		public void CopiesGoToTheApplicantAndAnOutsourceAndComeBackAndTheLogSaysSo()
		{
			Host host = new Host();
			PlanningApplication app = SavedApplication(host);
			IPlanCopy[] copies = app.PlanCopies.Cast<IPlanCopy>().ToArray();

			VisualApplet applicantOut = host.Start("Welririx.CDR.Planning.PlanPlanCopyApplicantCheckOutApplet", app);
			PostRows(applicantOut, "OnSavePlanCopy", "0", "ebLocation", "APPLICANT", "htmlComments", "picked up");
			// After the save, the check-out screen is no longer on the session's stack.
			Assert.DoesNotContain(applicantOut, host.Session.Stack);
			Assert.Equal(CopyStatus.Applicant, copies[0].CopyStatus);
			Assert.Equal(CopyStatus.CheckedIn, copies[1].CopyStatus);

			VisualApplet outsourceOut = host.Start("Welririx.CDR.Planning.PlanPlanCopyOutsourceCheckOutApplet", app);
			// The outsource check-out lists only copy 2, because copy 1 is with the applicant.
			Assert.Equal(new[] { 2 }, ((IPlanCopyCollection)outsourceOut.CompList.GetByID("PlanCopies")).Cast<IPlanCopy>().Select(c => c.CopyNumber));
			Result refused = PostRows(outsourceOut, "OnSavePlanCopy", "0", "ebLocation", "NOWHERE");
			// An unknown location is refused through the result. The copy reloaded from the store
			// has no location and is still checked in.
			Assert.Equal("The location NOWHERE is not a plan copy location or reviewer.", refused.Description);
			PlanCopy kept = new PlanCopy { PlanCopyKey = copies[1].PlanCopyKey };
			kept.LoadByKey();
			Assert.Equal(CopyStatus.CheckedIn, copies[1].CopyStatus);
			Assert.Equal("", kept.CurrentLocation.Code);
			PostRows(outsourceOut, "OnSavePlanCopy", "0", "ebLocation", "OUTSOURCE");
			Assert.Equal(CopyStatus.OutSource, copies[1].CopyStatus);

			// Row 0 on each check-in screen is the copy checked out that way: copy 1 from the
			// applicant, copy 2 from the outsource.
			PostRows(host.Start("Welririx.CDR.Planning.PlanPlanCopyApplicantCheckInApplet", app), "OnSavePlanCopy", "0", "ebLocation", "OFFICE");
			PostRows(host.Start("Welririx.CDR.Planning.PlanPlanCopyOutsourceCheckInApplet", app), "OnSavePlanCopy", "0", "ebLocation", "COUNTER");
			Assert.Equal(new[] { "OFFICE", "COUNTER" }, copies.Select(c => c.CurrentLocation.Code));
			Assert.True(copies.All(c => c.CopyStatus == CopyStatus.CheckedIn));

			VisualApplet status = host.Start("Welririx.CDR.Planning.PlanPlanCopyStatusApplet", app);
			// Copy 1 was added with no location or comments, hence the two spaces. It was then
			// checked out with a comment and checked in at the office.
			Assert.Equal(new[] { "Added  ", "Checked out to applicant APPLICANT picked up", "Checked in OFFICE " }, Log(host, status, "0"));
		}
	}
}
