// Stand-in for the host's common CDR components (see README.md): the start tabs and site option
// of the CDR template setup, what a start asks of a common application, and agency page extensions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR
{
	/// <summary>The tab a start shows first (CDR template setup).</summary>
	public enum CDRStartTab { None, ApplicationTypeSelection, LocationInformation, Location = LocationInformation, Applicants, Application = Applicants, JobDescription, Details, StartInfo = Details }

	public partial interface ITemplateSetup
	{
		ApplicationSiteOption PropertyOption { get; set; }
		CDRStartTab StartTab { get; set; }
	}

	/// <summary>By default a start takes an address as its primary site and opens on the application type.</summary>
	public partial class TemplateSetup
	{
		public ApplicationSiteOption PropertyOption { get; set; } = ApplicationSiteOption.Address;
		public CDRStartTab StartTab { get; set; } = CDRStartTab.ApplicationTypeSelection;
	}
}

namespace Welririx.CDR
{
	/// <summary>An application type as the common applets see it.</summary>
	/// <summary>An application of any CDR product as the common applets see it.</summary>
	public partial interface ICommonApplication : IComponent
	{
		/// <summary>The application's applicants (links to contacts).</summary>
		ICommonApplicantCollection ContactLinks { get; }
		/// <summary>The applicant marked primary; null when there is none.</summary>
		Result GetPrimaryApplicant(ref ICommonApplicant applicant);
	}

	/// <summary>An applicant of any CDR application as the common applets see it.</summary>
	public partial interface ICommonApplicant : IComponent
	{
		Resources.IContact Contact { get; set; }
		/// <summary>True when the other applicant is the same contact in the same capacity.</summary>
		bool CompareApplicant(ICommonApplicant other);
	}

	public partial interface ICommonApplicantCollection : IComponentCollection
	{
		Result Clear();
		Result RemoveByKey(object key);
	}
	/// <summary>The links of an application to applications of any product.</summary>
	public partial interface IApplicationRelatedLinkCollection : IComponentCollection
	{
		Result Add(int applicationKey, CDRProductFamily family);
	}

	[Serializable]
	public partial class ApplicationRelatedLink : Component
	{
		public int ApplicationRelatedLinkKey { get; set; }
		public int ApplicationKey { get; set; }
		public CDRProductFamily CDRProductFamily { get; set; }
	}

	[Serializable]
	public partial class ApplicationRelatedLinkCollection : ComponentCollection<ApplicationRelatedLink>, IApplicationRelatedLinkCollection
	{
		public Result Add(int applicationKey, CDRProductFamily family)
		{
			return Add(new ApplicationRelatedLink { ApplicationKey = applicationKey, CDRProductFamily = family });
		}
	}

	public static partial class CDRUtils
	{
		/// <summary>True when the filter code group allows the pair (code table CDRFilterCode); a group with no pairs for the first code allows any.</summary>
		public static bool ValidateFilterCode(CDRProductFamily family, CDRFilterCodeGroupType group, string code1, string code2, UserContext user)
		{
			List<object> rows = Core.Data.Store.Table("CDRFilterCode").Where(r => Core.Data.Store.ValuesEqual(Core.Data.Store.GetValue(r, "GroupType"), group)
				&& string.Equals(Convert.ToString(Core.Data.Store.GetValue(r, "Code1")), code1, StringComparison.OrdinalIgnoreCase)).ToList();
			return rows.Count == 0 || rows.Any(r => string.Equals(Convert.ToString(Core.Data.Store.GetValue(r, "Code2")), code2, StringComparison.OrdinalIgnoreCase));
		}

		public static bool ValidateAppTypeWorkTypeOccTypeFilterCode(CDRProductFamily family, string appType, string workType, string occupancyType, UserContext user)
		{
			return ValidateFilterCode(family, CDRFilterCodeGroupType.ApplicationTypeAndWorkType, appType, workType, user)
				&& ValidateFilterCode(family, CDRFilterCodeGroupType.WorkTypeAndOccupancyType, workType, occupancyType, user);
		}
	}
}

namespace Welririx.Core
{
	/// <summary>An agency's extension page of a component (none are registered in the stand-in).</summary>
	public partial class AgencyPageExtension
	{
		public IComponent ParentComponent;
		public IComponent ChildComponent;
	}

	public partial class AgencyPageExtensionColl : System.Collections.Generic.List<AgencyPageExtension> { }
}
