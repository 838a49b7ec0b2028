// Stand-in for the Welririx host framework (see README.md): a text button found outside a
// rendered page (the applet's InitialLoad runs before its new view is rendered) keeps its text.
using Welririx.UI.Web;

namespace Welririx.UI.Web.Controls
{
	public partial class TextButton : IAppletControl
	{
		internal VisualApplet Owner;

		public new string Text
		{
			get { return base.Text; }
			set { base.Text = value; if (Owner != null && ID != null) Owner.SetControlValue(ID, value); }
		}

		void IAppletControl.Show(object value) { if (value is string) base.Text = (string)value; }
	}
}

namespace Welririx.UI.Web.Controls
{
	public partial class Button
	{
		/// <summary>The control the button's event is for (a popup's value goes back to it); the button itself when none.</summary>
		public string Source { get; set; }
	}
}
