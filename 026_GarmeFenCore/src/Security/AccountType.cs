namespace GarmeFen.Core.Security;

/// <summary>
/// Describes the type of account represented by an <see cref="IPrincipal"/>.
/// </summary>
internal enum AccountType
{
	/// <summary>
	/// Explicit values let raw account type numbers map straight onto members.
	/// </summary>
	None = 0,

	User = 1,

	Group = 2,

	Domain = 3,

	Alias = 4,

	WellknownGroup = 5,

	DeletedAccount = 6,

	Invalid = 7,

	Unknown = 8,

	Computer = 9,
}
