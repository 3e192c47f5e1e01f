/*
 * Checks that the backup service token validator accepts a bearer JWT only when it is HMAC-signed
 * with the key held in system settings and its audience equals the tenant name from the same
 * store. The validator, the key holder and the tenant alias all read one mocked settings store, so
 * a setup added later changes what the same validator sees.
 */
using System;
using GarmeFen.Core.Settings.New;
using Moq;
using ObmeDor.UI.Backup;
using Pelvazo.Cryptography;
using Pelvazo.Time;
using Xunit;

namespace ObmeDor.UI.Tests;

public class BackupServiceTokenValidatorTests
{
    [Fact]
    public void The_backup_service_bearer_token_passes_only_when_signed_with_the_stored_key_for_this_tenant()
    {
        // The mocked clock returns the time captured when the mock was built, and tokens get a
        // ten-minute expiry from it, so every token here is still unexpired when it is checked.
        var clock = Mock.Of<IClock>(c => c.UtcNow == DateTime.UtcNow);
        var settings = new Mock<ISystemSettingsStore>();
        settings.Setup(s => s.GetSetting(It.Is<ISetting>(setting => setting.Key == "TenantTypedName"))).Returns("contoso");
        var validator = new BackupServiceTokenValidator(clock, new BackupServiceHmacKey(settings.Object), new TenantAlias(settings.Object));
        string Token(string audience, string key) => JwtToken.Builder().WithClock(clock).HavingAudience(audience)
            .HavingExpiry(TimeSpan.FromMinutes(10)).WithHmacSecretKey(key).Generate();

        // No key stored yet: nothing passes.
        Assert.False(validator.IsValidToken(Token("contoso", "backup-secret")));

        // This setup is added after the validator was built and still takes effect, so the key is
        // read from the store when a token is checked.
        settings.Setup(s => s.GetSetting(It.Is<ISetting>(setting => setting.Key == "BackupServiceHmacKey"))).Returns("backup-secret");

        Assert.True(validator.IsValidToken(Token("contoso", "backup-secret")));
        // Only the audience differs here, so a wrong tenant is enough to fail; the next check
        // changes only the signing key.
        Assert.False(validator.IsValidToken(Token("fabrikam", "backup-secret")));
        Assert.False(validator.IsValidToken(Token("contoso", "other-secret")));
        Assert.False(validator.IsValidToken(""));
    }
}
