// Stand-in for the Welririx host framework (see README.md): the Property module's address
// search, embedded in other modules' search views: its boxes (bound to Address.<field>) give
// the criteria "<prefix>.<field> starts with <text>" for the component path its caller names.
using System.Linq;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web;

namespace Welririx.Property
{
	public partial class AddressSearchApplet : ContainedVisualApplet
	{
		protected override string PageUrl { get { return "/Property/AddressSearch.ascx"; } }

		public override Result GetSearchParams(string productFamily, string prefix, object tables, DBOperativeCollection where, object joins, bool outer)
		{
			foreach (ControlInfo c in Declared.Values.Where(x => x["Bind"] != null && x["Bind"].StartsWith("Address.")))
			{
				string v = Converter.CastToString(GetControlValue(c.ID)).Trim();
				if (v.Length > 0) where.Add(new IDOperativeByCommonID(productFamily, prefix + c["Bind"].Substring(7), ComparisonOperator.StartsWith, v));
			}
			return Result.Success;
		}
	}
}
