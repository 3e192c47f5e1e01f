/*
 * Checks that a member key built from column-value pairs is found in a set whatever order the
 * pairs were given in.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing;
using Xunit;

namespace ObmeDor.Core.Tests
{
    public class MemberKeyTests
    {
        [Fact]
        public void EqualKeysBuiltWithTheColumnsInAnotherOrderAreFoundInASet()
        {
            var company = new KeyValuePair<DatabaseName, string>(new DatabaseName("Company"), "DAT");
            var account = new KeyValuePair<DatabaseName, string>(new DatabaseName("Account"), "1000");

            var keys = new HashSet<MemberKey> { new MemberKey(new[] { company, account }) };

            // The same pairs in reverse order. Contains succeeds only if both Equals and
            // GetHashCode ignore the order of the pairs.
            Assert.Contains(new MemberKey(new[] { account, company }), keys);
        }
    }
}
