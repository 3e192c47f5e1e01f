// Who a cube query runs for, as sent to the cube in the connection's custom data (written from its callers in 030:
// EffectiveQueryUserProvider builds it from the user's id, name, e-mail and SID; CubeCustomDataStringBuilder reads it;
// None stands for "no user").
namespace GarmeFen.Core.Security
{
	public sealed class CubeCustomDataUserInfo
	{
		public static readonly CubeCustomDataUserInfo None = new CubeCustomDataUserInfo(string.Empty, string.Empty, string.Empty, null);

		public CubeCustomDataUserInfo(string userName, string displayName, string email, string sid)
		{
			UserName = userName;
			DisplayName = displayName;
			Email = email;
			Sid = sid;
		}

		public string UserName { get; }

		public string DisplayName { get; }

		public string Email { get; }

		public string Sid { get; }
	}
}
