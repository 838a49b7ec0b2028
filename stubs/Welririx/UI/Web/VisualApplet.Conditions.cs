// Stand-in for the Welririx host framework (see README.md): members of the applet classes,
// the info viewer, the component list and the grid that the condition, hearing and fee screens call.
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;

namespace Welririx.UI.Web
{
	public abstract partial class VisualApplet
	{
		/// <summary>What an embedded child calls back: nothing to do.</summary>
		internal Result EmbeddedChildEvent(params object[] args) { return Result.Success; }

		public Result ShowControl(string id, bool show) { return SetControlAttribute(id, "Visible", show); }
	}

	public abstract partial class ContainedVisualApplet
	{
		protected virtual Result LoadPrimaryComponent() { return Result.Success; }
	}

	public partial class ComponentList
	{
		public Result Add(string id, IReadOnlyComponent component) { return Add((object)component, id); }
	}
}

namespace Welririx.UI.Web.Controls
{
	public partial class GridState
	{
		public int PrimaryColumn { get { return Math.Max(0, Columns.IndexOf(KeyColumn)); } }
		public string LastZoomColumn;
	}

	public partial class Grid
	{
		public bool FollowsBottomEdge { get; set; }
		public bool FollowsRightEdge { get; set; }
	}
}
