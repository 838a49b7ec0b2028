// Stand-in for the Welririx host framework (see README.md): the event a check box raises when
// the user clears it (Event is raised when it is ticked); the host raises them on the next post.
namespace Welririx.UI.Web.Controls
{
	public partial class CheckBox
	{
		public string DeselectEvent { get; set; }
	}
}
