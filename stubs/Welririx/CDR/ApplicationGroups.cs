// Stand-in for the host's common CDR components (see README.md): the common application
// record every product's application has, application groups and the links of applications
// to groups, kept in the in-memory Store.
using System;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.CDR
{
	/// <summary>The common record of an application of any product: its key across products.</summary>
	public partial interface IApplication : IComponent
	{
		int ApplicationKey { get; set; }
		CDRProductFamily CDRProductFamily { get; set; }
		IApplicationGroupLinkCollection ApplicationGroupLinks { get; }
	}

	[Serializable]
	public partial class Application : Component, IApplication
	{
		public int ApplicationKey { get; set; }
		public CDRProductFamily CDRProductFamily { get; set; }

		/// <summary>The links of this application to its groups, as the store has them.</summary>
		public IApplicationGroupLinkCollection ApplicationGroupLinks
		{
			get
			{
				ApplicationGroupLinkCollection links = new ApplicationGroupLinkCollection();
				links.Where = new DBOperativeCollection();
				links.Where.Add(new IDOperativeByCommonID("CDR", "ApplicationGroupLink.Application.ApplicationKey", ComparisonOperator.Equal, ApplicationKey));
				if (ApplicationKey > 0) links.Load();
				return links;
			}
		}
	}

	/// <summary>A named group of applications of one product.</summary>
	public partial interface IApplicationGroup : IComponent
	{
		int ApplicationGroupKey { get; set; }
		string ApplicationGroupName { get; set; }
		CDRProductFamily CDRProductFamily { get; set; }
	}

	[Serializable]
	public partial class ApplicationGroup : Component, IApplicationGroup
	{
		protected override string IDField { get { return "ApplicationGroupName"; } }
		public int ApplicationGroupKey { get; set; }
		public string ApplicationGroupName { get; set; }
		public CDRProductFamily CDRProductFamily { get; set; }

		/// <summary>By key, else by name within its product.</summary>
		public override Result Load()
		{
			if (HasKey) return LoadByKey();
			DBOperativeCollection where = new DBOperativeCollection();
			where.Add(new IDOperativeByCommonID("CDR", "ApplicationGroup.ApplicationGroupName", ComparisonOperator.Equal, ApplicationGroupName ?? ""));
			if (CDRProductFamily != CDRProductFamily.None)
				where.Add(new IDOperativeByCommonID("CDR", "ApplicationGroup.CDRProductFamily", ComparisonOperator.Equal, CDRProductFamily));
			object row = Store.Find("ApplicationGroup", where).FirstOrDefault();
			if (row == null) return Result.NoDataFound;
			Store.CopyInto(row, this);
			return Result.Success;
		}
	}

	/// <summary>The link of an application (its common record) to a group.</summary>
	public partial interface IApplicationGroupLink : IComponent
	{
		int ApplicationGroupLinkKey { get; set; }
		IApplication Application { get; set; }
		IApplicationGroup ApplicationGroup { get; set; }
		bool CheckForDuplicate();
		Result AddApplicationGroupLink();
		Result DeleteApplicationGroupLink();
	}

	[Serializable]
	public partial class ApplicationGroupLink : Component, IApplicationGroupLink
	{
		private IApplication application = new Application();
		private IApplicationGroup group = new ApplicationGroup();

		public int ApplicationGroupLinkKey { get; set; }
		public IApplication Application { get { return application; } set { application = value; } }
		public IApplicationGroup ApplicationGroup { get { return group; } set { group = value; } }

		private DBOperativeCollection Same()
		{
			DBOperativeCollection where = new DBOperativeCollection();
			where.Add(new IDOperativeByCommonID("CDR", "ApplicationGroupLink.Application.ApplicationKey", ComparisonOperator.Equal, Application.ApplicationKey));
			where.Add(new IDOperativeByCommonID("CDR", "ApplicationGroupLink.ApplicationGroup.ApplicationGroupKey", ComparisonOperator.Equal, ApplicationGroup.ApplicationGroupKey));
			return where;
		}

		/// <summary>By its own key, else the link of its application and group.</summary>
		public override Result LoadByKey()
		{
			if (HasKey) return base.LoadByKey();
			object row = Store.Find("ApplicationGroupLink", Same()).FirstOrDefault();
			if (row == null) return Result.NoDataFound;
			Store.CopyInto(row, this);
			return Result.Success;
		}

		/// <summary>True when the application is already linked to the group.</summary>
		public bool CheckForDuplicate() { return Store.Find("ApplicationGroupLink", Same()).Count > 0; }

		/// <summary>Links the application to the group; the group's name comes with it.</summary>
		public Result AddApplicationGroupLink()
		{
			if (Application.ApplicationKey <= 1 || ApplicationGroup.ApplicationGroupKey <= 1)
				return new Result(1, ResultSeverity.Error, "The application and the group are required to link them.");
			if (CheckForDuplicate()) return new Result(1, ResultSeverity.Error, "The application is already in the group.");
			Result r = ApplicationGroup.LoadByKey();
			if (!r.IsSuccess || r.IsNoDataFound) return new Result(1, ResultSeverity.Error, "The application group does not exist.");
			ApplicationGroupLinkKey = 0;
			return Save();
		}

		/// <summary>Takes the application out of the group.</summary>
		public Result DeleteApplicationGroupLink()
		{
			return Store.Delete("ApplicationGroupLink", "ApplicationGroupLinkKey", ApplicationGroupLinkKey) ? Result.Success : Result.NoDataFound;
		}
	}

	public partial interface IApplicationGroupLinkCollection : IComponentCollection { }

	[Serializable]
	public partial class ApplicationGroupLinkCollection : ComponentCollection<IApplicationGroupLink>, IApplicationGroupLinkCollection { }
}

namespace Welririx.CDR
{
	/// <summary>What the parent/child links of every product have in common: their key.</summary>
	public partial interface IParentChildRelationshipBase
	{
		int ParentChildRelationshipKey { get; set; }
	}
}
