using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.CDR.Planning
{
	/// <summary>An entry of a planning application's event log: its type, when it ran, who started and stopped it, comments.</summary>
	public partial interface ILog : IComponent
	{
		int LogKey { get; set; }
		IPlanningApplication PlanningApplication { get; set; }
		Result Clear();
		Result AddLog();
		Result UpdateLog();
	}

	[Serializable]
	public partial class Log : Component, ILog
	{
		private IPlanningApplication application = new PlanningApplication();

		public int LogKey { get; set; }
		public IPlanningApplication PlanningApplication { get { return application; } set { application = value; } }
		public string LogType { get; set; }
		public DateTime FromDateTime { get; set; }
		public DateTime ToDateTime { get; set; }
		public decimal TotalTime { get; set; }
		public string StartedBy { get; set; }
		public string StoppedBy { get; set; }
		public string Comments { get; set; }

		/// <summary>Adds the entry to its application's log; it is dated now and started by the user when not given.</summary>
		public Result AddLog()
		{
			if (application.PlanningApplicationKey <= 0) return new Result(1, ResultSeverity.Error, "The log entry has no planning application.");
			if (string.IsNullOrEmpty(LogType)) return new Result(1, ResultSeverity.Error, "The log type is required.");
			if (FromDateTime == DateTime.MinValue) FromDateTime = ServerApplication.GetDateNow();
			if (string.IsNullOrEmpty(StartedBy)) StartedBy = (User ?? new UserContext()).Employee.EmployeeID;
			LogKey = 0;
			return Save();
		}

		public Result UpdateLog()
		{
			if (LogKey <= 0) return Result.NoDataFound;
			if (string.IsNullOrEmpty(LogType)) return new Result(1, ResultSeverity.Error, "The log type is required.");
			return Save();
		}
	}

	public partial interface ILogCollection : IComponentCollection { }

	/// <summary>The event log of one planning application.</summary>
	[Serializable]
	public partial class LogCollection : ComponentCollection<ILog>, ILogCollection
	{
		public int PlanningApplication { get; set; }

		public override Result Load()
		{
			Where = new DBOperativeCollection();
			Where.Add(new IDOperativeByCommonID("Log.PlanningApplication.PlanningApplicationKey", PlanningApplication));
			return base.Load();
		}
	}
}
