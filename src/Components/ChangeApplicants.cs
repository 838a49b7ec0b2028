using System;
using System.Collections;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.CDR.Planning
{
	/// <summary>The applicant rules of the change applicants screens: applicants are kept with their application, changed and removed there.</summary>
	public partial interface IApplicant
	{
		/// <summary>Saves the applicant in its application.</summary>
		Result UpdateApplicant();
		/// <summary>Removes the applicant from its application.</summary>
		Result DeleteApplicant();
	}

	public partial class Applicant
	{
		/// <summary>A new applicant belongs to a new application until it is given its own.</summary>
		public Applicant() { CommonApplication = new PlanningApplication(); }

		/// <summary>The applicant of that key in its application (the one it belongs to, else the first stored one that has it).</summary>
		public override Result LoadByKey()
		{
			// The application the applicant points to wins over its own key. A key of 0 or less
			// searches every stored application.
			int appKey = PlanningApplication != null && PlanningApplication.PlanningApplicationKey > 0 ? PlanningApplication.PlanningApplicationKey : PlanningApplicationKey;
			foreach (PlanningApplication app in Store.Find("PlanningApplication", null).OfType<PlanningApplication>().Where(x => appKey <= 0 || x.PlanningApplicationKey == appKey))
			{
				// Applicants are matched by key alone, so with no application given, the first
				// stored application holding that key wins.
				IApplicant found = app.Applicants.Cast<IApplicant>().FirstOrDefault(x => x.ApplicantKey == ApplicantKey);
				if (found == null) continue;
				// The stored values go over this object, and the object is then pointed at the
				// application it was found in, so a later save goes there.
				Store.CopyInto(found, this);
				PlanningApplication = app;
				PlanningApplicationKey = app.PlanningApplicationKey;
				return Result.Success;
			}
			return Result.NoDataFound;
		}

		/// <summary>
		/// A fresh copy of the stored application, chosen by the same rule as LoadByKey. Null when
		/// none is stored, which the callers turn into NoDataFound.
		/// </summary>
		private PlanningApplication StoredApplication()
		{
			PlanningApplication app = new PlanningApplication { PlanningApplicationKey = PlanningApplication != null ? PlanningApplication.PlanningApplicationKey : PlanningApplicationKey };
			return app.LoadByKey().IsSuccess ? app : null;
		}

		public Result UpdateApplicant()
		{
			PlanningApplication app = StoredApplication();
			return app == null ? Result.NoDataFound : app.SaveApplicant(this);
		}

		public Result DeleteApplicant()
		{
			PlanningApplication app = StoredApplication();
			return app == null ? Result.NoDataFound : app.RemoveApplicant(ApplicantKey);
		}
	}

	public partial interface IApplicantCollection
	{
		/// <summary>The primary applicant; NoDataFound when there is none.</summary>
		Result GetPrimaryApplicant(out IApplicant applicant);
	}

	public partial class ApplicantCollection
	{
		public Result GetPrimaryApplicant(out IApplicant applicant)
		{
			// The first flagged applicant is taken; any others flagged primary are ignored.
			applicant = this.FirstOrDefault(a => a.IsPrimaryApplicant);
			return applicant == null ? Result.NoDataFound : Result.Success;
		}
	}

	public partial interface IPlanningApplicationCollection
	{
		Result Clear();
		/// <summary>Adds a copy of the applicant to each application; the ones where it can't be added go to failed.</summary>
		Result AddApplicantToAll(IApplicant applicant, ISupervisorApproval approval, BillingAccountChangeTransferType transfer, ref IPlanningApplicationCollection failed);
	}

	public partial class PlanningApplicationCollection
	{
		public Result AddApplicantToAll(IApplicant applicant, ISupervisorApproval approval, BillingAccountChangeTransferType transfer, ref IPlanningApplicationCollection failed)
		{
			foreach (IPlanningApplication app in this)
			{
				// Each application gets its own deep copy with key 0, so SaveApplicant adds it
				// under a new key rather than replacing an applicant that shares the original's
				// key.
				IApplicant copy = (IApplicant)Store.DeepCopy(applicant);
				copy.ApplicantKey = 0;
				// A failed save only adds the application to failed, which must not be null. The
				// loop goes on, and the result is Success either way.
				if (!((PlanningApplication)app).SaveApplicant(copy).IsSuccess) failed.Add(app);
			}
			return Result.Success;
		}
	}
}
