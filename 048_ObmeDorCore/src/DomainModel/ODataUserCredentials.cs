/*
 * Pairs a fixed OData user name with a required password; Create gets the password from the
 * generator as a SQL Server password, passing 32.
 */
using Pelvazo.Cryptography.Bouncy;

namespace ObmeDor.Core.DomainModel
{
    public class ODataUserCredentials
    {
        public ODataUserCredentials(string password)
        {
            // A null password throws at construction.
            Password = password ?? throw new ArgumentNullException(nameof(password));
        }

        public string Username => @"PelvazoUser_OData";
        public string Password { get; }

        public static ODataUserCredentials Create(IPasswordGenerator passwordGenerator)
        {
            return new ODataUserCredentials(passwordGenerator.GeneratePasswordForSqlServer(32));
        }
    }
}
