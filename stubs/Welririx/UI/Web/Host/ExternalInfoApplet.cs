// Stand-in for the host (see README.md): another module's screen that embeds the Planning
// module's external application information (an address's or a contractor's applications) and
// asks it to validate before it keeps its own record.
using System;
using System.Linq;
using Welririx.Core;

namespace Welririx.UI.Web.Host
{
	public partial class ExternalInfoApplet : ChildVisualApplet
	{
		private const string InfoApplet = "Welririx.CDR.Planning.PlanAPInfoExternalApplet";

		public override Result InitView()
		{
			SetControlValue("ebAddressKey", "");
			SetControlValue("ebContractorID", "");
			Result r = SetViewPage("/Host/ExternalInfo.aspx");
			return r + AddChildAppletEx(null, InfoApplet, "uccInfo");
		}

		private VisualDelegate Info { get { return FindChild(InfoApplet); } }

		/// <summary>Shows the applications of the address (its key) in the embedded tab.</summary>
		public Result OnShowAddress()
		{
			int key;
			if (!int.TryParse(Convert.ToString(GetControlValue("ebAddressKey")), out key))
				return new Result(1, ResultSeverity.Error, "Enter an address key.");
			return CallChildApplet(Info, "DMTabPlanAppAddr", "uccInfo", key);
		}

		/// <summary>Shows the applications of the contractor in the embedded tab.</summary>
		public Result OnShowContractor()
		{
			return CallChildApplet(Info, "DMTabPlanAppContractor", "uccInfo", Convert.ToString(GetControlValue("ebContractorID")));
		}

		/// <summary>The host keeps its record only when the embedded information is valid.</summary>
		public override Result OnValidate()
		{
			Result r = CallChildApplet(Info, "OnValidate");
			SetControlValue("lblResult", r.IsSuccess ? "Valid." : "");
			return r;
		}
	}
}
