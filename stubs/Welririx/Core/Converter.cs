// Stand-in for the Welririx host framework (see README.md): value conversions.
using System;
using System.Globalization;

namespace Welririx.Core
{
	public static partial class Converter
	{
		public static string CastToString(object value) { return value == null || value is DBNull ? "" : Convert.ToString(value, CultureInfo.InvariantCulture); }

		public static int CastToInt(object value)
		{
			int i;
			if (value is int) return (int)value;
			return int.TryParse(CastToString(value).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : 0;
		}
	}
}
