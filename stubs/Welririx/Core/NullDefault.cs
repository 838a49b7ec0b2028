// Stand-in for the Welririx host framework (see README.md): the values that stand for "not set".
using System;

namespace Welririx.Core
{
	public static partial class NullDefault
	{
		public static readonly string StringDefault = "";
		public static readonly DateTime DateTimeDefault = DateTime.MinValue;
		public static readonly int IntDefault = 0;
	}
}
