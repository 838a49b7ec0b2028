using System;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.CDR.Planning
{
	/// <summary>A status of planning conditions (code table PlanningConditionStatus); a new condition has the initial one.</summary>
	public partial interface IPlanningConditionStatus
	{
		string Code { get; set; }
	}

	public partial class PlanningConditionStatus
	{
		public int PlanningConditionStatusKey { get; set; }
		public string Description { get; set; } = "";
		public bool IsInitialStatus { get; set; }

		/// <summary>The status of that code, or the initial status for none; null when the code tables have no such status.</summary>
		public static PlanningConditionStatus Find(string code)
		{
			DBOperativeCollection where = string.IsNullOrWhiteSpace(code)
				? Condition.Where("PlanningConditionStatus.IsInitialStatus", true)
				: Condition.Where("PlanningConditionStatus.Code", code.Trim());
			object row = Store.Find("PlanningConditionStatus", where).FirstOrDefault();
			return row == null ? null : (PlanningConditionStatus)Store.FromRecord(row, typeof(PlanningConditionStatus));
		}
	}

	/// <summary>A status change of a planning condition: from which status to which, who, when and why.</summary>
	public partial class PlanningConditionLog
	{
		public string PreviousStatusCode { get; set; } = "";
		public string StatusCode { get; set; } = "";
		public string ChangedBy { get; set; } = "";
		public DateTime ChangedDateTime { get; set; }
		public string Comments { get; set; } = "";
	}

	public partial class PlanningCondition
	{
		/// <summary>The status its last status change gave it; the initial status while it has none.</summary>
		public IPlanningConditionStatus Status
		{
			get
			{
				PlanningConditionLog last = PlanningConditionLogEntries.Cast<PlanningConditionLog>().OrderBy(l => l.PlanningConditionLogKey).LastOrDefault();
				return PlanningConditionStatus.Find(last == null ? null : last.StatusCode) ?? new PlanningConditionStatus { Code = "" };
			}
		}

		/// <summary>The number of the condition's application (the condition keeps only its key).</summary>
		public string ApplicationNumber
		{
			get
			{
				PlanningApplication app = new PlanningApplication { PlanningApplicationKey = PlanningApplication.PlanningApplicationKey };
				return app.LoadByKey().IsSuccess ? app.ApplicationNumber : "";
			}
		}

		/// <summary>Moves the condition to the status of that code and logs the change; a condition already in it stays as it is.</summary>
		public Result ChangeStatus(string code, string comments)
		{
			PlanningConditionStatus to = string.IsNullOrWhiteSpace(code) ? null : PlanningConditionStatus.Find(code);
			if (to == null) return new Result(5, ResultSeverity.Error, "The status is not a planning condition status.");
			string from = Status.Code;
			if (string.Equals(from, to.Code, StringComparison.OrdinalIgnoreCase)) return Result.Success;
			return new PlanningConditionLog
			{
				PlanningCondition = PlanningConditionKey, PreviousStatusCode = from, StatusCode = to.Code, Comments = comments ?? "",
				ChangedBy = User == null ? "" : User.Employee.EmployeeID, ChangedDateTime = ServerApplication.GetDateNow()
			}.Save();
		}
	}
}
