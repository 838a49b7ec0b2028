using System;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.CDR.Planning
{
	/// <summary>What the viewer does with a parent/child link: update, delete, count the conditions it passed on.</summary>
	public partial interface IParentChildRelationship
	{
		int GetInheritedPlanningConditionCount();
		Result UpdateParentChildRelationship();
		Result DeleteParentChildRelationship();
	}

	public partial class ParentChildRelationship
	{
		/// <summary>The planning conditions the child took over from the parent through this link.</summary>
		public int GetInheritedPlanningConditionCount()
		{
			return Store.Table("Condition").Count(c => Store.ValuesEqual(Store.GetPath(c, "PlanningApplication.PlanningApplicationKey"), ChildApplication.PlanningApplicationKey)
				&& Store.ValuesEqual(Store.GetPath(c, "InheritedFromApplication"), ParentApplication.PlanningApplicationKey));
		}

		public Result UpdateParentChildRelationship() { return Update(); }
		public Result DeleteParentChildRelationship() { return Delete(); }
	}

	/// <summary>The viewer loads an application's links as a component.</summary>
	public partial interface IParentChildRelationshipCollection : IComponent
	{
		int ParentApplication { get; set; }
	}

	public partial class ParentChildRelationshipCollection
	{
		public object PrimaryKey { get { return ChildApplication > 0 ? ChildApplication : ParentApplication; } set { } }
		public bool ProcessCollectionsRecursively { get; set; }
		public bool IsLoaded { get { return Count > 0; } }
		public Result LoadByKey() { return LoadByID(); }
		public Result CheckInDatabase() { return LoadByID(); }
		public Result ClearAgencyChildren() { return Result.Success; }
		public Result CopyFrom(object source, bool copyKey = true, bool deep = false) { return Result.Success; }
		public Result Save() { Result r = Result.Success; foreach (IParentChildRelationship x in this) r += x.Save(); return r; }
		public Result Delete() { Result r = Result.Success; foreach (IParentChildRelationship x in this) r += x.Delete(); return r; }
	}

	/// <summary>What the viewer does with a project link: find it by its two applications, change it, delete it, count the conditions it passed on.</summary>
	public partial interface IPlanningProjectApplication
	{
		int PlanningProjectApplicationKey { get; set; }
		int GetInheritedPlanningConditionCount();
		Result UpdatePlanningProjectApplication();
		Result DeletePlanningProjectApplication();
	}

	public partial class PlanningProjectApplication
	{
		/// <summary>The link of the same two applications.</summary>
		public override Result LoadByID() { return HasKey ? base.LoadByID() : LoadByKey(); }

		public int GetInheritedPlanningConditionCount()
		{
			return Store.Table("Condition").Count(c => Store.ValuesEqual(Store.GetPath(c, "PlanningApplication.PlanningApplicationKey"), PlanningApplication.PlanningApplicationKey)
				&& Store.ValuesEqual(Store.GetPath(c, "InheritedFromProject"), ProjectApplication.ProjectApplicationKey));
		}

		public Result UpdatePlanningProjectApplication() { return Save(); }
		public Result DeletePlanningProjectApplication() { return Delete(); }
	}
}
