using System;
using GarmeFen.Core.Security;
using Pelvazo.Cryptography;

namespace GarmeFen.Core.ApiIntegration
{
    public class ApiUser
    {
        /// <summary>
        /// One shared NullApiUser, created once when ApiUser is first used.
        /// </summary>
        public static readonly ApiUser Null = new NullApiUser();
        public string Username { get; }
        public string DisplayName { get; set; }
        public ApiUserId Id { get; }
        public EncryptedString EncryptedPassword { get; }
        public byte[] PasswordHash { get; }
        public byte[] Salt { get; }
        public int Iterations { get; }
        public Guid OrganizationId { get; }

        public ApiUser(Guid organizationId, string username, string displayName, ApiUserId id, byte[] passwordHash, byte[] salt, int iterations, EncryptedString encryptedPassword)
        {
            Username = username;
            DisplayName = displayName;
            Id = id;
            PasswordHash = passwordHash;
            Salt = salt;
            Iterations = iterations;
            OrganizationId = organizationId;
            EncryptedPassword = encryptedPassword;
        }

        public override string ToString()
        {
            // Only display name and username appear here; hash, salt and password are left out of
            // the text.
            return "DisplayName: " + DisplayName + ", " + "Username: " + Username;
        }

        /// <summary>
        /// Leaves every property at its default, so strings, id and credential fields are null and
        /// Iterations is zero.
        /// </summary>
        public ApiUser() { }
    }

    public class NullApiUser : ApiUser
    {
        /// <summary>
        /// Uses the id of Organization.Null as the organization, so the null user belongs to the
        /// null organization.
        /// </summary>
        public NullApiUser() : base ((Guid)Organization.Null.Id, string.Empty, string.Empty, new ApiUserId(Guid.Empty), null, null, 0, null)
        {
        }
    }
}
