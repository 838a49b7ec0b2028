using System;
using System.Collections;
using System.IO;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web;

// The store is one per process: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Welririx.CDR.Planning.Tests
{
	/// <summary>Drives applets as the site does: a session, the host's loader and event dispatch, and a new store.</summary>
	public class Host
	{
		public readonly AppletSession Session = new AppletSession();

		static Host()
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!Directory.Exists(Path.Combine(dir, "src", "Views"))) dir = Path.GetDirectoryName(dir);
			ViewInfo.Roots = new[] { Path.Combine(dir, "src", "Views"), Path.Combine(dir, "stubs", "site") };
		}

		/// <summary>
		/// The store is shared by the process, so each test's Host empties it.
		/// </summary>
		public Host() { Store.Reset(); }

		public VisualApplet Start(string typeName, params object[] args)
		{
			VisualApplet applet;
			Result r = AppletHost.Start(Session, typeName, out applet, args);
			// A failed start throws with the host's description, so the test stops where the
			// applet is opened.
			Assert(r.IsSuccess, r.Description);
			return applet;
		}

		/// <summary>What a user types into the controls (id, text, id, text...), then the event.</summary>
		public static Result Post(VisualApplet applet, string eventName, params string[] idsAndValues)
		{
			Hashtable values = new Hashtable();
			// Arguments pair an id with its value. An odd count throws on the last id, which has
			// no value.
			for (int i = 0; i < idsAndValues.Length; i += 2) values[idsAndValues[i]] = idsAndValues[i + 1];
			return AppletHost.Post(applet, values, eventName);
		}

		/// <summary>
		/// The applet in front of the session: the one a popup opens or a close returns to.
		/// </summary>
		public VisualApplet Top { get { return Session.Top; } }

		private static void Assert(bool ok, string why) { if (!ok) throw new InvalidOperationException(why); }
	}
}
