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
	/// <summary>A building application of the building module.</summary>
	public partial interface IBuildingApplication : IComponent
	{
		int BuildingApplicationKey { get; set; }
		string ApplicationNumber { get; set; }
	}

	[Serializable]
	public partial class BuildingApplication : Component, IBuildingApplication
	{
		protected override string IDField { get { return "ApplicationNumber"; } }
		public int BuildingApplicationKey { get; set; }
		public string ApplicationNumber { get; set; }
	}
}

namespace Welririx.CDR.Project
{
	/// <summary>A project application of the project module.</summary>
	public partial interface IProjectApplication : IComponent
	{
		int ProjectApplicationKey { get; set; }
		string ApplicationNumber { get; set; }
	}

	[Serializable]
	public partial class ProjectApplication : Component, IProjectApplication
	{
		protected override string IDField { get { return "ApplicationNumber"; } }
		public int ProjectApplicationKey { get; set; }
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
	/// <summary>A link of a building application to a planning application.</summary>
	public partial interface IBuildingPlanningApplication : IComponent
	{
		int BuildingPlanningApplicationKey { get; set; }
		IBuildingApplication BuildingApplication { get; }
		IPlanningLink PlanningApplication { get; }
		int GetInheritedPlanningConditionCount();
		Result AddBuildingPlanningApplication();
		Result UpdateBuildingPlanningApplication();
		Result DeleteBuildingPlanningApplication();
	}

	/// <summary>The planning application of a link, by its key.</summary>
	public partial interface IPlanningLink { int PlanningApplicationKey { get; set; } }
	[Serializable] public partial class PlanningLink : IPlanningLink { public int PlanningApplicationKey { get; set; } }

	[Serializable]
	public partial class BuildingPlanningApplication : Component, IBuildingPlanningApplication
	{
		private readonly BuildingApplication building = new BuildingApplication();
		private readonly PlanningLink planning = new PlanningLink();
		public int BuildingPlanningApplicationKey { get; set; }
		public IBuildingApplication BuildingApplication { get { return building; } }
		public IPlanningLink PlanningApplication { get { return planning; } }

		/// <summary>Finds the link of the same two applications.</summary>
		public override Result LoadByID()
		{
			object row = Core.Data.Store.Table(TableName).Find(r => Core.Data.Store.ValuesEqual(Core.Data.Store.GetPath(r, "BuildingApplication.BuildingApplicationKey"), building.BuildingApplicationKey)
				&& Core.Data.Store.ValuesEqual(Core.Data.Store.GetPath(r, "PlanningApplication.PlanningApplicationKey"), planning.PlanningApplicationKey));
			if (row == null) return Result.NoDataFound;
			Core.Data.Store.CopyInto(row, this);
			return Result.Success;
		}

		/// <summary>The building module keeps the conditions inherited through a link; the stand-in has none.</summary>
		public int GetInheritedPlanningConditionCount() { return 0; }
		public Result AddBuildingPlanningApplication() { BuildingPlanningApplicationKey = 0; return Save(); }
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
