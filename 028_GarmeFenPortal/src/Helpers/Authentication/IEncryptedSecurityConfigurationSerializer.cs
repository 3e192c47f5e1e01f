/*
 * Turns a SecurityConfigurationViewModel into an expiring token and back; ReadToken may return
 * null.
 */
using System;
using GarmeFen.Portal.Models;

namespace GarmeFen.Portal.Helpers.Authentication;

public interface IEncryptedSecurityConfigurationSerializer
{
    string CreateToken(SecurityConfigurationViewModel data, TimeSpan expiryTime);
    SecurityConfigurationViewModel? ReadToken(string token);
}
