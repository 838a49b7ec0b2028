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
		DateTime FinalizedDateTime { get; set; }
		ILogCollection EventLogs { get; }
		IPlanningConditionCollection PlanningConditions { get; }
		IInspectionCollection Inspections { get; }
		Result VoidPayment(IFeePayment payment);
	}

	public partial class PlanningApplication
	{
		public DateTime FinalizedDateTime { get; set; }

		/// <summary>The event log, read from the store each time.</summary>
		public ILogCollection EventLogs { get { LogCollection c = new LogCollection { PlanningApplication = PlanningApplicationKey }; c.Load(); return c; } }
		public IPlanningConditionCollection PlanningConditions { get { PlanningConditionCollection c = new PlanningConditionCollection { PlanningApplication = PlanningApplicationKey }; c.Load(); return c; } }
		public IInspectionCollection Inspections { get { InspectionCollection c = new InspectionCollection { PlanningApplication = PlanningApplicationKey }; c.Load(); return c; } }

		/// <summary>The key of the application with that number (as a user types it); a key given as text is taken as it is.</summary>
		public static int KeyOfNumber(string numberOrKey)
		{
			PlanningApplication app = new PlanningApplication { ApplicationNumber = (numberOrKey ?? "").Trim() };
			if (app.LoadByID().IsSuccess && app.PlanningApplicationKey > 0) return app.PlanningApplicationKey;
			int key;
			return int.TryParse(numberOrKey, out key) ? key : 0;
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

	}

	public partial interface IApplicationType
	{
		bool HasSupervisorOverride { get; set; }
	}

	public partial class ApplicationType
	{
		public bool HasSupervisorOverride { get; set; }
	}

	/// <summary>Planning applications found by criteria.</summary>
	public partial interface IPlanningApplicationCollection
	{
		IPlanningApplication this[int index] { get; }
		Result LoadByLinkedAssociatedAddress(DBOperativeCollection tables, DBOperativeCollection criteria, DBOperativeCollection addressCriteria, DBOperativeCollection siteCriteria, int maxRows);
	}

	public partial class PlanningApplicationCollection
	{
		/// <summary>The applications that meet the criteria, their primary address's criteria and their associated sites' criteria (at most maxRows).</summary>
		public Result LoadByLinkedAssociatedAddress(DBOperativeCollection tables, DBOperativeCollection criteria, DBOperativeCollection addressCriteria, DBOperativeCollection siteCriteria, int maxRows)
		{
			Clear();
			foreach (object o in Store.Find("PlanningApplication", criteria.Count > 0 ? criteria : null))
				if ((addressCriteria.Count == 0 || addressCriteria.Matches("PlanningApplication", o)) && (siteCriteria.Count == 0 || siteCriteria.Matches("PlanningApplication", o)) && Count < maxRows)
					Add((IPlanningApplication)o);
			return Count == 0 ? Result.NoDataFound : Result.Success;
		}
	}
}

namespace Welririx.CDR.Planning
{
	/// <summary>The constraints of one milestone (process state).</summary>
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
