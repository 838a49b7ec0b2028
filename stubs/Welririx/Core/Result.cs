// Stand-in for the Welririx host framework (see README.md): the result of an operation.
using System;

namespace Welririx.Core
{
	public enum ResultSeverity
	{
		Success = 0, Information = 1, Info = 1, Debug = 1, Warning = 2, Cancel = 3, Failure = 4,
		Error = 5, Err = 5, SevError = 5, Critical = 6, Crit = 6, Fatal = 7
	}

	public enum ResultEnum { Success = 0, NoDataFound = 1, Failed = 2 }

	/// <summary>Code, severity and text of an operation; results add up to the worst of them.</summary>
	[Serializable]
	public partial class Result
	{
		public const long NoDataFoundCode = 1403;

		public long Code;
		public ResultSeverity Severity;
		public string Description = "";
		public System.Exception Exception;

		public Result() { }
		public Result(long code, ResultSeverity severity, string description)
		{
			Code = code; Severity = severity; Description = description ?? "";
		}
		public Result(long code, ResultSeverity severity, System.Exception e) : this(code, severity, e == null ? "" : e.Message) { Exception = e; }
		public Result(long code, ResultSeverity severity, System.Exception e, object data) : this(code, severity, e) { }
		public Result(long code, ResultSeverity severity, string description, System.Exception e) : this(code, severity, description) { Exception = e; }
		public Result(object source, long code, ResultSeverity severity, string description) : this(code, severity, description) { }
		public Result(object source, ResultEnum code, ResultSeverity severity, string description) : this((long)code, severity, description) { }

		public static Result Success { get { return new Result(); } }
		public static Result NoDataFound { get { return new Result(NoDataFoundCode, ResultSeverity.Information, "No data found"); } }

		public bool IsSuccess { get { return Severity < ResultSeverity.Cancel; } }
		public bool HasFailed { get { return !IsSuccess; } }
		public bool IsNoDataFound { get { return Code == NoDataFoundCode; } }

		public static Result operator +(Result a, Result b)
		{
			if (a == null) return b ?? Success;
			if (b == null) return a;
			Result worse = b.Severity > a.Severity || (b.Severity == a.Severity && a.Code == 0) ? b : a;
			Result r = new Result(worse.Code, worse.Severity, worse.Description, worse.Exception ?? a.Exception ?? b.Exception);
			if (a.Description.Length > 0 && b.Description.Length > 0 && a.Description != b.Description)
				r.Description = a.Severity >= b.Severity ? a.Description + "\n" + b.Description : b.Description + "\n" + a.Description;
			else if (r.Description.Length == 0)
				r.Description = a.Description.Length > 0 ? a.Description : b.Description;
			return r;
		}

		public override string ToString() { return Severity + " " + Code + ": " + Description; }
	}
}
