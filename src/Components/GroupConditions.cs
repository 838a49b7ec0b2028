using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Planning
{
	/// <summary>A condition of an application as the copy of conditions across a group lists it.</summary>
	public partial interface IPlanningCondition : ICondition
	{
		int PlanningConditionKey { get; set; }
	}

	[Serializable]
	public partial class PlanningCondition : Condition, IPlanningCondition
	{
		protected override string TableName { get { return "Condition"; } }
		public int PlanningConditionKey { get { return ConditionKey; } set { ConditionKey = value; } }
	}

	public partial interface IPlanningConditionCollection : IComponentCollection<IPlanningCondition> { }

	[Serializable]
	public partial class PlanningConditionCollection : ComponentCollection<IPlanningCondition>, IPlanningConditionCollection { }

	public partial interface IPlanningApplication
	{
		Result LoadNewPlanningConditions(ref IPlanningConditionCollection conditions);
		Result AddNewPlanningConditions(IPlanningConditionCollection conditions);
	}

	public partial class PlanningApplication
	{
		/// <summary>Lists the application's conditions, to be copied to other applications.</summary>
		public Result LoadNewPlanningConditions(ref IPlanningConditionCollection conditions)
		{
			foreach (ICondition c in Conditions)
			{
				PlanningCondition listed = new PlanningCondition();
				Welririx.Core.Data.Store.CopyInto(c, listed);
				conditions.Add(listed);
			}
			return conditions.Count == 0 ? Result.NoDataFound : Result.Success;
		}

		/// <summary>Gives the application a new condition (not approved) of the type and comments of each one.</summary>
		public Result AddNewPlanningConditions(IPlanningConditionCollection conditions)
		{
			Result r = Result.Success;
			foreach (IPlanningCondition c in conditions)
			{
				r += AddCondition(new Condition { ConditionType = c.ConditionType, Comments = c.Comments });
				if (!r.IsSuccess) break;
			}
			return r;
		}
	}
}
