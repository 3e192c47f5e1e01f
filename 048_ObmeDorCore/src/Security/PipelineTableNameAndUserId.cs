/*
 * Table names and user ids are wrapped as case-insensitive typed strings; the UserId factories
 * take the value from either a platform User or a RoleUser.
 */
namespace ObmeDor.Core.Security;

public class
	PipelineTableName
	: Pelvazo.Primitives.CaseInsensitiveTypedString
{
	public
		PipelineTableName(
			System.String value)
		: base( value )
	{
	}
}

public class
	UserId
	: Pelvazo.Primitives.CaseInsensitiveTypedString
{
	public
		UserId(
			System.String value )
		: base( value )
	{
	}


	public static
		UserId FromUser( GarmeFen.Core.Security.User user )
	{
		return new UserId( user.UserId );
	}

	public static
		UserId FromRoleUser( RoleUser user )
	{
		// For role users, the user name serves as the id.
		return new UserId( user.UserName );
	}
}
