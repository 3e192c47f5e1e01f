/*
 * Caps pipeline names at 65 characters through the base length checker.
 */
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.Warehouse.MsSqlServer.NameCheckers
{
	public class MsSqlServerPipelineNameLengthChecker : NameLengthChecker
	{
		public MsSqlServerPipelineNameLengthChecker()
			: base(65)
		{}
	}
}
