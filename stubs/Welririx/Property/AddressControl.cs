// Stand-in for the Welririx host framework (see README.md): the Property module's address
// control, whose client side is not rebuilt: it renders its children only.
namespace Welririx.Property
{
	public partial class AddressControl : System.Web.UI.WebControls.Panel { }
}
