// Stand-in for the host's CDR application (see README.md): the fee transactions the billing
// server keeps. The stand-in has no billing server (its licence is never granted): none.
using System.Data;
using Welririx.Core;

namespace Welririx.CDR
{
	public partial interface IApplication
	{
		Result LoadFeeTransactionsBilling(ref DataTable table);
	}

	public partial class Application
	{
		public Result LoadFeeTransactionsBilling(ref DataTable table)
		{
			table = new DataTable("FeeTransactions");
			return Result.NoDataFound;
		}
	}
}
