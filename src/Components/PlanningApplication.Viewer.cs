using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Welririx.AssetManagement;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Property;

namespace Welririx.CDR.Planning
{
	/// <summary>What the viewer shows and changes of a planning application: its sites, dates, links, logs, conditions and details.</summary>
	public partial interface IPlanningApplication
	{
		IParcel Parcel { get; set; }
		IPropertyInformation Property { get; set; }
		IAsset Asset { get; set; }
		IFloorDetail BuildingFloor { get; set; }
		IRoomDetail BuildingRoom { get; set; }
		double LinearFromFeet { get; set; }
		double LinearFromMeters { get; set; }
		double LinearToFeet { get; set; }
		double LinearToMeters { get; set; }
		DateTime ExpireDateTime { get; set; }
		DateTime FinalizedDateTime { get; set; }
		bool ProcessCollectionsRecursively { get; set; }
		IParentChildRelationshipCollection ParentRelationships { get; }
		IParentChildRelationshipCollection ChildRelationships { get; }
		ILogCollection EventLogs { get; }
		IApplicationDetailCollection ApplicationDetails { get; }
		IConditionCollection Conditions { get; }
		IPlanningConditionCollection PlanningConditions { get; }
		IInspectionCollection Inspections { get; }
		SiteList AssociatedSites { get; }
		Result ProcessNextState();
		Result GetNextProcessState(out IApplicationProcessState nextState);
		Result isAssocPropADuplicate(IAssociatedProperty site);
		Result FillAssociatedProperties();
		Result VoidPayment(IFeePayment payment);
		Result AddCondition(ICondition condition);
		Result UpdateCondition(ICondition condition);
		Result DeleteCondition(ICondition condition);
	}

	public partial class PlanningApplication
	{
		private IParcel parcel = new Parcel();
		private IPropertyInformation property = new PropertyInformation();
		private IAsset asset = new Asset();
		private IFloorDetail floor = new FloorDetail();
		private IRoomDetail room = new RoomDetail();
		private readonly ParentChildRelationshipCollection parentRelationships = new ParentChildRelationshipCollection();
		private readonly ParentChildRelationshipCollection childRelationships = new ParentChildRelationshipCollection();

		public IParcel Parcel { get { return parcel; } set { parcel = value; } }
		public IPropertyInformation Property { get { return property; } set { property = value; } }
		public IAsset Asset { get { return asset; } set { asset = value; } }
		public IFloorDetail BuildingFloor { get { return floor; } set { floor = value; } }
		public IRoomDetail BuildingRoom { get { return room; } set { room = value; } }
		public double LinearFromFeet { get; set; }
		public double LinearFromMeters { get; set; }
		public double LinearToFeet { get; set; }
		public double LinearToMeters { get; set; }
		public DateTime ExpireDateTime { get; set; }
		public DateTime FinalizedDateTime { get; set; }

		/// <summary>The links to the application's parents (it is their child).</summary>
		public IParentChildRelationshipCollection ParentRelationships { get { parentRelationships.ChildApplication = PlanningApplicationKey; return parentRelationships; } }
		/// <summary>The links to the application's children (it is their parent).</summary>
		public IParentChildRelationshipCollection ChildRelationships { get { childRelationships.ParentApplication = PlanningApplicationKey; return childRelationships; } }

		/// <summary>The event log, read from the store each time.</summary>
		public ILogCollection EventLogs { get { LogCollection c = new LogCollection { PlanningApplication = PlanningApplicationKey }; c.Load(); return c; } }
		private readonly ApplicationDetailCollection details = new ApplicationDetailCollection();
		/// <summary>The application's details: the stored ones once it has its key.</summary>
		public IApplicationDetailCollection ApplicationDetails { get { details.PlanningApplication = PlanningApplicationKey; if (PlanningApplicationKey > 0) details.Load(); return details; } }
		public IConditionCollection Conditions { get { ConditionCollection c = new ConditionCollection { PlanningApplication = PlanningApplicationKey }; c.Load(); return c; } }
		public IPlanningConditionCollection PlanningConditions { get { PlanningConditionCollection c = new PlanningConditionCollection { PlanningApplication = PlanningApplicationKey }; c.Load(); return c; } }
		public IInspectionCollection Inspections { get { InspectionCollection c = new InspectionCollection { PlanningApplication = PlanningApplicationKey }; c.Load(); return c; } }

