/*
 * Tests drive the change-applicants applet both for one application, editing and deleting rows of
 * its applicants grid, and for a list of applications, applying one contact to all of them. Saved
 * builds the applications and Applicants reads their stored applicants back in order. PressRow
 * turns an applicant key into the grid row that the applet expects to be posted.
 */
using System.Collections;
using System.Linq;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Xunit;

namespace Welririx.CDR.Planning.Tests
{
	public class ChangeApplicantsTests
	{
		/// <summary>A saved application whose applicants are the names given; the first is primary.</summary>
		internal static PlanningApplication Saved(params string[] names)
		{
			PlanningApplication a = new PlanningApplication();
			a.ApplicationType.ApplicationType = "SUB";
			for (int i = 0; i < names.Length; i++)
			{
				Applicant applicant = new Applicant { ApplicantType = PlanningApplicantType.AdditionalApplicant, IsPrimaryApplicant = i == 0 };
				// The contact key comes from the name length and the position, so "Lee" at index 0
				// gets 40, "Moss" at index 1 gets 51, and "Moss" at index 0 gets 50.
				applicant.Contact.ContactKey = 10 + names[i].Length * 10 + i;
				applicant.Contact.Identity.FirstName = "";
				applicant.Contact.Identity.LastName = names[i];
				applicant.Contact.Save();
				a.Applicants.Add(applicant);
			}
			a.AddApplication();
			return a;
		}

		private static IApplicant[] Applicants(int key)
		{
			PlanningApplication a = new PlanningApplication { PlanningApplicationKey = key };
			a.LoadByKey();
			return a.Applicants.Cast<IApplicant>().ToArray();
		}

		private static Result PressRow(VisualApplet applet, string grid, string evt, int applicantKey, bool delete)
		{
			GridState g = (GridState)AppletHost.DisplayValue(applet, grid);
			// FindIndex gives -1 when the applicant is not listed, and that value is posted as it
			// is.
			int row = g.Rows.FindIndex(r => (int)r.Key == applicantKey);
			// The posted grid value is the row index, prefixed with "d" for a delete press.
			return AppletHost.Post(applet, null, evt, grid, (delete ? "d" : "") + row);
		}

		[Fact]
		public void ThePrimaryIsChangedWithItsConfirmationAnApplicantRemovedAndTheOnlyPrimaryKept()
		{
			Host host = new Host();
			PlanningApplication app = Saved("Lee", "Moss");
			int lee = Applicants(app.PlanningApplicationKey)[0].ApplicantKey, moss = Applicants(app.PlanningApplicationKey)[1].ApplicantKey;
			VisualApplet change = host.Start("Welririx.CDR.Planning.PlanChangeApplicantsApplet", app.PlanningApplicationKey, "PLANAPPLICATIONVIEWER");

			// Editing Moss and ticking primary first shows a confirmation view; only the Yes click
			// saves the change and returns to the list, after which Moss is the sole primary.
			PressRow(change, "gApplicants", "OnUpdateApplicant", moss, false);
			Assert.EndsWith("/PlanApplicantEdit.aspx", change.ViewPage);
			Host.Post(change, "OnPlanApplicantEditSave", "PrimaryApplCheckBox", "true");
			Assert.EndsWith("/PlanPrimaryCheck.aspx", change.ViewPage);
			Host.Post(change, "OnPrimaryCheckYesClick");
			Assert.EndsWith("/PlanChangeApplicants.aspx", change.ViewPage);
			Assert.Equal(new[] { false, true }, Applicants(app.PlanningApplicationKey).Select(a => a.IsPrimaryApplicant));

			// Lee is no longer primary, so deleting him succeeds and leaves only Moss.
			PressRow(change, "gApplicants", "OnDeleteApplicant", lee, true);
			Assert.Equal(new[] { moss }, Applicants(app.PlanningApplicationKey).Select(a => a.ApplicantKey));

			// Moss is now the primary and only applicant, so the delete is refused with a message
			// and the count stays at one.
			PressRow(change, "gApplicants", "OnDeleteApplicant", moss, true);
			Assert.Contains(change.Messages, m => m.Value.StartsWith("The primary applicant can't be removed"));
			Assert.Single(Applicants(app.PlanningApplicationKey));
		}

		[Fact]
		public void AnApplicantIsAddedToEachSelectedApplicationAndOneWhereItIsMissingFailsItsRemoval()
		{
			Host host = new Host();
			PlanningApplication one = Saved("Lee"), two = Saved("Moss", "Lee");
			VisualApplet change = host.Start("Welririx.CDR.Planning.PlanChangeApplicantsApplet", new ArrayList { one.PlanningApplicationKey, two.PlanningApplicationKey });
			// The last name is posted to the embedded contact child applet, not to the change
			// applet itself.
			Host.Post(change.FindChild("Welririx.Resources.ContactControlApplet").Target, null, "ebLastName", "Vance");
			// Adding Vance as primary appends him to application one and makes him the only
			// primary of application two.
			Host.Post(change, "OnChangeMultipleApplicants", "ddbChangeType", "Add", "PrimaryApplCheckBox", "true");
			Assert.Equal(new[] { "Lee", "Vance" }, Applicants(one.PlanningApplicationKey).Select(a => a.Contact.Identity.LastName));
			Assert.Equal(new[] { "Vance" }, Applicants(two.PlanningApplicationKey).Where(a => a.IsPrimaryApplicant).Select(a => a.Contact.Identity.LastName));
			Assert.Null(host.Top);

			change = host.Start("Welririx.CDR.Planning.PlanChangeApplicantsApplet", new ArrayList { one.PlanningApplicationKey, two.PlanningApplicationKey });
			Host.Post(change.FindChild("Welririx.Resources.ContactControlApplet").Target, null, "ebLastName", "Moss");
			// Application one has no applicant named Moss, so the failed-applications view is
			// shown and application two still keeps both of its applicants.
			Host.Post(change, "OnChangeMultipleApplicants", "ddbChangeType", "Remove");
			Assert.EndsWith("/PlanChangeApplicantsFailedApplications.aspx", change.ViewPage);
			Assert.Equal(2, Applicants(two.PlanningApplicationKey).Length);
		}
	}
}
