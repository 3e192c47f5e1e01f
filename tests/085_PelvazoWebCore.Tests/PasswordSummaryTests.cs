/*
 * Checks that PasswordNodeComparer compares password nodes in summaries by value, while their
 * difference node and JSON never show the plain text.
 */
using Newtonsoft.Json;
using Pelvazo.Cryptography;
using Pelvazo.Web.Core.Models.Summaries.DifferenceNodes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using Xunit;

namespace Pelvazo.Web.Core.Tests
{
    public class PasswordSummaryTests
    {
        /// <summary>
        /// Fixed key, so every Create call encrypts with the same key and only the value decides
        /// sameness.
        /// </summary>
        private class Keys : IKeyProvider
        {
            public string PasswordKey => "summary-test-key";
        }

        [Fact]
        public void A_password_in_a_summary_is_compared_by_its_value_and_never_shown()
        {
            var keys = new Keys();
            var stored = PasswordNode.Create(keys, "s3cret");
            var changed = PasswordNode.Create(keys, "other");
            var comparer = new PasswordNodeComparer();

            // Saving the same password again encrypts it anew; it is still the same password.
            Assert.True(comparer.AreSame(stored, PasswordNode.Create(keys, "s3cret")));
            Assert.False(comparer.AreSame(stored, changed));

            // Both sides of the difference show the hidden placeholder, so the diff only tells
            // that the password changed.
            var diff = Assert.IsType<ValueDiffNode>(comparer.CreateDifferenceNode(stored, changed, []));
            Assert.False(string.IsNullOrEmpty(diff.From));
            Assert.Equal(WebCoreText.PasswordHidden, diff.To);
            Assert.Equal(diff.From, diff.To);
            // The serialized node must not contain the new plain-text password.
            Assert.DoesNotContain("other", JsonConvert.SerializeObject(changed));
        }
    }
}
