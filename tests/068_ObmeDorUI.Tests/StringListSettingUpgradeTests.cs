/*
 * Feeds a serialized data source in its old form, whose string-list setting holds plain strings,
 * to the optioned string-list upgrader, and checks that the list becomes option objects under the
 * same key.
 */
using System.Linq;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R69;
using Pelvazo.Serialization;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class StringListSettingUpgradeTests
    {
        /// <summary>
        /// Lists sit in $values wrappers, both for the settings array and for the string list. The
        /// Server setting is a plain string that must keep its place, as the key order check shows.
        /// </summary>
        private const string OldSageX3DataSource = @"{
  ""TypeProperties"": { ""AssemblyQualifiedName"": ""ObmeDor.DataSource.SageX3.SageX3DataSource, ObmeDor.DataSource.SageX3"" },
  ""Settings"": { ""$values"": [
    { ""Key"": ""Server"", ""Value"": ""x3"" },
    { ""Key"": ""SelectedCompanies"", ""Value"": { ""$values"": [ ""A1"", ""B2"" ] } } ] }
}";

        [Fact]
        public void An_old_string_list_setting_becomes_a_list_of_option_captions_under_the_same_key()
        {
            var json = OldSageX3DataSource.ParseJsonObject();

            // Upgrade changes the parsed object in place, which is why the assertions read json
            // itself afterwards.
            new OptionedStringListDataSourceSettingsUpgraderAdapter(new SageX3StringListSettingUpgradeDescriptor()).Upgrade(json, null);

            var settings = json.ValueAs<JsonObject>("Settings").ValueAs<JsonArray>("$values").Values<JsonObject>().ToList();
            Assert.Equal(new[] { "Server", "SelectedCompanies" }, settings.Select(s => s.ValueAs<string>("Key")));
            var options = settings[1].ValueAs<JsonObject>("Value").ValueAs<JsonArray>("$values").Values<JsonObject>().ToList();
            // Each old string supplies both the Caption and the Value of its option.
            Assert.Equal(new[] { "A1", "B2" }, options.Select(o => o.ValueAs<string>("Caption")));
            Assert.Equal(new[] { "A1", "B2" }, options.Select(o => o.ValueAs<string>("Value")));
        }
    }
}
