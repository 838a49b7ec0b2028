// Stand-in for the host's common CDR components (see README.md): what application groups
// and their links offer besides SearchHost.cs: the groups of an application, a group found by
// its name within its product, and taking an application out of a group.
using System;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.CDR
{
	public partial interface IApplication
	{
		CDRProductFamily CDRProductFamily { get; set; }
		IApplicationGroupLinkCollection ApplicationGroupLinks { get; }
	}

	public partial class Application
	{
		public CDRProductFamily CDRProductFamily { get; set; }

		/// <summary>The links of this application to its groups, as the store has them, with their groups.</summary>
		public IApplicationGroupLinkCollection ApplicationGroupLinks
		{
			get
			{
				ApplicationGroupLinkCollection links = new ApplicationGroupLinkCollection();
				links.Where = new DBOperativeCollection();
				links.Where.Add(new IDOperativeByCommonID("CDR", "ApplicationGroupLink.Application.ApplicationKey", ComparisonOperator.Equal, ApplicationKey));
				if (ApplicationKey > 0) links.Load();
				foreach (IApplicationGroupLink l in links) l.ApplicationGroup.LoadByKey();
				return links;
			}
		}
	}

	/// <summary>A named group of applications of one product.</summary>
	public partial interface IApplicationGroup
	{
		string ApplicationGroupName { get; set; }
		CDRProductFamily CDRProductFamily { get; set; }
	}

	public partial class ApplicationGroup
	{
		protected override string IDField { get { return "ApplicationGroupName"; } }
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

	public partial interface IApplicationGroupLink
	{
		Result DeleteApplicationGroupLink();
	}

	public partial class ApplicationGroupLink
	{
		/// <summary>By its own key, else the link of its application and group.</summary>
		public override Result LoadByKey()
		{
			if (HasKey) return base.LoadByKey();
			object row = Store.Table(TableName).FirstOrDefault(r => Store.ValuesEqual(Store.GetPath(r, "Application.ApplicationKey"), Application.ApplicationKey)
				&& Store.ValuesEqual(Store.GetPath(r, "ApplicationGroup.ApplicationGroupKey"), ApplicationGroup.ApplicationGroupKey));
			if (row == null) return Result.NoDataFound;
			Store.CopyInto(row, this);
			return Result.Success;
		}

		/// <summary>Takes the application out of the group.</summary>
		public Result DeleteApplicationGroupLink()
		{
			return HasKey && Store.Delete(TableName, KeyField, ApplicationGroupLinkKey) ? Result.Success : Result.NoDataFound;
		}
	}

	public partial interface IApplicationGroupLinkCollection : IComponentCollection { }

	[Serializable]
	public partial class ApplicationGroupLinkCollection : ComponentCollection<IApplicationGroupLink>, IApplicationGroupLinkCollection { }

	/// <summary>What the parent/child links of every product have in common: their key.</summary>
	public partial interface IParentChildRelationshipBase
	{
		int ParentChildRelationshipKey { get; set; }
	}
}
