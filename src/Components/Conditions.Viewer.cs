using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Resources;

namespace Welririx.CDR.Planning
{
	/// <summary>The columns of the viewer's conditions grid, by position.</summary>
	public enum ConditionComponents { KEY = 0, CODE, DESCRIPTION, APPROVAL, APPROVEDDATE, APPROVEDBY, APPLIEDDATE, APPLIEDBY, SUPERVISOR, ASSIGNEDTO, COMMENTS }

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

	/// <summary>What the viewer asks of a planning condition: its status and the log of its status changes.</summary>
	public partial interface IPlanningCondition
	{
		IPlanningConditionStatus Status { get; }
		IComponentCollection PlanningConditionLogEntries { get; }
	}

	public partial class PlanningCondition
	{
		/// <summary>The parent application the condition was inherited from, if any.</summary>
		public int InheritedFromApplication { get; set; }
		/// <summary>The project the condition was inherited from, if any.</summary>
		public int InheritedFromProject { get; set; }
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

	/// <summary>The planning conditions of one application (kept with the conditions).</summary>
	public partial interface IPlanningConditionCollection
	{
		int PlanningApplication { get; set; }
	}

	public partial class PlanningConditionCollection
	{
		public int PlanningApplication { get; set; }

		public override Result Load()
		{
			base.Clear();
			foreach (object row in Store.Find("Condition", Condition.Where("Condition.PlanningApplication.PlanningApplicationKey", PlanningApplication)))
			{
				PlanningCondition c = new PlanningCondition();
				Store.CopyInto(row, c);
				Add(c);
			}
			return Count == 0 ? Result.NoDataFound : Result.Success;
		}
	}
}