		/// <summary>The associated (not linked) sites.</summary>
		public SiteList AssociatedSites { get { return new SiteList(AssociatedProperties.Cast<IAssociatedProperty>(), false); } }

		/// <summary>
		/// Moves the application to the next process state (milestone) of its type when there is one
		/// after the current; the states of a type are the code table's, in key order.
		/// </summary>
		public Result ProcessNextState()
		{
			IApplicationProcessState next;
			Result r = GetNextProcessState(out next);
			if (!r.IsSuccess || next == null || !IsLoaded) return r.IsSuccess ? Result.Success : r;
			ProcessState = next.ProcessState;
			return Save();
		}

		/// <summary>The process state after the current one, null when it is the last or the type has none.</summary>
		public Result GetNextProcessState(out IApplicationProcessState nextState)
		{
			nextState = null;
			int current = ProcessState == null ? 0 : ProcessState.ProcessStateKey;
			object row = Store.Table("ProcessState").Where(p => Convert.ToInt32(Store.GetValue(p, "ProcessStateKey")) > current)
				.OrderBy(p => Convert.ToInt32(Store.GetValue(p, "ProcessStateKey"))).FirstOrDefault();
			if (row == null) return Result.Success;
			ProcessState state = new ProcessState();
			Store.CopyInto(row, state);
			if (state.IsCompletedProcessState && ProcessState != null && ProcessState.IsCompletedProcessState) return Result.Success;
			nextState = new ApplicationProcessState { ProcessState = state };
			return Result.Success;
		}

		/// <summary>NoDataFound when the site is not yet one of the application's sites.</summary>
		public Result isAssocPropADuplicate(IAssociatedProperty site)
		{
			foreach (IAssociatedProperty p in AssociatedProperties)
				if (p.AssociatedPropertyKey != site.AssociatedPropertyKey && p.Type == site.Type && p.SiteKey == site.SiteKey) return Result.Success;
			return Result.NoDataFound;
		}

		/// <summary>Adds the primary site to the associated sites, once; there must be one primary site.</summary>
		public Result FillAssociatedProperties()
		{
			int primaries = new[] { Address.AddressKey, Parcel.ParcelKey, Property.PropertyKey, Asset.AssetKey }.Count(k => k > 1);
			if (primaries == 0) return new Result(1, ResultSeverity.Error, "No primary sites found. Unable to load associated properties.");
			if (primaries > 1) return new Result(1, ResultSeverity.Error, "More than one primary site found. Unable to load associated properties.");
			AssociatedProperty site = new AssociatedProperty { isLinkedLocation = false };
			site.Address.AddressKey = Address.AddressKey; site.Parcel.ParcelKey = Parcel.ParcelKey;
			site.Property.PropertyKey = Property.PropertyKey; site.Asset.AssetKey = Asset.AssetKey;
			site.Type = Address.AddressKey > 1 ? ApplicationSiteOption.Address : Parcel.ParcelKey > 1 ? ApplicationSiteOption.Parcel : Property.PropertyKey > 1 ? ApplicationSiteOption.Property : ApplicationSiteOption.Asset;
			if (isAssocPropADuplicate(site).IsSuccess && !isAssocPropADuplicate(site).IsNoDataFound) return Result.Success;
			site.PlanningApplication.PlanningApplicationKey = PlanningApplicationKey;
			return site.Add();
		}

		/// <summary>Voids an awaiting payment of the application's common record.</summary>
		public Result VoidPayment(IFeePayment payment)
		{
			Result r = payment.LoadByKey();
			if (!r.IsSuccess || r.IsNoDataFound) return r;
			if (payment.PaymentStatus != PaymentStatus.Awaiting) return new Result(1, ResultSeverity.Error, "Only an awaiting payment can be voided.");
			payment.PaymentStatus = PaymentStatus.Void;
			return payment.Save();
		}

		public Result AddCondition(ICondition condition)
		{
			condition.PlanningApplication = this;
			condition.ConditionKey = 0;
			return condition.Save();
		}

