using System;
using System.Collections;
using System.Data;
using System.Linq;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.CDR.Planning
{
	/// <summary>What a status check of a milestone looks at.</summary>
	public enum PlanStatusCheckType
	{
		Conditions = 1000, ConditionsApproved = 1001, Fees = 1002, Inspections = 1003, Reviews = 1004,
		RequiredField = 1005, Formula = 1006, Hearings = 1007, OpenCases = 1008
	}

	public partial interface IPlanningApplication
	{
		Result GetNextProcessState(out IApplicationProcessState nextState);
		Result ProcessNextState();
		Result ProcessNextState(ISupervisorApproval approval);
		bool IsCurrentMilestoneValid();
		void CheckApplicationStatus(bool bShowAll, ref DataTable dtStatus, ArrayList caseStatusCodes);
		Result UpdateProcessState(IStatusLog log);
		Result UpdateStatusMilestoneForMultipleApplications(ArrayList keys, IStatusLog log, bool statusOnly);
	}

	/// <summary>
	/// The process model: an application stands at a milestone (process state) of its type's
	/// process and has a status code. It moves on to the next milestone (by Sequence) when the
	/// status checks of its milestone all pass and the milestone needs no supervisor's approval;
	/// a supervisor's override moves it on whatever holds it.
	/// </summary>
	public partial class PlanningApplication
	{
		/// <summary>The milestone after the current one in the process of the application's type; null at the end.</summary>
		public Result GetNextProcessState(out IApplicationProcessState nextState)
		{
			nextState = null;
			if (ProcessState.IsCompletedProcessState || !IsCurrentMilestoneValid()) return Result.Success;
			object row = ApplicationProcessState.OfType(ApplicationType.ApplicationTypeKey)
				.Where(r => Convert.ToInt32(Store.GetValue(r, "Sequence")) > ProcessState.Sequence)
				.OrderBy(r => Convert.ToInt32(Store.GetValue(r, "Sequence"))).FirstOrDefault();
			if (row == null) return Result.Success;
			ApplicationProcessState next = new ApplicationProcessState { User = User };
			Store.CopyInto(row, next);
			nextState = next;
			return Result.Success;
		}

		/// <summary>Moves the application on, milestone by milestone, while nothing holds it; saves it when it moved.</summary>
		public Result ProcessNextState()
		{
			if (PlanningApplicationKey <= 1) return Result.Success;
			Result r = LoadByKey();
			if (!r.IsSuccess || r.IsNoDataFound) return r;
			bool moved = false;
			IApplicationProcessState next;
			if (ProcessState.ProcessStateKey <= 1)
			{
				if (!StartProcess()) return Result.Success;
				moved = true;
			}
			while (!ProcessState.TransferRequiresApproval && HasStatusChecks() && Failures().Count == 0
				&& GetNextProcessState(out next).IsSuccess && next != null)
			{
				MoveTo(next, "");
				moved = true;
			}
			return moved ? Save() : Result.Success;
		}

		/// <summary>Puts an application not in the process yet at its type's initial milestone, with its status; false when the type has none.</summary>
		internal bool StartProcess()
		{
			object initial = ApplicationType.ApplicationTypeKey <= 1 ? null
				: ApplicationProcessState.OfType(ApplicationType.ApplicationTypeKey).FirstOrDefault(s => true.Equals(Store.GetValue(s, "IsInitialProcessState")));
			if (initial == null) return false;
			ApplicationProcessState start = new ApplicationProcessState();
			Store.CopyInto(initial, start);
			MoveTo(start, "");
			return true;
		}

		/// <summary>Records the supervisor's approval and moves the application to its next milestone, whatever holds it.</summary>
		public Result ProcessNextState(ISupervisorApproval approval)
		{
			IApplicationProcessState next;
			Result r = GetNextProcessState(out next);
			if (!r.IsSuccess) return r;
			if (next == null) return new Result(1, ResultSeverity.Error, "The application has no next milestone.");
			approval.PlanningApplicationKey = PlanningApplicationKey;
			approval.MilestoneFrom.ProcessStateKey = ProcessState.ProcessStateKey;
			approval.MilestoneFrom.LoadByKey();
			approval.MilestoneTo.ProcessStateKey = next.ProcessStateKey;
			approval.MilestoneTo.LoadByKey();
			approval.SupervisorName = approval.Supervisor == null ? "" : approval.Supervisor.UserName;
			approval.DateApproved = ServerApplication.GetDateNow();
			r = approval.Save();
			if (!r.IsSuccess) return r;
			MoveTo(next, "Supervisor override by " + approval.SupervisorName);
			return Save() + ProcessNextState();
		}

		/// <summary>The milestone is one of the process of the application's type.</summary>
		public bool IsCurrentMilestoneValid()
		{
			return ProcessState.ProcessStateKey > 1 && ApplicationProcessState.OfType(ApplicationType.ApplicationTypeKey)
				.Any(r => Convert.ToInt32(Store.GetValue(r, "ProcessStateKey")) == ProcessState.ProcessStateKey);
		}

		/// <summary>
		/// The status checks of the current milestone, one row each (columns gcStatus, gcTitle,
		/// gcItemDescription, gcItemStatus, gcType, gcKey, gcDPDesc, gcProcessStateKey, gcAssignedTo,
		/// gcDueDate, gcSop, gcInspRevType, gcSeriesNum, gcIsPartial): the failed ones, or all with bShowAll.
		/// </summary>
		public void CheckApplicationStatus(bool bShowAll, ref DataTable dtStatus, ArrayList caseStatusCodes)
		{
			dtStatus = new DataTable("Status");
			foreach (string c in new[] { "Status", "Title", "ItemDescription", "ItemStatus", "Type", "Key", "DPDesc", "ProcessStateKey", "AssignedTo", "DueDate", "Sop", "InspRevType", "SeriesNum", "IsPartial" })
				dtStatus.Columns.Add("gc" + c, typeof(string));
			if (!IsCurrentMilestoneValid())
			{
				dtStatus.Rows.Add("Failed", "Milestone", "The milestone " + ProcessState.Code + " is not one of the application type's process.", "Failed", "Formula", "0", "", "1", "", "", "", "", "", "");
				return;
			}
			foreach (IProcessStateStatusCheck check in ProcessState.ProcessStateStatusChecks)
			{
				if (!check.IsEffective || AddActivityRows(check, bShowAll, dtStatus)) continue;
				bool passed = Passes(check);
				if (passed && !bShowAll) continue;
				string status = passed ? "Successful" : "Failed";
				string key = check.ProcessStateStatusCheckKey.ToString();
				if (check.CheckType == PlanStatusCheckType.RequiredField)
				{
					if (!passed) dtStatus.Rows.Add(status, check.Title, check.Description, "Required", "Required", "0", "", key, "", "", "", "", "", "");
				}
				else
					dtStatus.Rows.Add(status, check.Title, check.Description, status, "Formula", "0", "", key, "", "", "", "", "", "");
			}
		}

		/// <summary>The supervisors' approvals to move the application on from its milestone (a status check's handler).</summary>
		public ICollection SupervisorApprovals
		{
			get
			{
				return Store.Table("SupervisorApproval").Where(a => Convert.ToInt32(Store.GetValue(a, "PlanningApplicationKey")) == PlanningApplicationKey
					&& Convert.ToInt32(Store.GetPath(a, "MilestoneFrom.ProcessStateKey")) == ProcessState.ProcessStateKey).ToList();
			}
		}

		/// <summary>The failed checks of the current milestone.</summary>
		private DataRowCollection Failures()
		{
			DataTable dt = null;
			CheckApplicationStatus(false, ref dt, new ArrayList());
			return dt.Rows;
		}

		private bool HasStatusChecks()
		{
			return ProcessState.ProcessStateStatusChecks.Cast<IProcessStateStatusCheck>().Any(c => c.IsEffective);
		}

		/// <summary>A required field holds a value; a formula's handler names what the application must have.</summary>
		private bool Passes(IProcessStateStatusCheck check)
		{
			if (check.CheckType == PlanStatusCheckType.RequiredField)
			{
				object v = Store.GetPath(this, check.FieldPath);
				return v != null && Convert.ToString(v).Trim().Length > 0 && !(v is int && (int)v == 0);
			}
			object items = Store.GetPath(this, check.CheckFormula.Handler ?? "");
			return items is ICollection && ((ICollection)items).Count > 0;
		}

		/// <summary>Puts the application at the milestone, with the milestone's status when it has one.</summary>
		private void MoveTo(IApplicationProcessState state, string comments)
		{
			string fromStatus = PlanApplicationStatus.Code, fromState = ProcessState.Code;
			Store.CopyInto(state, ProcessState);
			if (!string.IsNullOrEmpty(state.PlanApplicationStatus.Code))
			{
				PlanApplicationStatus.Code = state.PlanApplicationStatus.Code;
				PlanApplicationStatus.LoadByID();
			}
			StatusLog log = new StatusLog { User = User, Comments = comments };
			WriteLog(log, fromStatus, fromState);
		}

		private Result WriteLog(IStatusLog log, string fromStatus, string fromState)
		{
			log.PlanningApplicationKey = PlanningApplicationKey;
			log.StatusFrom = fromStatus;
			log.StatusTo = PlanApplicationStatus.Code;
			log.MilestoneFrom = fromState;
			log.MilestoneTo = ProcessState.Code;
			log.DateChanged = ServerApplication.GetDateNow();
			log.UserName = User == null ? "" : User.UserName;
			return log.Save();
		}

		/// <summary>
		/// Saves the milestone and status the user set (the milestone by its code in the type's
		/// process, else by its key; the status by its code) and logs the change.
		/// </summary>
		public Result UpdateProcessState(IStatusLog log)
		{
			PlanningApplication stored = new PlanningApplication { User = User, PlanningApplicationKey = PlanningApplicationKey };
			Result r = stored.LoadByKey();
			if (!r.IsSuccess || r.IsNoDataFound) return new Result(1, ResultSeverity.Error, "The application is not found.");
			r = SetMilestoneAndStatus(this, ProcessState.Code, ProcessState.ProcessStateKey, PlanApplicationStatus.Code);
			if (!r.IsSuccess) return r;
			r = Save();
			return r.IsSuccess ? WriteLog(log, stored.PlanApplicationStatus.Code, stored.ProcessState.Code) : r;
		}

		/// <summary>
		/// Gives each application the milestone (unless statusOnly) and the status of this one, where
		/// they are set, and logs each change with the log's comments.
		/// </summary>
		public Result UpdateStatusMilestoneForMultipleApplications(ArrayList keys, IStatusLog log, bool statusOnly)
		{
			Result r = Result.Success;
			foreach (object key in keys)
			{
				PlanningApplication app = new PlanningApplication { User = User, PlanningApplicationKey = Convert.ToInt32(key) };
				Result l = app.LoadByKey();
				if (!l.IsSuccess || l.IsNoDataFound) continue;
				string fromStatus = app.PlanApplicationStatus.Code, fromState = app.ProcessState.Code;
				Result s = SetMilestoneAndStatus(app, statusOnly ? "" : ProcessState.Code, 0, PlanApplicationStatus.Code);
				if (s.IsSuccess) s = app.Save();
				if (s.IsSuccess) s = app.WriteLog(new StatusLog { User = User, Comments = log.Comments }, fromStatus, fromState);
				else s = new Result(s.Code, s.Severity, app.ApplicationNumber + ": " + s.Description);
				r += s;
			}
			return r;
		}

		private static Result SetMilestoneAndStatus(PlanningApplication app, string stateCode, int stateKey, string statusCode)
		{
			if (!string.IsNullOrEmpty(stateCode) || stateKey > 1)
			{
				ApplicationProcessState state = new ApplicationProcessState { User = app.User, Code = stateCode ?? "", ProcessStateKey = stateKey };
				state.ApplicationType.ApplicationTypeKey = app.ApplicationType.ApplicationTypeKey;
				Result r = string.IsNullOrEmpty(stateCode) ? state.LoadByKey() : state.LoadByID();
				if (!r.IsSuccess || r.IsNoDataFound)
					return new Result(1, ResultSeverity.Error, "Invalid Milestone: " + stateCode + " is not a milestone of the application type " + app.ApplicationType.ApplicationType + ".");
				Store.CopyInto(state, app.ProcessState);
				if (string.IsNullOrEmpty(statusCode)) statusCode = state.PlanApplicationStatus.Code; // none chosen: the milestone's own
			}
			if (!string.IsNullOrEmpty(statusCode))
			{
				app.PlanApplicationStatus.Code = statusCode;
				Result r = app.PlanApplicationStatus.LoadByID();
				if (!r.IsSuccess || r.IsNoDataFound) return new Result(1, ResultSeverity.Error, "Invalid Status Code: " + statusCode);
			}
			return Result.Success;
		}
	}

	public partial interface IStatusCode
	{
		DateTime EffectiveDate { get; set; }
		DateTime ExpireDate { get; set; }
	}

	public partial class StatusCode
	{
		public DateTime EffectiveDate { get; set; }
		public DateTime ExpireDate { get; set; }
	}

	/// <summary>A status code that applications of a type may have.</summary>
	public partial interface IStatusCodeLink : IComponent
	{
		IStatusCode StatusCode { get; set; }
		IApplicationType PlanTypeKey { get; set; }
	}

	[Serializable]
	public partial class StatusCodeLink : Component, IStatusCodeLink
	{
		public int StatusCodeLinkKey { get; set; }
		public IStatusCode StatusCode { get; set; } = new StatusCode();
		public IApplicationType PlanTypeKey { get; set; } = new ApplicationType();
	}

	public partial interface IStatusCodeLinkCollection : IComponentCollection { }

	[Serializable]
	public partial class StatusCodeLinkCollection : ComponentCollection<IStatusCodeLink>, IStatusCodeLinkCollection
	{
		public override Result Load()
		{
			Clear();
			AddRange(Store.Find("StatusCodeLink", Where).Select(r => { StatusCodeLink l = new StatusCodeLink(); Store.CopyInto(r, l); return (IStatusCodeLink)l; }));
			return Count == 0 ? Result.NoDataFound : Result.Success;
		}
	}

	public partial interface IProcessState
	{
		int Sequence { get; set; }
		string Comments { get; set; }
		bool IsCompletedProcessState { get; set; }
		bool TransferRequiresApproval { get; set; }
		IApplicationType ApplicationType { get; set; }
		IStatusCode PlanApplicationStatus { get; set; }
		IProcessStateStatusCheckCollection ProcessStateStatusChecks { get; }
	}

	/// <summary>A milestone, kept in the code table ApplicationProcessState.</summary>
	public partial class ProcessState
	{
		protected override string TableName { get { return "ApplicationProcessState"; } }
		protected override string KeyField { get { return "ProcessStateKey"; } }

		public int Sequence { get; set; }
		public string Comments { get; set; }
		public bool IsCompletedProcessState { get; set; }
		public bool TransferRequiresApproval { get; set; }
		public IApplicationType ApplicationType { get; set; } = new ApplicationType();
		public IStatusCode PlanApplicationStatus { get; set; } = new StatusCode();

		/// <summary>The status checks of the milestone.</summary>
		public IProcessStateStatusCheckCollection ProcessStateStatusChecks
		{
			get
			{
				ProcessStateStatusCheckCollection checks = new ProcessStateStatusCheckCollection { ProcessState = ProcessStateKey };
				checks.Load();
				return checks;
			}
		}
	}

	/// <summary>A milestone of an application type's process.</summary>
	public partial interface IApplicationProcessState : IProcessState { }

	[Serializable]
	public partial class ApplicationProcessState : ProcessState, IApplicationProcessState
	{
		/// <summary>The milestones of the type's process (all of them for no type).</summary>
		internal static System.Collections.Generic.IEnumerable<object> OfType(int applicationTypeKey)
		{
			return Store.Table("ApplicationProcessState").Where(r => applicationTypeKey <= 1
				|| Convert.ToInt32(Store.GetPath(r, "ApplicationType.ApplicationTypeKey")) == applicationTypeKey);
		}

		/// <summary>Finds the milestone by its code in the process of its application type.</summary>
		public override Result LoadByID()
		{
			object row = OfType(ApplicationType.ApplicationTypeKey).FirstOrDefault(r => string.Equals(Convert.ToString(Store.GetValue(r, "Code")), (Code ?? "").Trim(), StringComparison.OrdinalIgnoreCase));
			if (row != null) Store.CopyInto(row, this);
			return Loaded(row != null);
		}
	}

	/// <summary>The formula a status check runs: Handler names the application's collection that must not be empty.</summary>
	public partial interface IStatusCheckFormula
	{
		int HandlerKey { get; set; }
		string Handler { get; set; }
	}

	[Serializable]
	public partial class StatusCheckFormula : IStatusCheckFormula
	{
		public int HandlerKey { get; set; }
		public string Handler { get; set; }
	}

	public partial interface IProcessStateCaseStatusCheck
	{
		string CaseInfoStatus { get; set; }
	}

	/// <summary>What a milestone's check needs of the application: a required field or a formula.</summary>
	public partial interface IProcessStateStatusCheck : IComponent
	{
		int ProcessStateStatusCheckKey { get; set; }
		int ProcessState { get; set; }
		PlanStatusCheckType CheckType { get; set; }
		bool IsEffective { get; set; }
		string Title { get; set; }
		string Description { get; set; }
		string FieldPath { get; set; }
		IStatusCheckFormula CheckFormula { get; set; }
		System.Collections.Generic.List<IProcessStateCaseStatusCheck> ProcessStateCaseStatusChecks { get; }
	}

	[Serializable]
	public partial class ProcessStateStatusCheck : Component, IProcessStateStatusCheck
	{
		public int ProcessStateStatusCheckKey { get; set; }
		public int ProcessState { get; set; }
		public PlanStatusCheckType CheckType { get; set; }
		public bool IsEffective { get; set; } = true;
		public string Title { get; set; }
		public string Description { get; set; }
		public string FieldPath { get; set; }
		public IStatusCheckFormula CheckFormula { get; set; } = new StatusCheckFormula();
		public System.Collections.Generic.List<IProcessStateCaseStatusCheck> ProcessStateCaseStatusChecks { get; } = new System.Collections.Generic.List<IProcessStateCaseStatusCheck>();
	}

	public partial interface IProcessStateStatusCheckCollection : IComponentCollection
	{
		int ProcessState { get; set; }
	}

	[Serializable]
	public partial class ProcessStateStatusCheckCollection : ComponentCollection<IProcessStateStatusCheck>, IProcessStateStatusCheckCollection
	{
		/// <summary>The milestone whose checks Load finds.</summary>
		public int ProcessState { get; set; }

		public override Result Load()
		{
			Where = new DBOperativeCollection();
			Where.Add(new IDOperativeByCommonID("CDR.Planning", "ProcessStateStatusCheck.ProcessState", ComparisonOperator.Equal, ProcessState));
			Clear();
			foreach (object row in Store.Find("ProcessStateStatusCheck", Where))
			{
				ProcessStateStatusCheck check = new ProcessStateStatusCheck();
				Store.CopyInto(row, check);
				Add(check);
			}
			return Count == 0 ? Result.NoDataFound : Result.Success;
		}
	}

	/// <summary>A change of an application's status and milestone, with the user's comments.</summary>
	public partial interface IStatusLog : IComponent
	{
		int PlanningApplicationKey { get; set; }
		string Comments { get; set; }
		string StatusFrom { get; set; }
		string StatusTo { get; set; }
		string MilestoneFrom { get; set; }
		string MilestoneTo { get; set; }
		DateTime DateChanged { get; set; }
		string UserName { get; set; }
	}

	[Serializable]
	public partial class StatusLog : Component, IStatusLog
	{
		public int StatusLogKey { get; set; }
		public int PlanningApplicationKey { get; set; }
		public string Comments { get; set; }
		public string StatusFrom { get; set; }
		public string StatusTo { get; set; }
		public string MilestoneFrom { get; set; }
		public string MilestoneTo { get; set; }
		public DateTime DateChanged { get; set; }
		public string UserName { get; set; }
	}

	/// <summary>A supervisor's approval to move an application on from a milestone that holds it.</summary>
	public partial interface ISupervisorApproval : IComponent
	{
		int SupervisorApprovalKey { get; set; }
		int PlanningApplicationKey { get; set; }
		IProcessState MilestoneFrom { get; set; }
		IProcessState MilestoneTo { get; set; }
		IAccessUser Supervisor { get; set; }
		string SupervisorName { get; set; }
		DateTime DateApproved { get; set; }
	}

	[Serializable]
	public partial class SupervisorApproval : Component, ISupervisorApproval
	{
		public int SupervisorApprovalKey { get; set; }
		public int PlanningApplicationKey { get; set; }
		public IProcessState MilestoneFrom { get; set; } = new ProcessState();
		public IProcessState MilestoneTo { get; set; } = new ProcessState();
		public IAccessUser Supervisor { get; set; } = new AccessUser();
		public string SupervisorName { get; set; }
		public DateTime DateApproved { get; set; }
	}
}
