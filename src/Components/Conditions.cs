using System;
using System.Collections.Generic;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Resources;

namespace Welririx.CDR.Planning
{
	/// <summary>A condition type of the code tables: the application types it is for, and whether approving it needs a supervisor.</summary>
	public partial interface IConditionType : IComponent
	{
		int ConditionTypeKey { get; set; }
		string Code { get; set; }
		string Description { get; set; }
		bool IsSupervisorApprovalRequired { get; set; }
	}

	[Serializable]
	public partial class ConditionType : Component, IConditionType
	{
		private int key;

		/// <summary>Setting a key (above 1, which stands for none) loads that type.</summary>
		public int ConditionTypeKey
		{
			get { return key; }
			set { if (key == value) return; key = value; if (value > 1) LoadByKey(); }
		}
		public string Code { get; set; } = "";
		public string Description { get; set; } = "";
		public bool IsSupervisorApprovalRequired { get; set; }
	}

	/// <summary>The condition types of an application type.</summary>
	public partial interface IConditionTypeCollection : IComponentCollection
	{
		int ApplicationType { get; set; }
	}

	[Serializable]
	public partial class ConditionTypeCollection : ComponentCollection<IConditionType>, IConditionTypeCollection
	{
		public int ApplicationType { get; set; }

		public override Result Load()
		{
			Clear();
			Where = new DBOperativeCollection();
			Where.Add(new IDOperativeByCommonID("CDR.Planning", "ConditionType.ApplicationType.ApplicationTypeKey", ComparisonOperator.Equal, ApplicationType));
			foreach (object row in Store.Find("ConditionType", Where))
			{
				ConditionType t = new ConditionType();
				Store.CopyInto(row, t);
				Add(t);
			}
			return Count == 0 ? Result.NoDataFound : Result.Success;
		}
	}

	/// <summary>An approval code of conditions (code tables).</summary>
	public partial interface IApprovalCode : IComponent
	{
		string Code { get; set; }
		string Description { get; set; }
	}

	[Serializable]
	public partial class ApprovalCode : Component, IApprovalCode
	{
		public int ApprovalCodeKey { get; set; }
		public string Code { get; set; } = "";
		public string Description { get; set; } = "";
	}

	/// <summary>
	/// A condition of a planning application: its type, who applied it and when, who it is
	/// assigned to, and its approval. A condition is approved exactly when it has an approval code.
	/// </summary>
	public partial interface ICondition : IComponent
	{
		int ConditionKey { get; set; }
		IPlanningApplication PlanningApplication { get; set; }
		IConditionType ConditionType { get; set; }
		IApprovalCode ApprovalCode { get; set; }
		IEmployee ApprovedBy { get; set; }
		IEmployee AppliedBy { get; set; }
		IEmployee AssignedTo { get; set; }
		DateTime ApprovedDateTime { get; set; }
		DateTime AppliedDateTime { get; set; }
		bool IsApproved { get; set; }
		bool IsSupervisorRequired { get; set; }
		string Comments { get; set; }
		Result Update();
	}

	[Serializable]
	public partial class Condition : Component, ICondition
	{
		public int ConditionKey { get; set; }
		public IPlanningApplication PlanningApplication { get; set; } = new PlanningApplication();
		public IConditionType ConditionType { get; set; } = new ConditionType();
		public IApprovalCode ApprovalCode { get; set; } = new ApprovalCode();
		public IEmployee ApprovedBy { get; set; } = new Employee();
		public IEmployee AppliedBy { get; set; } = new Employee();
		public IEmployee AssignedTo { get; set; } = new Employee();
		public DateTime ApprovedDateTime { get; set; }
		public DateTime AppliedDateTime { get; set; }
		public bool IsApproved { get; set; }
		public bool IsSupervisorRequired { get; set; }
		public string Comments { get; set; } = "";

		private IEmployee CurrentEmployee { get { return (User ?? new UserContext()).Employee; } }

