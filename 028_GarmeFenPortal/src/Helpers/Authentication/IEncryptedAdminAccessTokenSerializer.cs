/*
 * Writes an object into an expiring token string, and reads the object back from a token.
 */
namespace GarmeFen.Portal.Helpers.Authentication;

public interface IEncryptedAdminAccessTokenSerializer
{
    object ReadToken(string token);
    string CreateToken(object data, System.TimeSpan tokenExpiryTime);
}
