namespace Welririx.CDR.Planning.Language.Designtime
{
	/// <summary>Design-time texts of the module's views.</summary>
	public static class Text
	{
	}
}

namespace Welririx.CDR.Planning.Language.Runtime
{
	/// <summary>Run-time texts of the module's views.</summary>
	public static class Text
	{
	}
}
