using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.CDR.Planning
{
	/// <summary>
	/// A constraint of the code tables: how a field of the application (ConstraintControlType) is
	/// to be treated (Setting) at a milestone or for an application type.
	/// </summary>
	public partial interface IConstraint : IComponent
	{
		int ConstraintKey { get; set; }
		CDRConstraintControlEnum ConstraintControlType { get; set; }
		CDRConstraintsEnum Setting { get; set; }
		IProcessState Milestone { get; set; }
		Result Load(DBOperativeCollection where);
	}

	[Serializable]
	public partial class Constraint : Component, IConstraint
	{
		public int ConstraintKey { get; set; }
		public CDRConstraintControlEnum ConstraintControlType { get; set; }
		public CDRConstraintsEnum Setting { get; set; }
		public IProcessState Milestone { get; set; } = new ProcessState();

		/// <summary>The constraint on the field at the milestone; None when there is none.</summary>
		public static CDRConstraintsEnum At(int processStateKey, CDRConstraintControlEnum field)
		{
			Constraint c = new Constraint();
			DBOperativeCollection where = new DBOperativeCollection();
			where.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.ConstraintControlType", ComparisonOperator.Equal, field));
			where.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equal, processStateKey));
			Result r = c.Load(where);
			return r.IsSuccess && !r.IsNoDataFound ? c.Setting : CDRConstraintsEnum.None;
		}
	}
}
