using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Planning
{
	public partial interface IPlanningApplication
	{
		/// <summary>The application's name (Change Application Information).</summary>
		string ApplicationName { get; set; }
		Result UpdateApplication();
		Result UpdateMultipleApplications(ref ArrayList keys);
	}

	public partial class PlanningApplication
	{
		public string ApplicationName { get; set; } = "";

		/// <summary>
		/// Saves the application information: the codes must be known, and a field that a constraint
		/// of the milestone makes display-only (or hides) can't change, one it makes mandatory can't be empty.
		/// </summary>
		public Result UpdateApplication()
		{
			PlanningApplication stored = new PlanningApplication { User = User, PlanningApplicationKey = PlanningApplicationKey };
			Result r = stored.LoadByKey();
			if (!r.IsSuccess || r.IsNoDataFound) return new Result(1, ResultSeverity.Error, "The application is not found.");
			r = Check("Work Type", WorkType.Code, stored.WorkType.Code, CDRConstraintControlEnum.MaximumWorkType)
				+ Check("Occupancy Type", OccupancyType.Code, stored.OccupancyType.Code, CDRConstraintControlEnum.MaximumOccupancyType)
				+ Check("Priority", Priority.Code, stored.Priority.Code, CDRConstraintControlEnum.IntakePriorityScore)
				+ Check("Description of Work", Comments, stored.Comments, CDRConstraintControlEnum.DescriptionOfWorkCondition);
			if (!r.IsSuccess) return r;
			if (!Known(WorkType, WorkType.Code)) return Invalid("Work Type", WorkType.Code);
			if (!Known(OccupancyType, OccupancyType.Code)) return Invalid("Occupancy Type", OccupancyType.Code);
			if (!Known(Priority, Priority.Code)) return Invalid("Priority", Priority.Code);
			return Save();
		}

		private Result Check(string field, string value, string old, CDRConstraintControlEnum control)
		{
			CDRConstraintsEnum setting = Constraint.At(ProcessState.ProcessStateKey, control);
			bool changed = !string.Equals((value ?? "").Trim(), (old ?? "").Trim(), StringComparison.OrdinalIgnoreCase);
			if (changed && (setting == CDRConstraintsEnum.DisplayOnly || setting == CDRConstraintsEnum.Restrict))
				return new Result(1, ResultSeverity.Error, "The " + field + " can't be changed at the milestone " + ProcessState.Code + ".");
			if (setting == CDRConstraintsEnum.Mandatory && (value ?? "").Trim().Length == 0)
				return new Result(1, ResultSeverity.Error, "The " + field + " is required at the milestone " + ProcessState.Code + ".");
			return Result.Success;
		}

		/// <summary>An empty code, or one of its code table (then the component gets its description).</summary>
		private static bool Known(IComponent code, string value)
		{
			if ((value ?? "").Trim().Length == 0) return true;
			Result r = code.LoadByID();
			return r.IsSuccess && !r.IsNoDataFound;
		}

		private static Result Invalid(string field, string code)
		{
			return new Result(1, ResultSeverity.Error, "Invalid " + field + ": " + code);
		}

		/// <summary>
		/// Gives each application the information set on this one (the fields left empty stay as
		/// they are) and saves it. The keys left are those of the applications that could not take
		/// it (a work or occupancy type their type does not allow, or a constraint).
		/// </summary>
		public Result UpdateMultipleApplications(ref ArrayList keys)
		{
			ArrayList failed = new ArrayList();
			foreach (object key in keys)
			{
				PlanningApplication app = new PlanningApplication { User = User, PlanningApplicationKey = Convert.ToInt32(key) };
				Result r = app.LoadByKey();
				if (!r.IsSuccess || r.IsNoDataFound) { failed.Add(key); continue; }
				if (WorkType.Code.Trim().Length > 0) app.WorkType.Code = WorkType.Code;
				if (OccupancyType.Code.Trim().Length > 0) app.OccupancyType.Code = OccupancyType.Code;
				if (Priority.Code.Trim().Length > 0) app.Priority.Code = Priority.Code;
				if (Comments.Trim().Length > 0) app.Comments = Comments;
				bool valid = (app.WorkType.Code.Trim().Length == 0 || CDRUtils.ValidateFilterCode(CDRProductFamily.Planning, CDRFilterCodeGroupType.AppTypeWorkType, app.ApplicationType.ApplicationType, app.WorkType.Code, User))
					&& (app.OccupancyType.Code.Trim().Length == 0 || app.WorkType.Code.Trim().Length == 0
						|| CDRUtils.ValidateAppTypeWorkTypeOccTypeFilterCode(CDRProductFamily.Planning, app.ApplicationType.ApplicationType, app.WorkType.Code, app.OccupancyType.Code, User));
				if (!valid || !app.UpdateApplication().IsSuccess) failed.Add(key);
			}
			keys = failed;
			return Result.Success;
		}
	}
}
