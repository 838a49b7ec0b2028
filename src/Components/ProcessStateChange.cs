using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Planning
{
	public partial interface IPlanningApplication
	{
		Result ChangeProcessState(IProcessState state, string reason, string comments);
	}

	public partial class PlanningApplication
	{
		/// <summary>Moves the application to the process state and keeps the change in its process state log.</summary>
		public Result ChangeProcessState(IProcessState state, string reason, string comments)
		{
			ProcessStateLog log = new ProcessStateLog
			{
				PlanningApplicationKey = PlanningApplicationKey,
				FromState = ProcessState.Code,
				ToState = state.Code,
				Reason = reason ?? "",
				Comments = comments ?? "",
				ChangedBy = User == null ? "" : User.UserName,
				ChangedDateTime = ServerApplication.GetDateNow()
			};
			ProcessState = (IProcessState)Welririx.Core.Data.Store.DeepCopy(state);
			Result r = Save();
			return r.IsSuccess ? r + log.Save() : r;
		}
	}

	/// <summary>One change of an application's process state: from, to, why, by whom and when.</summary>
	[Serializable]
	public partial class ProcessStateLog : Component
	{
		public int ProcessStateLogKey { get; set; }
		public int PlanningApplicationKey { get; set; }
		public string FromState { get; set; }
		public string ToState { get; set; }
		public string Reason { get; set; }
		public string Comments { get; set; }
		public string ChangedBy { get; set; }
		public DateTime ChangedDateTime { get; set; }
	}
}
