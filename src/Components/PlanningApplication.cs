/*
 * Declares the planning application component and the small code-table and child components it
 * refers to. PlanningApplication starts with an empty instance of each referenced code (type, work
 * type, priority, status, process state), so those getters return null only after a setter is
 * given null. Its three child collections (applicants, sites, plan copies) are created once and
 * exposed without setters. IDField names ApplicationNumber, and the application is loaded by
 * number through LoadByID after only that field is set, or by PlanningApplicationKey through
 * LoadByKey.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Planning
{
	/// <summary>A planning application: found by its key or its number, kept with its applicants, sites and plan copies.</summary>
	public partial interface IPlanningApplication : IComponent
	{
		int PlanningApplicationKey { get; set; }
		string ApplicationNumber { get; set; }
		IApplicationType ApplicationType { get; set; }
		IWorkType WorkType { get; set; }
		IPriority Priority { get; set; }
		IStatusCode PlanApplicationStatus { get; set; }
		IProcessState ProcessState { get; set; }
		IApplicantCollection Applicants { get; }
		IAssociatedPropertyCollection AssociatedProperties { get; }
		/// <summary>
		/// Returns the application's own collection instance, not a fresh query.
		/// </summary>
		IPlanCopyCollection PlanCopies { get; }
	}

	[Serializable]
	public partial class PlanningApplication : Component, IPlanningApplication
	{
		/// <summary>
		/// Empty defaults let callers read a code's fields without a null check. The setters below
		/// replace the instance and accept null.
		/// </summary>
		private IApplicationType applicationType = new ApplicationType();
		private IWorkType workType = new WorkType();
		private IPriority priority = new Priority();
		private IStatusCode status = new StatusCode();
		private IProcessState processState = new ProcessState();
		private readonly ApplicantCollection applicants = new ApplicantCollection();
		private readonly AssociatedPropertyCollection associatedProperties = new AssociatedPropertyCollection();
		/// <summary>
		/// Filled in place by the plan-copy sync, which sets this collection's PlanningApplication
		/// key, loads it and then saves the application.
		/// </summary>
		private readonly PlanCopyCollection planCopies = new PlanCopyCollection();

		/// <summary>
		/// Makes ApplicationNumber the identifying field, which is why setting only the number and
		/// calling LoadByID finds an application.
		/// </summary>
		protected override string IDField { get { return "ApplicationNumber"; } }

		/// <summary>
		/// Zero means not yet stored. Lookups elsewhere treat a positive key as a found
		/// application.
		/// </summary>
		public int PlanningApplicationKey { get; set; }
		/// <summary>
		/// Unlike the Code properties below, this has no default and starts as null.
		/// </summary>
		public string ApplicationNumber { get; set; }
		public IApplicationType ApplicationType { get { return applicationType; } set { applicationType = value; } }
		public IWorkType WorkType { get { return workType; } set { workType = value; } }
		public IPriority Priority { get { return priority; } set { priority = value; } }
		public IStatusCode PlanApplicationStatus { get { return status; } set { status = value; } }
		public IProcessState ProcessState { get { return processState; } set { processState = value; } }
		public IApplicantCollection Applicants { get { return applicants; } }
		public IAssociatedPropertyCollection AssociatedProperties { get { return associatedProperties; } }
		public IPlanCopyCollection PlanCopies { get { return planCopies; } }
	}

	/// <summary>A status code of planning applications.</summary>
	public partial interface IStatusCode : IComponent
	{
		string Code { get; set; }
		string Description { get; set; }
	}

	[Serializable]
	public partial class StatusCode : Component, IStatusCode
	{
		public int StatusCodeKey { get; set; }
		/// <summary>
		/// Code defaults to an empty string, but Description starts as null.
		/// </summary>
		public string Code { get; set; } = "";
		public string Description { get; set; }
	}

	/// <summary>A process state (milestone) of planning applications.</summary>
	public partial interface IProcessState : IComponent
	{
		/// <summary>
		/// Constraint collections filter on this key as a milestone.
		/// </summary>
		int ProcessStateKey { get; set; }
		string Code { get; set; }
		string Description { get; set; }
	}

	[Serializable]
	public partial class ProcessState : Component, IProcessState
	{
		public int ProcessStateKey { get; set; }
		public string Code { get; set; } = "";
		public string Description { get; set; }
	}

	/// <summary>An applicant of a planning application (its contact, type, primary or not).</summary>
	public partial interface IApplicant : IComponent
	{
		int ApplicantKey { get; set; }
		int PlanningApplicationKey { get; set; }
	}

	[Serializable]
	public partial class Applicant : Component, IApplicant
	{
		public int ApplicantKey { get; set; }
		/// <summary>
		/// Links the applicant to its application's key.
		/// </summary>
		public int PlanningApplicationKey { get; set; }
	}

	public partial interface IApplicantCollection : IComponentCollection { }

	[Serializable]
	public partial class ApplicantCollection : ComponentCollection<IApplicant>, IApplicantCollection { }

	/// <summary>A site (address, parcel, property) associated with a planning application.</summary>
	public partial interface IAssociatedProperty : IComponent
	{
		int AssociatedPropertyKey { get; set; }
	}

	[Serializable]
	public partial class AssociatedProperty : Component, IAssociatedProperty
	{
		public int AssociatedPropertyKey { get; set; }
	}

	public partial interface IAssociatedPropertyCollection : IComponentCollection { }

	[Serializable]
	public partial class AssociatedPropertyCollection : ComponentCollection<IAssociatedProperty>, IAssociatedPropertyCollection { }

	/// <summary>A plan copy of a planning application.</summary>
	public partial interface IPlanCopy : IComponent
	{
		/// <summary>
		/// Zero marks a new copy: Add resets it before saving, and UpdateCopy and the check-in or
		/// check-out moves return NoDataFound when no key is set.
		/// </summary>
		int PlanCopyKey { get; set; }
	}

	[Serializable]
	public partial class PlanCopy : Component, IPlanCopy
	{
		public int PlanCopyKey { get; set; }
	}

	public partial interface IPlanCopyCollection : IComponentCollection { }

	[Serializable]
	public partial class PlanCopyCollection : ComponentCollection<IPlanCopy>, IPlanCopyCollection { }
}
