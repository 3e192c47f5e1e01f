/*
 * Produces an encrypted password string, without taking any input.
 */
namespace ObmeDor.UI.Resources.Serialization.Upgraders.ModelRoleResource.V2017P3
{
    public interface IEncryptedPasswordGenerator
    {
        string GenerateEncryptedPassword();
    }
}
