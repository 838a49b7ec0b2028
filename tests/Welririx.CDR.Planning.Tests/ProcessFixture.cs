/*
 * Builds and reloads planning applications and reads or posts applet state for the other tests.
 * Saved stores an application and moves it one process step, and Stored reads a fresh copy by key.
 */
using System.Collections;
using System.Linq;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Planning.Tests
{
	/// <summary>Applications as the start saves them (type, applicant, site, description), put in their type's process.</summary>
	internal static class ProcessFixture
	{
		public static PlanningApplication Saved(string number, string type = "SUB")
		{
			PlanningApplication a = new PlanningApplication { ApplicationNumber = number, Comments = "Two lots" };
			a.ApplicationType.ApplicationType = type;
			a.ApplicationType.LoadByID();
			a.Applicants.Add(new Applicant());
			a.AssociatedProperties.Add(new AssociatedProperty());
			a.Save();
			// ProcessNextState runs after Save; the override test finds an application made this
			// way at INTAKE.
			a.ProcessNextState();
			return a;
		}

		public static PlanningApplication Stored(int key)
		{
			PlanningApplication a = new PlanningApplication { PlanningApplicationKey = key };
			a.LoadByKey();
			return a;
		}

		public static Result Post(VisualApplet applet, string eventName, string source, params string[] idsAndValues)
		{
			Hashtable values = new Hashtable();
			// Arguments pair up as id then value, and a later duplicate id overwrites an earlier
			// one. An odd count makes idsAndValues[i + 1] read past the end and throw.
			for (int i = 0; i < idsAndValues.Length; i += 2) values[idsAndValues[i]] = idsAndValues[i + 1];
			return AppletHost.Post(applet, values, eventName, source);
		}

		public static string[] Column(VisualApplet applet, string grid, string column)
		{
			// Cells whose value is not a string become null through as.
			return ((GridState)applet.GetControlValue(grid)).Rows.Select(r => r[column].Value as string).ToArray();
		}
	}
}
