// Stand-in for the Welririx host framework (see README.md): value conversions.
using System;
using System.Globalization;

namespace Welririx.Core
{
	public static partial class Converter
	{
		/// <summary>The value as text; "" for null.</summary>
		public static string CastToString(object value)
		{
			return value == null || value is DBNull ? "" : Convert.ToString(value, CultureInfo.InvariantCulture);
		}
	}
}
