/*
 * Caps names at 128 characters, the sysname limit; the role checker derives its limit from this
 * constant.
 */
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.Warehouse.MsSqlServer.NameCheckers
{
	public class MsSqlServerNameLengthChecker : NameLengthChecker
	{
		internal const int SysNameMaxLength = 128;

		public MsSqlServerNameLengthChecker() : base(SysNameMaxLength) {}
	}
}
