using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.CDR.Planning
{
	/// <summary>
	/// A review or an inspection of a planning application: its type (code table ReviewType or
	/// InspectionType), date and comments, and the result recorded for it (code table ReviewResult or
	/// InspectionResult) with the result's date and comments. One without a result holds the
	/// application at a milestone that checks the application's reviews or inspections.
	/// </summary>
	[Serializable]
	public abstract partial class PlanActivity : Component
	{
		public int PlanningApplicationKey { get; set; }
		public string TypeCode { get; set; }
		public DateTime ScheduledDate { get; set; }
		public string Comments { get; set; }
		public string ResultCode { get; set; }
		public DateTime ResultDate { get; set; }
		public string ResultComments { get; set; }

		/// <summary>Review or Inspection.</summary>
		public string Kind { get { return TableName; } }
		public int Key { get { return Convert.ToInt32(FieldValue(KeyField)); } set { Store.SetValue(this, KeyField, value); } }
		public bool HasResult { get { return !string.IsNullOrEmpty(ResultCode); } }

		/// <summary>The codes of a code table, with their descriptions.</summary>
		public static string Codes(string table)
		{
			return string.Join(", ", Store.Table(table).Select(r => Store.GetValue(r, "Code") + " (" + Store.GetValue(r, "Description") + ")"));
		}

		/// <summary>The code of the table as the table writes it; an error when the table has no such code.</summary>
		private Result FindCode(string table, string code, string what, out string found)
		{
			found = Store.Table(table).Select(r => Convert.ToString(Store.GetValue(r, "Code")))
				.FirstOrDefault(c => string.Equals(c, (code ?? "").Trim(), StringComparison.OrdinalIgnoreCase));
			return found != null ? Result.Success : new Result(1, ResultSeverity.Error, "\"" + code + "\" is not one of the " + Kind.ToLower() + " " + what + "s.");
		}

		/// <summary>Saves it as a new one of the application of that number.</summary>
		public Result Create(string applicationNumber)
		{
			PlanningApplicationKey = PlanningApplication.KeyOfNumber(applicationNumber);
			if (PlanningApplicationKey <= 1) return new Result(1, ResultSeverity.Error, "No application numbered " + applicationNumber + ".");
			if (ScheduledDate == DateTime.MinValue) return new Result(1, ResultSeverity.Error, "Enter the date.");
			string type;
			Result r = FindCode(Kind + "Type", TypeCode, "type", out type);
			if (!r.IsSuccess) return r;
			TypeCode = type;
			return Save();
		}

		/// <summary>Records its result (a code of the result table; no date is today) and saves it.</summary>
		public Result RecordResult(string code, DateTime date, string comments)
		{
			string result;
			Result r = FindCode(Kind + "Result", code, "result", out result);
			if (!r.IsSuccess) return r;
			ResultCode = result;
			ResultDate = date == DateTime.MinValue ? ServerApplication.GetDateToday() : date;
			ResultComments = comments;
			return Save();
		}
	}

	[Serializable]
	public partial class Review : PlanActivity
	{
		public int ReviewKey { get; set; }
	}

	[Serializable]
	public partial class Inspection : PlanActivity
	{
		public int InspectionKey { get; set; }
	}

	/// <summary>The reviews or inspections of one application.</summary>
	[Serializable]
	public partial class PlanActivityCollection<T> : ComponentCollection<T> where T : PlanActivity
	{
		public int PlanningApplication { get; set; }

		public override Result Load()
		{
			Clear();
			AddRange(Store.Find(typeof(T).Name, Condition.Where(typeof(T).Name + ".PlanningApplicationKey", PlanningApplication)).Cast<T>());
			return Count == 0 ? Result.NoDataFound : Result.Success;
		}
	}

	public partial interface IInspectionCollection : IComponentCollection { }

	[Serializable]
	public partial class InspectionCollection : PlanActivityCollection<Inspection>, IInspectionCollection { }

	public partial class PlanningApplication
	{
		/// <summary>The application's reviews, read from the store each time.</summary>
		public PlanActivityCollection<Review> Reviews { get { PlanActivityCollection<Review> c = new PlanActivityCollection<Review> { PlanningApplication = PlanningApplicationKey }; c.Load(); return c; } }

		/// <summary>
		/// A check of the reviews or inspections puts them in the status table (type Review or
		/// Inspection): the check's title row (gcTitle Y, key 0), then a row for each one without a
		/// result, which holds the application (for each one with bShowAll). False for other checks.
		/// </summary>
		private bool AddActivityRows(IProcessStateStatusCheck check, bool bShowAll, DataTable dtStatus)
		{
			if (check.CheckType != PlanStatusCheckType.Reviews && check.CheckType != PlanStatusCheckType.Inspections) return false;
			System.Collections.IEnumerable items = check.CheckType == PlanStatusCheckType.Reviews ? (System.Collections.IEnumerable)Reviews : Inspections;
			List<PlanActivity> all = items.Cast<PlanActivity>().ToList();
			bool passed = all.All(a => a.HasResult);
			if (passed && !bShowAll) return true;
			string status = passed ? "Successful" : "Failed", key = check.ProcessStateStatusCheckKey.ToString();
			dtStatus.Rows.Add(status, "Y", check.Description, status, check.CheckType == PlanStatusCheckType.Reviews ? "Review" : "Inspection", "0", "", key, "", "", "", "", "", "");
			foreach (PlanActivity a in all.Where(x => bShowAll || !x.HasResult))
				dtStatus.Rows.Add(a.HasResult ? "Successful" : "Failed", "N", a.Comments, a.HasResult ? a.ResultCode : "Pending", a.Kind, a.Key.ToString(), "", key, "",
					a.ScheduledDate.ToString("yyyy-MM-dd"), "", a.TypeCode, "", "");
			return true;
		}
	}
}
