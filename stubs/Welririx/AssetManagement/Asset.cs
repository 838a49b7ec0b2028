// Stand-in for the host's Asset Management module (see README.md): an asset as a start takes it.
namespace Welririx.AssetManagement
{
	public partial interface IAsset : IBaseAsset { }
}

namespace Welririx.Resources
{
	/// <summary>What every contact has: its key.</summary>
	public partial interface IContactBase : Welririx.Core.Business.IComponent
	{
		int ContactKey { get; set; }
	}

	public partial interface IContact : IContactBase { }
}
