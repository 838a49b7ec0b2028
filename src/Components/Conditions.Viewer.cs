using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Resources;

namespace Welririx.CDR.Planning
{
	/// <summary>The columns of the viewer's conditions grid, by position.</summary>
	public enum ConditionComponents { KEY = 0, CODE, DESCRIPTION, APPROVAL, APPROVEDDATE, APPROVEDBY, APPLIEDDATE, APPLIEDBY, SUPERVISOR, ASSIGNEDTO, COMMENTS }

	/// <summary>A type of condition of the code tables.</summary>
	public partial interface IConditionType : IComponent
	{
		int ConditionTypeKey { get; set; }
		string Code { get; set; }
	}

	[Serializable]
	public partial class ConditionType : Component, IConditionType
	{
		public int ConditionTypeKey { get; set; }
		public string Code { get; set; }
		public string Description { get; set; }
	}

	/// <summary>A condition put on a planning application: its type, approval, who applied and approved it.</summary>
	public partial interface ICondition : IComponent
	{
		int ConditionKey { get; set; }
		IPlanningApplication PlanningApplication { get; set; }
		IConditionType ConditionType { get; }
		IStatusCode ApprovalCode { get; }
		DateTime ApprovedDateTime { get; set; }
		DateTime AppliedDateTime { get; set; }
		IEmployee ApprovedBy { get; }
		IEmployee AppliedBy { get; }
		IEmployee AssignedTo { get; }
		bool IsSupervisorRequired { get; set; }
		string Comments { get; set; }
	}

	[Serializable]
	public partial class Condition : Component, ICondition
	{
		private IPlanningApplication application = new PlanningApplication();
		private readonly ConditionType type = new ConditionType();
		private readonly StatusCode approval = new StatusCode();
		private readonly Employee approvedBy = new Employee(), appliedBy = new Employee(), assignedTo = new Employee();

		public int ConditionKey { get; set; }
		/// <summary>The application; kept by its key and number only.</summary>
		public IPlanningApplication PlanningApplication
		{
			get { return application; }
			set { application = new PlanningApplication { PlanningApplicationKey = value.PlanningApplicationKey, ApplicationNumber = value.ApplicationNumber }; }
		}
		public IConditionType ConditionType { get { return type; } }
		public IStatusCode ApprovalCode { get { return approval; } }
		public DateTime ApprovedDateTime { get; set; }
		public DateTime AppliedDateTime { get; set; }
		public IEmployee ApprovedBy { get { return approvedBy; } }
		public IEmployee AppliedBy { get { return appliedBy; } }
		public IEmployee AssignedTo { get { return assignedTo; } }
		public bool IsSupervisorRequired { get; set; }
		public string Comments { get; set; }
	}

	public partial interface IConditionCollection : IComponentCollection { }

	[Serializable]
	public partial class ConditionCollection : ComponentCollection<ICondition>, IConditionCollection
	{
		public int PlanningApplication { get; set; }

		public override Result Load()
		{
			Where = new DBOperativeCollection();
			Where.Add(new IDOperativeByCommonID("Condition.PlanningApplication.PlanningApplicationKey", PlanningApplication));
			return base.Load();
		}
	}

	/// <summary>The status of a planning condition.</summary>
	public partial interface IPlanningConditionStatus
	{
		bool IsConditionTextEditable { get; set; }
	}

	[Serializable]
	public partial class PlanningConditionStatus : IPlanningConditionStatus
	{
		public string Code { get; set; }
		public bool IsConditionTextEditable { get; set; } = true;
	}

	/// <summary>A planning condition of an application, with the log of its status changes.</summary>
	public partial interface IPlanningCondition : IComponent
	{
		int PlanningConditionKey { get; set; }
		IPlanningConditionStatus Status { get; }
		IComponentCollection PlanningConditionLogEntries { get; }
	}

	[Serializable]
	public partial class PlanningCondition : Component, IPlanningCondition
	{
		private readonly PlanningConditionStatus status = new PlanningConditionStatus();
		public int PlanningConditionKey { get; set; }
		/// <summary>The key of the application.</summary>
		public int PlanningApplication { get; set; }
		/// <summary>The parent application the condition was inherited from, if any.</summary>
		public int InheritedFromApplication { get; set; }
		/// <summary>The project the condition was inherited from, if any.</summary>
		public int InheritedFromProject { get; set; }
		public string ConditionText { get; set; }
		public IPlanningConditionStatus Status { get { return status; } }
		public IComponentCollection PlanningConditionLogEntries
		{
			get { PlanningConditionLogCollection c = new PlanningConditionLogCollection(); c.Where = new DBOperativeCollection(); c.Where.Add(new IDOperativeByCommonID("PlanningConditionLog.PlanningCondition", PlanningConditionKey)); c.Load(); return c; }
		}
	}

	[Serializable]
	public partial class PlanningConditionLog : Component
	{
		public int PlanningConditionLogKey { get; set; }
		public int PlanningCondition { get; set; }
	}

	[Serializable] public partial class PlanningConditionLogCollection : ComponentCollection<PlanningConditionLog> { }

	public partial interface IPlanningConditionCollection : IComponentCollection
	{
		int PlanningApplication { get; set; }
		void Clear();
	}

	[Serializable]
	public partial class PlanningConditionCollection : ComponentCollection<IPlanningCondition>, IPlanningConditionCollection
	{
		public int PlanningApplication { get; set; }

		public override Result Load()
		{
			Where = new DBOperativeCollection();
			Where.Add(new IDOperativeByCommonID("PlanningCondition.PlanningApplication", PlanningApplication));
			return base.Load();
		}
	}

	/// <summary>An inspection of a planning application (the inspections of this module are not in this code drop: none are stored).</summary>
	[Serializable]
	public partial class Inspection : Component
	{
		public int InspectionKey { get; set; }
		public int PlanningApplication { get; set; }
	}

	public partial interface IInspectionCollection : IComponentCollection { }

	[Serializable]
	public partial class InspectionCollection : ComponentCollection<Inspection>, IInspectionCollection
	{
		public int PlanningApplication { get; set; }

		public override Result Load()
		{
			Where = new DBOperativeCollection();
			Where.Add(new IDOperativeByCommonID("Inspection.PlanningApplication", PlanningApplication));
			return base.Load();
		}
	}
}
