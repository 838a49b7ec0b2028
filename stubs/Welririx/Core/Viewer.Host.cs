// Stand-in for the Welririx host framework (see README.md): what the viewers ask of the host
// besides applets and controls: the context of an applet, result checks, the user's access
// paths and provider, schema loading, page extensions added to a container (none here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using Welririx.Core.Data;

namespace Welririx.Core
{
	/// <summary>The context of an applet instance, as older applets name it.</summary>
	public partial class Context
	{
		public string InstanceId;
		public static explicit operator Context(Welririx.UI.Web.AppletContext c) { return new Context { InstanceId = c.InstanceId }; }
	}

	public partial class Result
	{
		/// <summary>Checks the result in a debug build; the result goes on.</summary>
		public Result Assert() { System.Diagnostics.Debug.Assert(IsSuccess, Description); return this; }
	}

	public partial class UserContext
	{
		/// <summary>The path of an access item: its parts.</summary>
		public Result GetAccessPath(int accessId, out IList<string> path)
		{
			path = new List<string> { "CDR", "Planning", "Access", accessId.ToString(), "View" };
			return Result.Success;
		}

		public string GetProvider() { return UsersDefaultProvider; }
	}

	public static partial class ServerApplication
	{
		public static SchemaLoader GetSchemaLoader(string provider) { return new SchemaLoader(); }
	}
}

namespace Welririx.Core.Data
{
	/// <summary>Loads the schemas of the database: the store needs none.</summary>
	public partial class SchemaLoader { }
	public partial class CDBSchema { }
}

namespace Welririx.UI.Web
{
	public static partial class ServerControlUtils
	{
		public static Welririx.Core.Result AddPageExtensionCollection(Welririx.Core.AgencyPageExtensionColl extensions, string page, Control container) { return Welririx.Core.Result.Success; }
	}
}

namespace Welririx.Property
{
	public partial interface IAddress
	{
		Welririx.Core.Result AddTablesToSchema(SchemaLoader loader, string productFamily, string path, ref CDBSchema schema);
	}

	public partial class Address
	{
		/// <summary>The store follows property paths itself: no tables to add.</summary>
		public Welririx.Core.Result AddTablesToSchema(SchemaLoader loader, string productFamily, string path, ref CDBSchema schema) { return Welririx.Core.Result.Success; }
	}
}
