using System;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.CDR.Planning
{
	/// <summary>A kind of application detail (extra information a type of application asks for), with its access item and page extension class.</summary>
	public partial interface IApplicationDetailType : IComponent
	{
		int ApplicationDetailTypeKey { get; set; }
		string Description { get; set; }
		string ClassName { get; set; }
		IAccessItem AccessItem { get; }
	}

	[Serializable]
	public partial class ApplicationDetailType : Component, IApplicationDetailType
	{
		private readonly AccessItem accessItem = new AccessItem();
		public int ApplicationDetailTypeKey { get; set; }
		public string Description { get; set; }
		public string ClassName { get; set; } = "";
		public IAccessItem AccessItem { get { return accessItem; } }
	}

	/// <summary>A detail of a planning application.</summary>
	public partial interface IApplicationDetail : IComponent
	{
		int ApplicationDetailKey { get; set; }
		IApplicationDetailType ApplicationDetailType { get; }
		IPlanningApplication PlanningApplication { get; }
		Result RemoveAgencyChildren();
		Result Update();
		Result AddApplicationDetail();
	}

	[Serializable]
	public partial class ApplicationDetail : Component, IApplicationDetail
	{
		private readonly ApplicationDetailType type = new ApplicationDetailType();
		private readonly PlanningApplication application = new PlanningApplication();

		public int ApplicationDetailKey { get; set; }
		public IApplicationDetailType ApplicationDetailType { get { return type; } }
		public IPlanningApplication PlanningApplication { get { return application; } }

		/// <summary>Loads the detail with its type.</summary>
		public override Result LoadByKey()
		{
			Result r = base.LoadByKey();
			if (r.IsSuccess && !r.IsNoDataFound && type.ApplicationDetailTypeKey > 0) type.LoadByKey();
			return r;
		}

		/// <summary>The agency's extension values hang on the detail's page; the stand-in keeps none.</summary>
		public Result RemoveAgencyChildren() { return Result.Success; }

		/// <summary>Saves the detail and logs the change.</summary>
		public Result Update()
		{
			Result r = Save();
			if (r.IsSuccess)
				r += new ApplicationDetailLog { ApplicationDetail = ApplicationDetailKey, LogDateTime = ServerApplication.GetDateNow(), ChangedBy = User == null ? "" : User.Employee, Description = "Updated" }.Save();
			return r;
		}

		public Result AddApplicationDetail()
		{
			if (application.PlanningApplicationKey <= 0 || type.ApplicationDetailTypeKey <= 0) return new Result(1, ResultSeverity.Error, "An application detail needs its application and its type.");
			ApplicationDetailKey = 0;
			return Save();
		}
	}

	/// <summary>The details of one planning application.</summary>
	public partial interface IApplicationDetailCollection : IComponentCollection { }

	[Serializable]
	public partial class ApplicationDetailCollection : ComponentCollection<IApplicationDetail>, IApplicationDetailCollection
	{
		public int PlanningApplication { get; set; }

		public override Result Load()
		{
			Where = new DBOperativeCollection();
			Where.Add(new IDOperativeByCommonID("ApplicationDetail.PlanningApplication.PlanningApplicationKey", PlanningApplication));
			return base.Load();
		}
	}

	/// <summary>A change of an application detail.</summary>
	[Serializable]
	public partial class ApplicationDetailLog : Component
	{
		public int ApplicationDetailLogKey { get; set; }
		public int ApplicationDetail { get; set; }
		public DateTime LogDateTime { get; set; }
		public string ChangedBy { get; set; }
		public string Description { get; set; }
	}

	/// <summary>The changes of one application detail.</summary>
	public partial interface IApplicationDetailLogCollection : IComponentCollection
	{
		int ApplicationDetail { get; set; }
	}

	[Serializable]
	public partial class ApplicationDetailLogCollection : ComponentCollection<ApplicationDetailLog>, IApplicationDetailLogCollection
	{
		public int ApplicationDetail { get; set; }

		public override Result Load()
		{
			Where = new DBOperativeCollection();
			Where.Add(new IDOperativeByCommonID("ApplicationDetailLog.ApplicationDetail", ApplicationDetail));
			return base.Load();
		}
	}
}
