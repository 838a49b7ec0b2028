// Stand-in for the Welririx host framework (see README.md): results compare by code and
// severity, so that "result != Result.Success" asks whether an operation did not succeed plainly.
namespace Welririx.Core
{
	public partial class Result
	{
		public static bool operator ==(Result a, Result b)
		{
			if (ReferenceEquals(a, b)) return true;
			if (a is null || b is null) return false;
			return a.Code == b.Code && a.Severity == b.Severity;
		}

		public static bool operator !=(Result a, Result b) { return !(a == b); }
	}
}
