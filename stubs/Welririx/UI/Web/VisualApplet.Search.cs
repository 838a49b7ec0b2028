// Stand-in for the Welririx host framework (see README.md): what a search asks of applets:
// the criteria an embedded search applet (an address search, say) adds for a component path,
// and the instance of an applet named by a context.
using System.Collections;
using Welririx.Core;
using Welririx.Core.Data;

namespace Welririx.UI.Web
{
	/// <summary>The context an applet is reached through: its page, instance id, type name and data.</summary>
	public partial class VisualContext
	{
		public IPageCommands Page;
		public string AppletID;
		public string Moniker;
		public Hashtable Data;
		public VisualContext(object httpContext, IPageCommands page, object parent, string appletId, string moniker, Hashtable data)
		{
			Page = page; AppletID = appletId; Moniker = moniker; Data = data;
		}
	}

	public partial class PageCommands
	{
		internal VisualApplet Owner;
	}

	public abstract partial class VisualApplet
	{
		protected VisualApplet() { ((PageCommands)Page).Owner = this; }

		/// <summary>The applet of the context's instance id, in the session of the context's page.</summary>
		public static Result GetAppletInstance(out VisualApplet applet, VisualContext context)
		{
			applet = null;
			VisualApplet owner = context == null || context.Page == null ? null : ((PageCommands)context.Page).Owner;
			if (owner == null || context.AppletID == null || !owner.VContext.Session.Applets.TryGetValue(context.AppletID, out applet)) return Result.NoDataFound;
			return Result.Success;
		}

		/// <summary>Adds to where the criteria of this applet's controls, for the component path prefix; none by default.</summary>
		public virtual Result GetSearchParams(string productFamily, string prefix, object tables, DBOperativeCollection where, object joins, bool outer)
		{
			return Result.Success;
		}

		public virtual Result GetSearchParams(IDictionaryEnumerator controls, string productFamily, string prefix, object tables, DBOperativeCollection where, object joins, bool outer)
		{
			return GetSearchParams(productFamily, prefix, tables, where, joins, outer);
		}
	}

	public partial class CmdSetFocus : Command
	{
		public CmdSetFocus(string controlId) : base(controlId, "focus", true) { }
	}

	public partial class CmdSetCurrentTab : Command
	{
		public CmdSetCurrentTab(string controlId, string tab) : base(controlId, "tab", tab) { }
	}
}

namespace Welririx.UI.Web.Controls
{
	public partial class UserControlContainer
	{
		/// <summary>The type name of an applet that the host embeds in the container when the view is shown.</summary>
		public string Applet { get; set; }
	}
}
