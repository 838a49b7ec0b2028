using System;
using System.Linq;
using Welririx.CDR;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.CDR.Planning
{
	public partial interface IPlanningApplication
	{
		DateTime ExpireDateTime { get; set; }
		/// <summary>The links where this application is the parent.</summary>
		IParentChildRelationshipCollection ChildRelationships { get; }
		/// <summary>The links where this application is the child.</summary>
		IParentChildRelationshipCollection ParentRelationships { get; }
	}

	public partial class PlanningApplication
	{
		public DateTime ExpireDateTime { get; set; }

		public IParentChildRelationshipCollection ChildRelationships
		{
			get { ParentChildRelationshipCollection c = new ParentChildRelationshipCollection { ParentApplication = PlanningApplicationKey }; c.LoadByID(); return c; }
		}

		public IParentChildRelationshipCollection ParentRelationships
		{
			get { ParentChildRelationshipCollection c = new ParentChildRelationshipCollection { ChildApplication = PlanningApplicationKey }; c.LoadByID(); return c; }
		}
	}

	/// <summary>The capacity in which an application is the child of its parent (a code of the code tables).</summary>
	public partial interface IRelationshipCapacity : IComponent
	{
		string Code { get; set; }
	}

	[Serializable]
	public partial class RelationshipCapacity : Component, IRelationshipCapacity
	{
		public int RelationshipCapacityKey { get; set; }
		public string Code { get; set; }
		public string Description { get; set; }
	}

	/// <summary>A parent/child link between two planning applications, with its comments.</summary>
	public partial interface IParentChildRelationship : IParentChildRelationshipBase, IComponent
	{
		IPlanningApplication ParentApplication { get; set; }
		IPlanningApplication ChildApplication { get; set; }
		IRelationshipCapacity Capacity { get; }
		string Comments { get; set; }
		Result AddParentChildRelationship();
		Result Update();
	}

	[Serializable]
	public partial class ParentChildRelationship : Component, IParentChildRelationship
	{
		private IPlanningApplication parent = new PlanningApplication();
		private IPlanningApplication child = new PlanningApplication();
		private readonly IRelationshipCapacity capacity = new RelationshipCapacity();

		public int ParentChildRelationshipKey { get; set; }
		public IPlanningApplication ParentApplication { get { return parent; } set { parent = value; } }
		public IPlanningApplication ChildApplication { get { return child; } set { child = value; } }
		public IRelationshipCapacity Capacity { get { return capacity; } }
		public string Comments { get; set; } = "";

		/// <summary>The application of a side of the link, found by its key, else by its number; null when there is none.</summary>
		private static IPlanningApplication Find(IPlanningApplication side)
		{
			PlanningApplication app = new PlanningApplication { PlanningApplicationKey = side.PlanningApplicationKey, ApplicationNumber = side.ApplicationNumber };
			Result r = app.PlanningApplicationKey > 1 ? app.LoadByKey() : app.LoadByID();
			return r.IsSuccess && !r.IsNoDataFound ? app : null;
		}

		/// <summary>Only the key and number of each side are kept with the link.</summary>
		private Result Keep(IPlanningApplication p, IPlanningApplication c)
		{
			parent = new PlanningApplication { PlanningApplicationKey = p.PlanningApplicationKey, ApplicationNumber = p.ApplicationNumber };
			child = new PlanningApplication { PlanningApplicationKey = c.PlanningApplicationKey, ApplicationNumber = c.ApplicationNumber };
			return Save();
		}

		/// <summary>Links the child to the parent: both must exist, differ, and not be linked already.</summary>
		public Result AddParentChildRelationship()
		{
			IPlanningApplication p = Find(ParentApplication), c = Find(ChildApplication);
			if (p == null || c == null) return new Result(1, ResultSeverity.Error, "Application does not exist.");
			if (p.PlanningApplicationKey == c.PlanningApplicationKey) return new Result(1, ResultSeverity.Error, "Cannot set the parent relationship with itself.");
			if (c.ParentRelationships.Cast<IParentChildRelationship>().Any(x => x.ParentApplication.PlanningApplicationKey == p.PlanningApplicationKey))
				return new Result(1, ResultSeverity.Error, "Application is already set as the parent.");
			ParentChildRelationshipKey = 0;
			return Keep(p, c);
		}

		/// <summary>The link of its parent and child (by key or number), else by its own key.</summary>
		public override Result Load()
		{
			if (HasKey) return LoadByKey();
			IPlanningApplication p = Find(ParentApplication), c = Find(ChildApplication);
			if (p == null || c == null) return Result.NoDataFound;
			IParentChildRelationship found = c.ParentRelationships.Cast<IParentChildRelationship>().FirstOrDefault(x => x.ParentApplication.PlanningApplicationKey == p.PlanningApplicationKey);
			if (found == null) return Result.NoDataFound;
			Store.CopyInto(found, this);
			return Result.Success;
		}

		public Result Update() { return HasKey ? Save() : Result.NoDataFound; }
	}

	/// <summary>The links of an application: the ones of its parents (ChildApplication set) or of its children (ParentApplication set).</summary>
	public partial interface IParentChildRelationshipCollection : IComponentCollection
	{
		int ChildApplication { get; set; }
		void Clear();
		Result LoadByID();
	}

	[Serializable]
	public partial class ParentChildRelationshipCollection : ComponentCollection<IParentChildRelationship>, IParentChildRelationshipCollection
	{
		public int ChildApplication { get; set; }
		public int ParentApplication { get; set; }

		public Result LoadByID()
		{
			Where = new DBOperativeCollection();
			Where.Add(ChildApplication > 0
				? new IDOperativeByCommonID("CDR.Planning", "ParentChildRelationship.ChildApplication.PlanningApplicationKey", ComparisonOperator.Equal, ChildApplication)
				: new IDOperativeByCommonID("CDR.Planning", "ParentChildRelationship.ParentApplication.PlanningApplicationKey", ComparisonOperator.Equal, ParentApplication));
			return Load();
		}
	}

	/// <summary>Planning applications worked on together; a transaction keeps all their changes or none.</summary>
	public partial interface IPlanningApplicationCollection : IComponentCollection
	{
		Result BeginTransaction(string name);
		Result CommitTransaction(string name);
		Result RollBackTransaction(string name);
	}

	[Serializable]
	public partial class PlanningApplicationCollection : ComponentCollection<IPlanningApplication>, IPlanningApplicationCollection
	{
		public Result BeginTransaction(string name) { return Store.BeginTransaction(name); }
		public Result CommitTransaction(string name) { return Store.CommitTransaction(name); }
		public Result RollBackTransaction(string name) { return Store.RollBackTransaction(name); }
	}
}
