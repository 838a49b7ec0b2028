using System;
using System.Linq;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.CDR.Planning
{
	/// <summary>What the viewer shows of a detail type: its description and the access item of its details.</summary>
	public partial interface IApplicationDetailType
	{
		string Description { get; set; }
		IAccessItem AccessItem { get; }
	}

	public partial class ApplicationDetailType
	{
		private readonly AccessItem accessItem = new AccessItem();
		public IAccessItem AccessItem { get { return accessItem; } }
	}

	/// <summary>What the viewer does with a detail of an application (kept with its application): load it by its key, add, update.</summary>
	public partial interface IApplicationDetail
	{
		Result RemoveAgencyChildren();
		Result Update();
		Result AddApplicationDetail();
		string Value { get; set; }
	}

	public partial class ApplicationDetail
	{
		public ApplicationDetail() { PlanningApplication = new PlanningApplication(); }
		/// <summary>What was entered for the detail.</summary>
		public string Value { get; set; } = "";

		/// <summary>Loads the detail of that key from the application that has it, with the application.</summary>
		public override Result LoadByKey()
		{
			foreach (object o in Store.Table("PlanningApplication"))
			{
				IApplicationDetail d = ((PlanningApplication)o).ApplicationDetails.Cast<IApplicationDetail>().FirstOrDefault(x => x.ApplicationDetailKey == ApplicationDetailKey);
				if (d == null) continue;
				Store.CopyInto(d, this);
				PlanningApplication app = new PlanningApplication { PlanningApplicationKey = ((PlanningApplication)o).PlanningApplicationKey };
				app.LoadByKey();
				PlanningApplication = app;
				return Result.Success;
			}
			return Result.NoDataFound;
		}

		/// <summary>Saves the detail in its application and logs the change.</summary>
		public Result Update()
		{
			PlanningApplication app = new PlanningApplication { PlanningApplicationKey = PlanningApplication.PlanningApplicationKey };
			Result r = app.LoadByKey();
			if (!r.IsSuccess || r.IsNoDataFound) return Result.NoDataFound;
			IApplicationDetail old = app.ApplicationDetails.Cast<IApplicationDetail>().FirstOrDefault(x => x.ApplicationDetailKey == ApplicationDetailKey);
			if (old == null) return Result.NoDataFound;
			app.ApplicationDetails.Remove(old);
			PlanningApplication = new PlanningApplication { PlanningApplicationKey = app.PlanningApplicationKey };
			app.ApplicationDetails.Add(this);
			r = app.Save();
			if (r.IsSuccess)
				r += new ApplicationDetailLog { ApplicationDetail = ApplicationDetailKey, LogDateTime = ServerApplication.GetDateNow(), ChangedBy = User == null ? "" : User.Employee.EmployeeID, Description = "Updated" }.Save();
			return r;
		}

		/// <summary>Adds the detail to its application.</summary>
		public Result AddApplicationDetail()
		{
			PlanningApplication app = new PlanningApplication { PlanningApplicationKey = PlanningApplication.PlanningApplicationKey };
			Result r = app.LoadByKey();
			// a detail type of the application's type, as the code tables give it
			IApplicationDetailType type = app.ApplicationType.ApplicationDetailTypes.Cast<IApplicationDetailType>().FirstOrDefault(t => t.ApplicationDetailTypeKey == ApplicationDetailType.ApplicationDetailTypeKey);
			if (!r.IsSuccess || r.IsNoDataFound || type == null) return new Result(1, ResultSeverity.Error, "An application detail needs its application and a detail type of its application type.");
			ApplicationDetailType = type;
			ApplicationDetailKey = ((ApplicationDetailCollection)app.ApplicationDetails).NextAvailableKey;
			PlanningApplication = new PlanningApplication { PlanningApplicationKey = app.PlanningApplicationKey };
			app.ApplicationDetails.Add(this);
			return app.Save();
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