		/// <summary>Checks the condition, stamps its application and approval, and saves it.</summary>
		public Result Update()
		{
			if (ConditionType.ConditionTypeKey <= 1 || Store.Find("ConditionType", Where("ConditionType.ConditionTypeKey", ConditionType.ConditionTypeKey)).Count == 0)
				return new Result(1, ResultSeverity.Error, "A condition type is required.");
			string code = (ApprovalCode.Code ?? "").Trim();
			if (code.Length > 0 && Store.Find("ApprovalCode", Where("ApprovalCode.Code", code)).Count == 0)
				return new Result(2, ResultSeverity.Error, "The approval code is not a known approval code.");
			if (PlanningApplication.PlanningApplicationKey <= 1)
				return new Result(3, ResultSeverity.Error, "The condition has no planning application.");
			if (ConditionKey <= 1)
			{
				AppliedBy = CurrentEmployee;
				AppliedDateTime = ServerApplication.GetDateNow();
			}
			if (code.Length == 0)
			{
				IsApproved = false;
				ApprovedBy = new Employee();
				ApprovedDateTime = DateTime.MinValue;
			}
			else if (!IsApproved || string.IsNullOrEmpty(ApprovedBy.EmployeeID) || ApprovedDateTime == DateTime.MinValue)
			{
				IsApproved = true;
				if (string.IsNullOrEmpty(ApprovedBy.EmployeeID)) ApprovedBy = CurrentEmployee;
				if (ApprovedDateTime == DateTime.MinValue) ApprovedDateTime = ServerApplication.GetDateNow();
			}
			IsSupervisorRequired = ConditionType.IsSupervisorApprovalRequired;
			// the condition keeps only the key of its application
			PlanningApplication = new PlanningApplication { PlanningApplicationKey = PlanningApplication.PlanningApplicationKey };
			return Save();
		}

		/// <summary>Keys start above 1: the screens take key 1 for none.</summary>
		public override Result Save()
		{
			while (ConditionKey <= 1) ConditionKey = Store.NextKey(TableName);
			return base.Save();
		}

		internal static DBOperativeCollection Where(string path, object value)
		{
			DBOperativeCollection w = new DBOperativeCollection();
			w.Add(new IDOperativeByCommonID("CDR.Planning", path, ComparisonOperator.Equal, value));
			return w;
		}
	}

	/// <summary>Conditions: those of an application (PlanningApplication key), or the ones added; changed together in a transaction.</summary>
	public partial interface IConditionCollection : IComponentCollection
	{
		int PlanningApplication { get; set; }
		Result BeginTransaction(string name);
		Result CommitTransaction(string name);
		Result RollBackTransaction(string name);
	}

	[Serializable]
	public partial class ConditionCollection : ComponentCollection<ICondition>, IConditionCollection
	{
		[NonSerialized] private List<object> saved;

		public int PlanningApplication { get; set; }

		public override Result Load()
		{
			Where = Condition.Where("Condition.PlanningApplication.PlanningApplicationKey", PlanningApplication);
			return base.Load();
		}

		/// <summary>Keeps the stored conditions as they are, to put them back on a rollback.</summary>
		public Result BeginTransaction(string name)
		{
			saved = this.SelectMany(c => Store.Find("Condition", Condition.Where("Condition.ConditionKey", c.ConditionKey))).ToList();
			return Result.Success;
		}

		public Result CommitTransaction(string name) { saved = null; return Result.Success; }

		public Result RollBackTransaction(string name)
		{
			foreach (object row in saved ?? new List<object>()) Store.Save("Condition", "ConditionKey", row);
			saved = null;
			return Result.Success;
		}
	}

	/// <summary>A supervisor's sign-off of conditions whose type needs one: cleared before it is asked for.</summary>
	public partial interface ISupervisorApproval
	{
		Result Clear();
	}

	public partial interface IPlanningApplication
	{
		IConditionCollection Conditions { get; }
		Result AddCondition(ICondition condition);
		Result UpdateCondition(ICondition condition);
		Result DeleteCondition(ICondition condition);
	}

	public partial class PlanningApplication
	{
		/// <summary>The application's conditions, as the store has them.</summary>
		public IConditionCollection Conditions
		{
			get
			{
				ConditionCollection c = new ConditionCollection { PlanningApplication = PlanningApplicationKey };
				c.Load();
				return c;
			}
		}

		public Result AddCondition(ICondition condition)
		{
			condition.ConditionKey = 0;
			return UpdateCondition(condition);
		}

		public Result UpdateCondition(ICondition condition)
		{
			condition.PlanningApplication = this;
			return condition.Update();
		}

		/// <summary>Deletes a condition of this application.</summary>
		public Result DeleteCondition(ICondition condition)
		{
			if (!Conditions.Cast<ICondition>().Any(c => c.ConditionKey == condition.ConditionKey))
				return new Result(4, ResultSeverity.Error, "The condition is not one of this application's.");
			return condition.Delete();
		}
	}
}
