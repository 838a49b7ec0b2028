using Welririx.Core;

namespace Welririx.CDR.Planning
{
	/// <summary>The viewer's hearings and fees tabs: the application's meetings and hearings, and its fee transactions, on pages of their own.</summary>
	public partial class PlanApplicationViewerApplet
	{
		public Result OnMeetingsHearings() { return OpenForApplication("Welririx.CDR.Planning.PlanMeetingHearingApplet"); }

		public Result OnViewTransactions() { return OpenForApplication("Welririx.CDR.Planning.PlanningViewTransactionApplet"); }

		/// <summary>
		/// Opens the named applet for the loaded application with no callback. When no application
		/// is loaded, or its key is 1 or less, nothing opens and Success is returned.
		/// </summary>
		private Result OpenForApplication(string applet)
		{
			IPlanningApplication app = (IPlanningApplication)CompList.GetByID(m_APPL);
			return app != null && app.PlanningApplicationKey > 1 ? CallChildApplet(applet, null, app.PlanningApplicationKey) : Result.Success;
		}
	}
}
