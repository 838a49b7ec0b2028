using System;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.CDR.Planning
{
	/// <summary>The key of a parent/child link of two planning applications.</summary>
	public partial interface IParentChildRelationshipBase
	{
		int ParentChildRelationshipKey { get; set; }
	}

	/// <summary>A link of a parent planning application to a child one.</summary>
	public partial interface IParentChildRelationship : IParentChildRelationshipBase, IComponent
	{
		IPlanningApplication ParentApplication { get; set; }
		IPlanningApplication ChildApplication { get; set; }
		Result Clear();
		int GetInheritedPlanningConditionCount();
		Result AddParentChildRelationship();
		Result UpdateParentChildRelationship();
		Result DeleteParentChildRelationship();
	}

	[Serializable]
	public partial class ParentChildRelationship : Component, IParentChildRelationship
	{
		private IPlanningApplication parent = new PlanningApplication();
		private IPlanningApplication child = new PlanningApplication();

		public int ParentChildRelationshipKey { get; set; }
		public IPlanningApplication ParentApplication { get { return parent; } set { parent = value; } }
		public IPlanningApplication ChildApplication { get { return child; } set { child = value; } }

		/// <summary>The planning conditions the child took over from the parent through this link.</summary>
		public int GetInheritedPlanningConditionCount()
		{
			return Store.Table("PlanningCondition").Count(c => Store.ValuesEqual(Store.GetPath(c, "PlanningApplication"), child.PlanningApplicationKey)
				&& Store.ValuesEqual(Store.GetPath(c, "InheritedFromApplication"), parent.PlanningApplicationKey));
		}

		/// <summary>Saves a new link: both applications are found by their numbers when their keys are not known.</summary>
		public Result AddParentChildRelationship()
		{
			Result r = Resolve(parent) + Resolve(child);
			if (!r.IsSuccess) return r;
			ParentChildRelationshipKey = 0;
			return Save();
		}

		public Result UpdateParentChildRelationship()
		{
			Result r = Resolve(parent) + Resolve(child);
			return r.IsSuccess ? Save() : r;
		}

		public Result DeleteParentChildRelationship() { return Delete(); }

		private static Result Resolve(IPlanningApplication app)
		{
			if (app.PlanningApplicationKey > 0 && !string.IsNullOrEmpty(app.ApplicationNumber)) return Result.Success;
			Result r = app.PlanningApplicationKey > 0 ? app.LoadByKey() : app.LoadByID();
			return r.IsNoDataFound ? new Result(1, ResultSeverity.Error, "No application exists with this number.") : r;
		}
	}

	/// <summary>The parent links of an application (ChildApplication set) or its child links (ParentApplication set).</summary>
	public partial interface IParentChildRelationshipCollection : IComponentCollection, IComponent
	{
		int ParentApplication { get; set; }
		int ChildApplication { get; set; }
		Result LoadByID();
		void Clear();
	}

	[Serializable]
	public partial class ParentChildRelationshipCollection : ComponentCollection<IParentChildRelationship>, IParentChildRelationshipCollection
	{
		public int ParentApplication { get; set; }
		public int ChildApplication { get; set; }
		public bool IsLoaded { get { return Count > 0; } }

		public Result LoadByKey() { return LoadByID(); }
		public Result Save() { Result r = Result.Success; foreach (IParentChildRelationship x in this) r += x.Save(); return r; }
		public Result Delete() { Result r = Result.Success; foreach (IParentChildRelationship x in this) r += x.Delete(); return r; }
		Result IComponent.Clear() { Clear(); return Result.Success; }

		public Result LoadByID()
		{
			Where = new DBOperativeCollection();
			if (ParentApplication > 0) Where.Add(new IDOperativeByCommonID("ParentChildRelationship.ParentApplication.PlanningApplicationKey", ParentApplication));
			if (ChildApplication > 0) Where.Add(new IDOperativeByCommonID("ParentChildRelationship.ChildApplication.PlanningApplicationKey", ChildApplication));
			if (Where.Count == 0) { Clear(); return Result.NoDataFound; }
			return Load();
		}
	}

	/// <summary>A link of a planning application to a project application.</summary>
	public partial interface IPlanningProjectApplication : IComponent
	{
		int PlanningProjectApplicationKey { get; set; }
		IPlanningApplication PlanningApplication { get; set; }
		Welririx.CDR.Project.IProjectApplication ProjectApplication { get; set; }
		Result Clear();
		Result CopyFrom(object other);
		int GetInheritedPlanningConditionCount();
		Result AddPlanningProjectApplication();
		Result UpdatePlanningProjectApplication();
		Result DeletePlanningProjectApplication();
	}

	[Serializable]
	public partial class PlanningProjectApplication : Component, IPlanningProjectApplication
	{
		private IPlanningApplication planning = new PlanningApplication();
		private Welririx.CDR.Project.IProjectApplication project = new Welririx.CDR.Project.ProjectApplication();

		public int PlanningProjectApplicationKey { get; set; }
		public IPlanningApplication PlanningApplication { get { return planning; } set { planning = value; } }
		public Welririx.CDR.Project.IProjectApplication ProjectApplication { get { return project; } set { project = value; } }

		/// <summary>Finds the link of the same two applications.</summary>
		public override Result LoadByID()
		{
			object row = Store.Table(TableName).FirstOrDefault(r => Store.ValuesEqual(Store.GetPath(r, "PlanningApplication.PlanningApplicationKey"), planning.PlanningApplicationKey)
				&& Store.ValuesEqual(Store.GetPath(r, "ProjectApplication.ProjectApplicationKey"), project.ProjectApplicationKey));
			if (row == null) return Result.NoDataFound;
			Store.CopyInto(row, this);
			return Result.Success;
		}

		public int GetInheritedPlanningConditionCount()
		{
			return Store.Table("PlanningCondition").Count(c => Store.ValuesEqual(Store.GetPath(c, "PlanningApplication"), planning.PlanningApplicationKey)
				&& Store.ValuesEqual(Store.GetPath(c, "InheritedFromProject"), project.ProjectApplicationKey));
		}

		public Result AddPlanningProjectApplication() { PlanningProjectApplicationKey = 0; return Save(); }
		public Result UpdatePlanningProjectApplication() { return Save(); }
		public Result DeletePlanningProjectApplication() { return Delete(); }
	}
}
