// Stand-in for the host's common CDR layer (see README.md): what every CDR application,
// applicant and application type offers the common applets, the enums the products share,
// the result codes of the applicant checks, and CDRUtils' applicant rules.
using System;
using System.Collections;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR
{
	public enum CDRProductFamily
	{
		None, Planning, PLANNING = Planning, PLN = Planning, PlanningAndDevelopment, PlanningCondition, PLANNINGRESULTS,
		Building, BLD = Building, Case, CE = Case, Licensing, LI = Licensing, Project, PRJ = Project,
		TradeLicense, TRN = TradeLicense, Use, USE = Use, AssetManagement
	}

	/// <summary>Whether an application type's applicant holds the responsible (billing) account.</summary>
	public enum CDRRespAccountHolder { No = 0, CDRRespAcct_NoProperty = 0, CDRRespAcct_Property = 1, Yes = 2 }

	public enum CDRApplicantChangeAction { Update, UpdateApplicant = Update, Add, CreateApplicant = Add, Replace, Remove }

	public enum BillingAccountChangeTransferType
	{
		ChangeOnly, NoTransfer = ChangeOnly, ChangeAndTransferAllFees, All = ChangeAndTransferAllFees,
		ChangeAndTransferUnpaidBalances, MoveUnpaidBalances = ChangeAndTransferUnpaidBalances
	}

	/// <summary>How a site is given: by address, parcel, property or asset.</summary>
	public enum ApplicationSiteOption
	{
		NotSet = 0, Address = 1, PRIMARYADDRESS = Address, Parcel = 2, PRIMARYPARCEL = Parcel, Property = 3, PRIMARYPROPERTY = Property,
		Asset = 4, PRIMARYASSET = Asset, Street, LikePrimaryParcel, LikePrimaryProperty, PrimarySiteInfoOnly
	}

	public static class ResultCodes
	{
		public const long RequiresConfirmation = 2290971L;
		public const long BillingAccountChange = 2290981L;
		public const long RESPBillingAccountChange = 2290982L;
		public const long ApplicantChangeConfirmationMessage = 2290983L;
		public const long OnlyPrimaryApplicant = 2290984L;
		public const long ChangeAccountRequired = 2290988L;
		public const long SPrgMileCrtFailed = 2290990L;
		public const long SpecifiedError = 2290999L;
	}

	public static class ResultCodesApplet
	{
		public const long NULLComponent = 2L;
	}

	public static class Converter
	{
		public static int CastToInt(object o) { int i; return o == null ? 0 : o is int ? (int)o : int.TryParse(Convert.ToString(o), out i) ? i : 0; }
		public static string CastToString(object o) { return o == null ? "" : Convert.ToString(o, System.Globalization.CultureInfo.InvariantCulture); }
	}

	public static class Utilities
	{
		public static string UrlCombine(string a, string b) { return a.TrimEnd('/') + "/" + b.TrimStart('/'); }
	}

	/// <summary>An application type as the common applets see it.</summary>
	public partial interface ICommonApplicationType : IComponent
	{
		CDRRespAccountHolder RespAccountHolder { get; set; }
		short AccountType { get; }
	}

	/// <summary>An application of any CDR product as the common applets see it.</summary>
	public partial interface ICommonApplication : IComponent
	{
		object PrimaryKey { get; set; }
		ICommonApplicationType CommonApplicationType { get; }
		/// <summary>The common application record.</summary>
		IApplication Application { get; }
		/// <summary>The applicants as the common applets see them.</summary>
		IEnumerable CommonApplicants { get; }
		/// <summary>Adds the applicant, or replaces the one with its key, and saves the application.</summary>
		Result SaveApplicant(ICommonApplicant applicant);
		/// <summary>Removes the applicant with that key and saves the application.</summary>
		Result RemoveApplicant(object applicantKey);
	}

	/// <summary>An applicant of any CDR application as the common applets see it.</summary>
	public partial interface ICommonApplicant : IComponent
	{
		object PrimaryKey { get; set; }
		bool IsPrimary { get; set; }
		bool IsRespAccountHolder { get; set; }
		ICommonApplication CommonApplication { get; set; }
		/// <summary>Who the applicant is: the key of its contact.</summary>
		int ContactKey { get; }
	}

	/// <summary>The common rules about applicants.</summary>
	public static partial class CDRUtils
	{
		/// <summary>
		/// Checks an applicant change against the application's applicants. A new primary applicant
		/// where another is primary asks for confirmation (ApplicantChangeConfirmationMessage); taking
		/// the primary flag from the only primary applicant is refused (OnlyPrimaryApplicant).
		/// </summary>
		public static Result ValidateApplicants(ICommonApplication application, ICommonApplicationType type, ICommonApplicant applicant, CDRApplicantChangeAction action)
		{
			// an added applicant is a new one, whatever key it carries
			bool added = action == CDRApplicantChangeAction.Add;
			ICommonApplicant[] others = application.CommonApplicants.Cast<ICommonApplicant>().Where(a => added || !Equals(a.PrimaryKey, applicant.PrimaryKey)).ToArray();
			ICommonApplicant stored = added ? null : application.CommonApplicants.Cast<ICommonApplicant>().FirstOrDefault(a => Equals(a.PrimaryKey, applicant.PrimaryKey));
			if (applicant.IsPrimary && others.Any(a => a.IsPrimary))
				return new Result(ResultCodes.ApplicantChangeConfirmationMessage, ResultSeverity.Information, "Another applicant is the primary applicant.");
			if (!applicant.IsPrimary && stored != null && stored.IsPrimary && !others.Any(a => a.IsPrimary))
				return new Result(ResultCodes.OnlyPrimaryApplicant, ResultSeverity.Error, "The application must keep a primary applicant.");
			return Result.Success;
		}

		/// <summary>Makes the applicant the application's responsible account holder, and no other.</summary>
		public static Result SetRespAccountHolder(ICommonApplication application, ICommonApplicant applicant, short accountType)
		{
			foreach (ICommonApplicant a in application.CommonApplicants) a.IsRespAccountHolder = Equals(a.PrimaryKey, applicant.PrimaryKey);
			applicant.IsRespAccountHolder = true;
			return Result.Success;
		}
	}

	public partial interface IApplication
	{
		/// <summary>The application's fees (CDR Billing; none without it).</summary>
		IList Fees { get; }
	}

	public partial class Application
	{
		[NonSerialized] private ArrayList fees;
		public IList Fees { get { return fees ?? (fees = new ArrayList()); } }
	}
}
