// Stand-in for the host's Asset Management module (see README.md): assets and their building
// floors and rooms. The module is licensed separately, which the stand-in never grants.
using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	public partial interface IBaseAsset : IComponent
	{
		int AssetKey { get; set; }
	}

	public partial interface IAsset : IBaseAsset { }

	[Serializable]
	public partial class Asset : Component, IAsset
	{
		public int AssetKey { get; set; }
	}
}

namespace Welririx.AssetManagement.Building
{
	public partial interface IFloorDetail : IComponent
	{
		int FloorDetailKey { get; set; }
	}

	[Serializable]
	public partial class FloorDetail : Component, IFloorDetail
	{
		public int FloorDetailKey { get; set; }
	}

	public partial interface IRoomDetail : IComponent
	{
		int RoomDetailKey { get; set; }
	}

	[Serializable]
	public partial class RoomDetail : Component, IRoomDetail
	{
		public int RoomDetailKey { get; set; }
	}
}
