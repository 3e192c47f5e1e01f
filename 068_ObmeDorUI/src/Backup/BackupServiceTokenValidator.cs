/*
 * Checks whether a backup-service token is a JWT signed with the configured HMAC key and addressed
 * to this tenant's alias as its audience. Time checks use the injected clock.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;
using Pelvazo.Cryptography;
using Pelvazo.Time;

namespace ObmeDor.UI.Backup;

[SingleInstance(As = [typeof(IBackupServiceTokenValidator)])]
public class BackupServiceTokenValidator(IClock clock, BackupServiceHmacKey hmacKey, TenantAlias tenantAlias) : IBackupServiceTokenValidator
{
    public bool IsValidToken(string token)
    {
        // An empty token or an empty HMAC key rejects the token without attempting validation.
        if (string.IsNullOrEmpty(token) || string.IsNullOrEmpty(hmacKey.Value))
        {
            return false;
        }

        var jwtTokenValidator = JwtToken.Builder()
            .WithClock(clock)
            .HavingAudience(tenantAlias.Value)
            .WithHmacSecretKey(hmacKey.Value);

        return jwtTokenValidator.Validate(token, out _, TimeSpan.Zero);
    }
}
