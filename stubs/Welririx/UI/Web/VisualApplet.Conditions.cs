// Stand-in for the Welririx host framework (see README.md): members of the applet classes,
// the info viewer, the component list and the grid that the condition, hearing and fee screens call.
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;

namespace Welririx.UI.Web
{
	public enum PageValidationMode { Normal, Modal }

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

	/// <summary>An applet that shows one record; the record list's next/previous are not rebuilt.</summary>
	public partial class InfoViewerApplet : ContainedVisualApplet
	{
		public bool IsClean { get; set; }
		public PageValidationMode PageValidationMode { get; set; }

		public virtual Result InitInfoViewer(object key, string componentName) { return Result.Success; }
		public virtual Result InfoNextButtonClicked(object val, bool windowClosed) { return Result.Success; }
		public virtual Result InfoPreviousButtonClicked(object val, bool windowClosed) { return Result.Success; }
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
