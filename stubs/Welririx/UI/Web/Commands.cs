// Stand-in for the Welririx host framework (see README.md): commands an applet queues for
// its view; the page applies the ones that change a control (Visible, Enabled, disabled).
using System;

namespace Welririx.UI.Web
{
	public partial class Command
	{
		public string ControlID;
		public string Attribute;
		public object Value;
		public Command(string controlId, string attribute, object value) { ControlID = controlId; Attribute = attribute; Value = value; }
	}

}

namespace Welririx.UI.Web.Controls
{
	public partial class CmdSetControlAttribute : Command
	{
		public CmdSetControlAttribute(string controlId, string attribute, object value) : base(controlId, attribute, value) { }
	}
}
