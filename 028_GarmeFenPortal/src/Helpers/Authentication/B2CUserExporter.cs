/*
 * Lists every user profile that has a claims-based id and a non-empty email as flat B2C user
 * records of display name, email, original issuer and object id. Unlike the migrator, it applies
 * no issuer filter.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Autofac;
using GarmeFen.Core.Security;
using Pelvazo.Text;

namespace GarmeFen.Portal.Helpers.Authentication;
public class B2CUserExporter : IB2CUserExporter
{
	private IProfileService _profileService;

	public B2CUserExporter(IProfileService profileService)
	{
		_profileService = profileService;
	}

	public IReadOnlyList<B2CUser> Export() =>
		_profileService.AllUserProfiles()
			.Where(p => p.User.Id is ClaimsId && p.User.Email.IsNotEmpty())
			.Select(ToB2CUser)
			.ToList();

	/// <summary>
	/// The null-forgiving operator relies on Export's filter having already ensured the id is a
	/// ClaimsId.
	/// </summary>
	private static B2CUser ToB2CUser(IProfile profile)
	{
		var claimsId = profile.User.Id as ClaimsId;
		return new B2CUser()
		{
			DisplayName = profile.User.Name,
			Email = profile.User.Email,
			OriginalIssuer = claimsId!.OriginalIssuer,
			ObjectId = claimsId!.ObjectId
		};
	}
}

public class B2CUser
{
	public string DisplayName { get; set; }
	public string Email { get; set; }
	public string OriginalIssuer { get; set; }
	public string ObjectId { get; set; }
}
