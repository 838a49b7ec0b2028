// Stand-in for the Welririx host framework (see README.md): transactions of the business
// server's database: a rollback puts back the tables as they were when the transaction began.
using System.Collections.Generic;
using System.Linq;

namespace Welririx.Core.Data
{
	public static partial class Store
	{
		private static readonly Dictionary<string, Dictionary<string, List<object>>> begun = new Dictionary<string, Dictionary<string, List<object>>>();

		public static Result BeginTransaction(string name)
		{
			lock (Sync) { begun[name] = Tables.ToDictionary(t => t.Key, t => t.Value.ToList()); }
			return Result.Success;
		}

		public static Result CommitTransaction(string name)
		{
			lock (Sync) { return begun.Remove(name) ? Result.Success : Result.NoDataFound; }
		}

		public static Result RollBackTransaction(string name)
		{
			lock (Sync)
			{
				Dictionary<string, List<object>> before;
				if (!begun.TryGetValue(name, out before)) return Result.NoDataFound;
				begun.Remove(name);
				tables = new Dictionary<string, List<object>>(before, System.StringComparer.OrdinalIgnoreCase);
				return Result.Success;
			}
		}
	}
}
