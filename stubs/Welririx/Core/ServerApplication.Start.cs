// Stand-in for the Welririx host framework (see README.md): the business server's events,
// agency extensions and log as the CDR starts call them. No agency registers events or pages
// in the stand-in, so they find none and succeed.
using System;
using System.Collections;
using System.Collections.Generic;
using Welririx.Core.Business;
using Welririx.Core;

namespace Welririx.Core
{
	public static partial class ServerApplication
	{
		/// <summary>Creates the component of an interface type: the class of the same name without the leading I.</summary>
		public static T NewComponent<T>()
		{
			Type t = typeof(T);
			return (T)NewComponent(t.Namespace + "." + (t.IsInterface && t.Name.StartsWith("I") ? t.Name.Substring(1) : t.Name));
		}

		/// <summary>Runs a handler of the business server by its key: none are registered.</summary>
		public static Result InvokeSpecificEvent(int handlerKey, UserContext user, ref object result, params object[] args) { return Result.NoDataFound; }

		/// <summary>Runs every agency's handler of a component's event: none are registered.</summary>
		public static Result InvokeAllAgencyEvents(string component, string eventName, UserContext user, ref object result, params object[] args) { return Result.Success; }

		/// <summary>The agency pages of the classes: none are registered.</summary>
		public static Result GetPageExtensionCollection(ArrayList classNames, out AgencyPageExtensionColl pages)
		{
			pages = new AgencyPageExtensionColl();
			return Result.Success;
		}

		public static void LogEntry(ResultSeverity severity, string text) { Console.Error.WriteLine(severity + ": " + text); }
	}

	public static partial class StringTables
	{
		/// <summary>The local string of the id; the id itself when there is none.</summary>
		public static string LoadLocalString(this Dictionary<string, string> strings, string id, object caller)
		{
			string s;
			return strings.TryGetValue(id, out s) ? s : id;
		}
	}

	public partial class UserContext
	{
		/// <summary>The access id of a path: every path is known and granted in the stand-in.</summary>
		public int GetAccessId(string path, out Result found) { found = Result.Success; return 1; }
	}
}

namespace Welririx.Core.Business
{
	/// <summary>A component an agency adds to the module's components.</summary>
	public partial interface IEnhancedComponent : IComponent { }
}

namespace Welririx.UI.Web
{
	/// <summary>Swaps agency page extensions into a container: none are registered.</summary>
	public static partial class ServerControlUtils
	{
		public static Result SwapPageExtension(AgencyPageExtensionColl pages, AppletContext context, string containerId, out Controls.CmdSwapAgencyView command)
		{
			command = new Controls.CmdSwapAgencyView(containerId);
			return Result.Success;
		}
	}
}

namespace Welririx.UI.Web.DetailPages
{
	/// <summary>Copies the start details of an application to a new one.</summary>
	public partial class CopyEnhancedCompDetails
	{
		private readonly VisualApplet applet;
		public CopyEnhancedCompDetails(VisualApplet applet) { this.applet = applet; }

		/// <summary>Adds a copy of each detail to the target collection.</summary>
		public Result CopyStartDetails<TTypes>(IComponentCollection target, IEnumerable details, bool startOnly)
		{
			foreach (object d in details) target.Add(Core.Data.Store.DeepCopy(d));
			return Result.Success;
		}
	}
}
