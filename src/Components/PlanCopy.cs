using System;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.CDR.Planning
{
	/// <summary>
	/// Where a plan copy is: checked in (at the office; ready to be checked out, as a new copy is),
	/// with a reviewer, assigned to the applicant, or out with an outsource.
	/// </summary>
	public enum CopyStatus
	{
		CheckedIn = 0, Initial = CheckedIn, _READY = CheckedIn, Checkout = CheckedIn,
		Reviewer = 1,
		Applicant = 2, _ASSIGNED = Applicant,
		OutSource = 3
	}

	/// <summary>A plan copy of a planning application: its number, id, version and type, where it is and since when.</summary>
	public partial interface IPlanCopy
	{
		IPlanningApplication PlanningApplication { get; set; }
		int PlanningApplicationKey { get; set; }
		int CopyNumber { get; set; }
		string CopyId { get; set; }
		string Version { get; set; }
		IPlanCopyType PlanCopyType { get; set; }
		CopyStatus CopyStatus { get; set; }
		DateTime CopyStatusDateTime { get; set; }
		IPlanCopyLocation CurrentLocation { get; set; }
		DateTime CurrentLocationDateTime { get; set; }
		/// <summary>The comments the next change writes into the copy's log.</summary>
		string LogComments { get; set; }
		Result Add();
		Result UpdateCopy();
		Result DeletePlanCopy();
		Result CheckInCopy();
		Result CheckOutToApplicant();
		Result CheckOutToOutsource();
	}

	public partial class PlanCopy
	{
		[NonSerialized] private IPlanningApplication application;
		private IPlanCopyType planCopyType = new PlanCopyType();
		private IPlanCopyLocation currentLocation = new PlanCopyLocation();

		public IPlanningApplication PlanningApplication
		{
			get { return application; }
			set { application = value; PlanningApplicationKey = value == null ? 0 : value.PlanningApplicationKey; }
		}
		public int PlanningApplicationKey { get; set; }
		public int CopyNumber { get; set; }
		public string CopyId { get; set; } = "";
		public string Version { get; set; } = "";
		/// <summary>A copy keeps its own type and location: setting them takes a copy of the ones given.</summary>
		public IPlanCopyType PlanCopyType { get { return planCopyType; } set { planCopyType = value == null ? new PlanCopyType() : (IPlanCopyType)Store.DeepCopy(value); } }
		public CopyStatus CopyStatus { get; set; }
		public DateTime CopyStatusDateTime { get; set; }
		public IPlanCopyLocation CurrentLocation { get { return currentLocation; } set { currentLocation = value == null ? new PlanCopyLocation() : (IPlanCopyLocation)Store.DeepCopy(value); } }
		public DateTime CurrentLocationDateTime { get; set; }
		public string LogComments { get; set; } = "";

		/// <summary>The status as the screens show it.</summary>
		public string CopyStatusText
		{
			get { return CopyStatus == CopyStatus.CheckedIn ? "Checked In" : CopyStatus == CopyStatus.Applicant ? "Applicant" : CopyStatus == CopyStatus.OutSource ? "Outsource" : "Reviewer"; }
		}

		/// <summary>Keeps a new copy (checked in, where it was given) and logs it.</summary>
		public Result Add()
		{
			PlanCopyKey = 0;
			return Keep("Added");
		}

		/// <summary>Keeps the changed number, id, version, type and location of a copy, and logs them.</summary>
		public Result UpdateCopy()
		{
			return HasKey ? Keep("Updated") : Result.NoDataFound;
		}

		public Result CheckInCopy() { return Move(CopyStatus.CheckedIn, "Checked in"); }
		public Result CheckOutToApplicant() { return Move(CopyStatus.Applicant, "Checked out to applicant"); }
		public Result CheckOutToOutsource() { return Move(CopyStatus.OutSource, "Checked out to outsource"); }

		/// <summary>Deletes the copy; its log keeps the deletion.</summary>
		public Result DeletePlanCopy()
		{
			Result r = Delete();
			if (!r.IsSuccess || r.IsNoDataFound) return r;
			PlanCopyLog.Write(this, "Deleted");
			SyncApplication();
			return r;
		}

		private Result Move(CopyStatus status, string action)
		{
			if (!HasKey) return Result.NoDataFound;
			CopyStatus was = CopyStatus;
			CopyStatus = status;
			Result r = Keep(action);
			if (!r.IsSuccess) CopyStatus = was;
			return r;
		}

		/// <summary>Checks the copy's type and location against the code tables, saves it and logs the change.</summary>
		private Result Keep(string action)
		{
			string type = (PlanCopyType.Code ?? "").Trim(), location = (CurrentLocation.Code ?? "").Trim();
			if (type.Length > 0 && PlanCopyType.LoadByID().IsNoDataFound)
				return new Result(3010, ResultSeverity.Error, "The plan copy type " + type + " is not a plan copy type.");
			if (location.Length > 0 && CurrentLocation.LoadByID().IsNoDataFound)
				return new Result(3011, ResultSeverity.Error, "The location " + location + " is not a plan copy location or reviewer.");
			if (CopyStatusDateTime == DateTime.MinValue) CopyStatusDateTime = DateTime.Now;
			Result r = Save();
			if (!r.IsSuccess) return r;
			PlanCopyLog.Write(this, action);
			LogComments = "";
			SyncApplication();
			return r;
		}

		/// <summary>The stored application lists its copies as they are now kept.</summary>
		private void SyncApplication()
		{
			PlanningApplication app = new PlanningApplication { PlanningApplicationKey = PlanningApplicationKey };
			Result found = PlanningApplicationKey == 0 ? Result.NoDataFound : app.LoadByKey();
			if (!found.IsSuccess || found.IsNoDataFound) return;
			PlanCopyCollection copies = (PlanCopyCollection)app.PlanCopies;
			copies.PlanningApplication = PlanningApplicationKey;
			copies.Load();
			Store.Save("PlanningApplication", "PlanningApplicationKey", app);
		}
	}

	public partial interface IPlanCopyCollection
	{
		/// <summary>The key of the application whose copies Load finds.</summary>
		int PlanningApplication { get; set; }
		new Result Clear();
	}

	public partial class PlanCopyCollection
	{
		public int PlanningApplication { get; set; }

		public override Result Load()
		{
			Where = new DBOperativeCollection();
			Where.Add(new IDOperativeByCommonID("CDR.Planning", "PlanCopy.PlanningApplicationKey", ComparisonOperator.Equal, PlanningApplication));
			Result r = base.Load();
			Sort((a, b) => a.CopyNumber.CompareTo(b.CopyNumber));
			return r;
		}
	}

	/// <summary>A plan copy type of the code tables (full set, landscape, revision...).</summary>
	public partial interface IPlanCopyType : IComponent
	{
		string Code { get; set; }
		string Description { get; set; }
	}

	[Serializable]
	public partial class PlanCopyType : Component, IPlanCopyType
	{
		public int PlanCopyTypeKey { get; set; }
		public string Code { get; set; } = "";
		public string Description { get; set; } = "";
		public override string ToString() { return Code; }
	}

	/// <summary>Where plan copies are kept: an office location, or a reviewer, who holds a single plan.</summary>
	public partial interface IPlanCopyLocation : IComponent
	{
		string Code { get; set; }
		string Description { get; set; }
		bool IsSinglePlan { get; set; }
	}

	[Serializable]
	public partial class PlanCopyLocation : Component, IPlanCopyLocation
	{
		public int PlanCopyLocationKey { get; set; }
		public string Code { get; set; } = "";
		public string Description { get; set; } = "";
		public bool IsSinglePlan { get; set; }
		public override string ToString() { return Code; }
	}

	/// <summary>One change of a plan copy: what was done, when, by whom, its status and location then, and the comments.</summary>
	public partial interface IPlanCopyLog : IComponent
	{
		int PlanCopy { get; set; }
	}

	[Serializable]
	public partial class PlanCopyLog : Component, IPlanCopyLog
	{
		public int PlanCopyLogKey { get; set; }
		public int PlanCopy { get; set; }
		public int CopyNumber { get; set; }
		public string Action { get; set; }
		public DateTime LogDateTime { get; set; }
		public string UserName { get; set; }
		public string CopyStatus { get; set; }
		public DateTime CopyStatusDateTime { get; set; }
		public string Location { get; set; }
		public string Comments { get; set; }

		internal static void Write(PlanCopy copy, string action)
		{
			new PlanCopyLog
			{
				PlanCopy = copy.PlanCopyKey, CopyNumber = copy.CopyNumber, Action = action, LogDateTime = DateTime.Now,
				UserName = copy.User == null ? new UserContext().UserName : copy.User.UserName,
				CopyStatus = copy.CopyStatusText, CopyStatusDateTime = copy.CopyStatusDateTime,
				Location = copy.CurrentLocation.Code, Comments = copy.LogComments
			}.Save();
		}
	}

	public partial interface IPlanCopyLogCollection : IComponentCollection
	{
		/// <summary>The key of the plan copy whose log Load finds.</summary>
		int PlanCopy { get; set; }
	}

	[Serializable]
	public partial class PlanCopyLogCollection : ComponentCollection<IPlanCopyLog>, IPlanCopyLogCollection
	{
		public int PlanCopy { get; set; }

		public override Result Load()
		{
			Where = new DBOperativeCollection();
			Where.Add(new IDOperativeByCommonID("CDR.Planning", "PlanCopyLog.PlanCopy", ComparisonOperator.Equal, PlanCopy));
			return base.Load();
		}
	}
}
