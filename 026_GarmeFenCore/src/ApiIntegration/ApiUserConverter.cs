/*
 * Maps a persistence-layer API user onto the domain ApiUser by copying its fields one to one. The
 * stored password is wrapped in an EncryptedString built with the shared key provider. The class
 * is registered as a single instance for IApiUserConverter.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Cryptography;

namespace GarmeFen.Core.ApiIntegration
{
    [SingleInstance(As = new[] { typeof(IApiUserConverter) })]
    public class ApiUserConverter : IApiUserConverter
    {
        #region IApiUserConverter Members

        public ApiUser ToDomainModel(Persistence.Sql.ApiUser domainUser)
        {
            var password = domainUser.Password;
            var organizationId = domainUser.OrganizationId;
            var username = domainUser.Username;
            var displayName = domainUser.DisplayName;
            // The raw Guid from storage is wrapped in the typed id.
            var id = new ApiUserId(domainUser.Id);
            var passwordHash = domainUser.PasswordHash;
            var salt = domainUser.Salt;
            var iterations = domainUser.Iterations;
            // A null stored password still yields an EncryptedString, just without EncryptedValue
            // assigned, so this path never gives the user a null EncryptedPassword.
            var encryptedPassword = password == null 
                ? new EncryptedString(EncryptionSettingsProvider.KeyProvider) 
                : new EncryptedString(EncryptionSettingsProvider.KeyProvider) { EncryptedValue = password };

            return new ApiUser(organizationId, username, displayName, id, passwordHash, salt, iterations, encryptedPassword);
        }

        #endregion
    }
}
