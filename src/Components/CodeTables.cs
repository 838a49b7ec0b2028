using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Planning
{
	/// <summary>A planning application type of the code tables, found by its code.</summary>
	public partial interface IApplicationType : IComponent
	{
		int ApplicationTypeKey { get; set; }
		string ApplicationType { get; set; }
		string Description { get; set; }
	}

	[Serializable]
	public partial class ApplicationType : Component, IApplicationType
	{
		protected override string IDField { get { return "ApplicationType"; } }
		public int ApplicationTypeKey { get; set; }
		string IApplicationType.ApplicationType { get { return Code; } set { Code = value; } }
		public string Code { get; set; } = "";
		public string Description { get; set; }
	}

	/// <summary>A work type of the code tables, found by its code.</summary>
	public partial interface IWorkType : IComponent
	{
		string Code { get; set; }
		string Description { get; set; }
	}

	[Serializable]
	public partial class WorkType : Component, IWorkType
	{
		public int WorkTypeKey { get; set; }
		public string Code { get; set; } = "";
		public string Description { get; set; }
	}

	/// <summary>A priority of the code tables, found by its code.</summary>
	public partial interface IPriority : IComponent
	{
		string Code { get; set; }
		string Description { get; set; }
	}

	[Serializable]
	public partial class Priority : Component, IPriority
	{
		public int PriorityKey { get; set; }
		public string Code { get; set; } = "";
		public string Description { get; set; }
	}
}
