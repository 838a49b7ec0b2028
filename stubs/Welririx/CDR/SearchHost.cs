// Stand-in for the host's common CDR components (see README.md): the common application record, fees and application group links, as the Planning search applets call them.
using System;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.CDR
{
	/// <summary>The common record of an application of any CDR product.</summary>
	public partial interface IApplication : IComponent
	{
		int ApplicationKey { get; set; }
	}

	[Serializable]
	public partial class Application : Component, IApplication
	{
		public int ApplicationKey { get; set; }
	}

	/// <summary>The fees of an application (by its common application key).</summary>
	public partial interface IFeeCollection : IComponentCollection
	{
		int Application { get; set; }
	}

	[Serializable]
	public partial class Fee : Component
	{
		public int FeeKey { get; set; }
		public int Application { get; set; }
	}

	[Serializable]
	public partial class FeeCollection : ComponentCollection<Fee>, IFeeCollection
	{
		public int Application { get; set; }
		public override Result Load()
		{
			Where = new DBOperativeCollection();
			Where.Add(new IDOperativeByCommonID("CDR", "Fee.Application", ComparisonOperator.Equal, Application));
			return base.Load();
		}
	}

	public partial interface IApplicationGroup : IComponent
	{
		int ApplicationGroupKey { get; set; }
	}

	[Serializable]
	public partial class ApplicationGroup : Component, IApplicationGroup
	{
		public int ApplicationGroupKey { get; set; }
	}

	/// <summary>An application's membership of an application group.</summary>
	public partial interface IApplicationGroupLink : IComponent
	{
		IApplication Application { get; set; }
		IApplicationGroup ApplicationGroup { get; set; }
		bool CheckForDuplicate();
		Result AddApplicationGroupLink();
	}

	[Serializable]
	public partial class ApplicationGroupLink : Component, IApplicationGroupLink
	{
		public int ApplicationGroupLinkKey { get; set; }
		public IApplication Application { get; set; } = new Application();
		public IApplicationGroup ApplicationGroup { get; set; } = new ApplicationGroup();

		/// <summary>True when the application is already in the group.</summary>
		public bool CheckForDuplicate()
		{
			return Store.Table(TableName).Any(r => Store.ValuesEqual(Store.GetPath(r, "Application.ApplicationKey"), Application.ApplicationKey)
				&& Store.ValuesEqual(Store.GetPath(r, "ApplicationGroup.ApplicationGroupKey"), ApplicationGroup.ApplicationGroupKey));
		}

		public Result AddApplicationGroupLink() { ApplicationGroupLinkKey = 0; return Save(); }
	}
}
