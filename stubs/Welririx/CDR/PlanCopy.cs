// Stand-in for the host's common CDR plan copy (see README.md): what every product's plan copy
// shares: its number, status, version, type and where it is.
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.CDR
{
	public enum CopyStatus { Initial = 0, CheckedIn, Checkout, OutSource }

	/// <summary>A code of the plan copy code tables (location, copy type).</summary>
	public partial interface IPlanCopyCode : IComponent
	{
		string Code { get; set; }
	}

	/// <summary>Where a plan copy is kept (code table PlanCopyLocation); a single-plan location holds one copy.</summary>
	[Serializable]
	public partial class PlanCopyLocation : Component, IPlanCopyCode
	{
		protected override string KeyField { get { return "Code"; } }
		public int PlanCopyLocationKey { get; set; }
		public string Code { get; set; } = "";
		public string Description { get; set; }
		public bool IsSinglePlan { get; set; }
	}

	/// <summary>A type of plan copy (code table PlanCopyType).</summary>
	[Serializable]
	public partial class PlanCopyType : Component, IPlanCopyCode
	{
		public int PlanCopyTypeKey { get; set; }
		public string Code { get; set; } = "";
		public string Description { get; set; }
	}

	public partial interface ICommonPlanCopy : IComponent
	{
		int CommonPlanCopyKey { get; set; }
		int CopyNumber { get; set; }
		string CopyId { get; set; }
		string Version { get; set; }
		CopyStatus CopyStatus { get; set; }
		DateTime CopyStatusDateTime { get; set; }
		PlanCopyLocation CurrentLocation { get; set; }
		DateTime CurrentLocationDateTime { get; set; }
		PlanCopyType PlanCopyType { get; set; }
		/// <summary>True when another stored copy is at this copy's single-plan location.</summary>
		bool IsLocationInUse();
		Result CopyFrom(object source, bool copyKey = true, bool deep = false);
	}

	[Serializable]
	public partial class CommonPlanCopy : Component, ICommonPlanCopy
	{
		private PlanCopyLocation location = new PlanCopyLocation();
		private PlanCopyType type = new PlanCopyType();

		public int CommonPlanCopyKey { get; set; }
		public int CopyNumber { get; set; }
		public string CopyId { get; set; } = "";
		public string Version { get; set; } = "";
		public CopyStatus CopyStatus { get; set; }
		public DateTime CopyStatusDateTime { get; set; }
		public PlanCopyLocation CurrentLocation { get { return location; } set { location = value; } }
		public DateTime CurrentLocationDateTime { get; set; }
		public PlanCopyType PlanCopyType { get { return type; } set { type = value; } }

		public bool IsLocationInUse()
		{
			string code = CurrentLocation.Code.Trim();
			if (code.Length == 0) return false;
			DBOperativeCollection where = new DBOperativeCollection();
			where.Add(new IDOperativeByCommonID("CDR", "CommonPlanCopy.CurrentLocation.Code", ComparisonOperator.Equal, code));
			where.Add(new IDOperativeByCommonID("CDR", "CommonPlanCopy.CommonPlanCopyKey", ComparisonOperator.NotEqual, CommonPlanCopyKey));
			return Store.Find(TableName, where).Count > 0;
		}
	}
}
