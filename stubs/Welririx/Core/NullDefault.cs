// Stand-in for the Welririx host framework (see README.md): the values that stand for "no value".
using System;

namespace Welririx.Core
{
	public static partial class NullDefault
	{
		public const string StringDefault = "";
		public static readonly DateTime DateTimeDefault = DateTime.MinValue;
	}
}

namespace Welririx.Core.Codes { internal class NamespaceMarker { } }
