/*
 * Caps role names at 123 characters: the 128-character sysname limit minus the 5 characters of
 * "role_".
 */
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.Warehouse.MsSqlServer.NameCheckers
{
	public class MsSqlServerRoleNameLengthChecker : NameLengthChecker
	{
		private static readonly int MaxLength = MsSqlServerNameLengthChecker.SysNameMaxLength - "role_".Length;

		public MsSqlServerRoleNameLengthChecker() : base(MaxLength)
		{
		}
	}
}