		public Result UpdateCondition(ICondition condition)
		{
			if (condition.ConditionKey <= 0) return Result.NoDataFound;
			condition.PlanningApplication = this;
			return condition.Save();
		}

		public Result DeleteCondition(ICondition condition) { return condition.Delete(); }
	}

	/// <summary>A process state of an application's type, as the next state rules hand it.</summary>
	public partial interface IApplicationProcessState
	{
		IProcessState ProcessState { get; set; }
	}

	[Serializable]
	public partial class ApplicationProcessState : IApplicationProcessState
	{
		public IProcessState ProcessState { get; set; }
	}

	public partial interface IProcessState
	{
		bool IsCompletedProcessState { get; set; }
	}

	public partial class ProcessState
	{
		/// <summary>A process state not yet set has an empty code.</summary>
		public ProcessState() { Code = ""; }

		public bool IsCompletedProcessState { get; set; }
	}

	public partial interface IApplicationType
	{
		string StandardOperatingProcedure { get; set; }
		bool HasSupervisorOverride { get; set; }
	}

	public partial class ApplicationType
	{
		public string StandardOperatingProcedure { get; set; }
		public bool HasSupervisorOverride { get; set; }
	}

	public partial interface IApplicant
	{
		IPlanningApplication PlanningApplication { get; set; }
	}

	public partial class Applicant
	{
		private IPlanningApplication planningApplication;
		public IPlanningApplication PlanningApplication { get { return planningApplication ?? (planningApplication = new PlanningApplication { PlanningApplicationKey = PlanningApplicationKey }); } set { planningApplication = value; } }
	}

	/// <summary>The sites of an application that are (or are not) linked locations.</summary>
	public class SiteList : IEnumerable
	{
		private readonly List<IAssociatedProperty> items;
		public SiteList(IEnumerable<IAssociatedProperty> all, bool linked) { items = all.Where(p => p.isLinkedLocation == linked).ToList(); }
		public int Count { get { return items.Count; } }
		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
	}

	/// <summary>Planning applications found by criteria.</summary>
	public partial interface IPlanningApplicationCollection : IComponentCollection
	{
		IPlanningApplication this[int index] { get; }
		Result Clear();
		Result LoadByLinkedAssociatedAddress(DBOperativeCollection tables, DBOperativeCollection criteria, DBOperativeCollection addressCriteria, DBOperativeCollection siteCriteria, int maxRows);
	}

	[Serializable]
	public partial class PlanningApplicationCollection : ComponentCollection<IPlanningApplication>, IPlanningApplicationCollection
	{
		public new Result Clear() { base.Clear(); return Result.Success; }

		/// <summary>The applications that meet the criteria, their primary address's criteria and their associated sites' criteria (at most maxRows).</summary>
		public Result LoadByLinkedAssociatedAddress(DBOperativeCollection tables, DBOperativeCollection criteria, DBOperativeCollection addressCriteria, DBOperativeCollection siteCriteria, int maxRows)
		{
			base.Clear();
			foreach (object o in Store.Find("PlanningApplication", criteria.Count > 0 ? criteria : null))
				if ((addressCriteria.Count == 0 || addressCriteria.Matches("PlanningApplication", o)) && (siteCriteria.Count == 0 || siteCriteria.Matches("PlanningApplication", o)) && Count < maxRows)
					Add((IPlanningApplication)o);
			return Count == 0 ? Result.NoDataFound : Result.Success;
		}
	}
}

namespace Welririx.CDR.Planning
{
	public partial interface IPlanningApplication
	{
		/// <summary>The application's key.</summary>
		object PrimaryKey { get; set; }
	}

	/// <summary>The constraints of one milestone (process state).</summary>
	public partial interface IConstraint
	{
		CDRConstraintControlEnum ConstraintControlType { get; set; }
	}

	public partial interface IConstraintCollection : IComponentCollection
	{
		int Milestone { get; set; }
	}

	[Serializable]
	public partial class ConstraintCollection : ComponentCollection<IConstraint>, IConstraintCollection
	{
		public int Milestone { get; set; }

		public override Result Load()
		{
			Where = new DBOperativeCollection();
			Where.Add(new IDOperativeByCommonID("Constraint.Milestone.ProcessStateKey", Milestone));
			return base.Load();
		}
	}
}
