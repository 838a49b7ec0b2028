// Stand-in for other modules of the host (see README.md): the components the planning
// viewer reads or links: assets, building and project applications, billing accounts,
// access items. Plain records kept in the Store.
using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	public partial interface IAsset : IBaseAsset { }
	[Serializable] public partial class Asset : Component, IAsset { public int AssetKey { get; set; } }
}

namespace Welririx.CDR.Building
{
	/// <summary>A building application, found by its number.</summary>
	public partial interface IBuildingApplication
	{
		string ApplicationNumber { get; set; }
	}

	public partial class BuildingApplication
	{
		protected override string IDField { get { return "ApplicationNumber"; } }
		public string ApplicationNumber { get; set; }
	}
}

namespace Welririx.CDR.Project
{
	/// <summary>A project application, found by its number.</summary>
	public partial interface IProjectApplication
	{
		string ApplicationNumber { get; set; }
	}

	public partial class ProjectApplication
	{
		protected override string IDField { get { return "ApplicationNumber"; } }
		public string ApplicationNumber { get; set; }
	}
}

namespace Welririx.Billing
{
	public partial interface IAccount : IComponent { string Number { get; set; } }
	[Serializable] public partial class Account : Component, IAccount { public int AccountKey { get; set; } public string Number { get; set; } }
}

namespace Welririx.Core.AccessControl
{
	/// <summary>An item of the access tree, by its id.</summary>
	public partial interface IAccessItem { int AccessId { get; set; } }
	[Serializable] public partial class AccessItem : IAccessItem { public int AccessId { get; set; } }
}

namespace Welririx.CDR.Building
{
	/// <summary>What the planning viewer does with a building link: change it, delete it, count the conditions it passed on.</summary>
	public partial interface IBuildingPlanningApplication
	{
		int BuildingPlanningApplicationKey { get; set; }
		int GetInheritedPlanningConditionCount();
		Result UpdateBuildingPlanningApplication();
		Result DeleteBuildingPlanningApplication();
	}

	public partial class BuildingPlanningApplication
	{
		/// <summary>The building module keeps the conditions inherited through a link; the stand-in has none.</summary>
		public int GetInheritedPlanningConditionCount() { return 0; }
		public Result UpdateBuildingPlanningApplication() { return Save(); }
		public Result DeleteBuildingPlanningApplication() { return Delete(); }
	}
}

namespace Welririx.AssetManagement
{
	public partial interface IFloorDetail : IComponent { int FloorDetailKey { get; set; } }
	[Serializable] public partial class FloorDetail : Component, IFloorDetail { public int FloorDetailKey { get; set; } }
	public partial interface IRoomDetail : IComponent { int RoomDetailKey { get; set; } }
	[Serializable] public partial class RoomDetail : Component, IRoomDetail { public int RoomDetailKey { get; set; } }
}
