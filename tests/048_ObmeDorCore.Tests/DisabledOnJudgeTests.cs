/*
 * Evaluates DisableOn rules for data-source settings. Each rule text is parsed against fixed
 * setting metadata into an IDisabledOnCondition, and DataSourceConditionSatisfiedJudge then
 * decides it against a settings collection, a stored-file provider and a gateway flag. Settings
 * fills the collection with defaults and gives Region no value, so a test can tell whether one
 * side of and/or was read. The tests cover negation, short-circuiting, in and not in lists,
 * comparison by stored value in the literal's type, the HasFile and HasGateway conditions, and the
 * case with no rule.
 */
using System;
using System.IO;
using System.Linq;
using ObmeDor.Core.Source;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Metadata;
using Pelvazo.DataSource.Api.Metadata.DisabledOn;
using Pelvazo.DataSource.Api.Metadata.Serialization;
using Xunit;

namespace ObmeDor.Core.Tests
{
    public class DisabledOnJudgeTests
    {
        /// <summary>
        /// The setting keys and types that a rule text is parsed against.
        /// </summary>
        private static readonly MDataSourceSetting[] Metadata =
        {
            new() { Key = "Mode", Type = MSettingType.Enum, LabelKey = "ModeLabel" },
            new() { Key = "UseSsl", Type = MSettingType.Bool, LabelKey = "UseSslLabel" },
            new() { Key = "Port", Type = MSettingType.Int, LabelKey = "PortLabel" },
            new() { Key = "Separator", Type = MSettingType.Character, LabelKey = "SeparatorLabel" },
            new() { Key = "Region", Type = MSettingType.String, LabelKey = "RegionLabel" },
        };

        private static readonly DataSourceConditionSatisfiedJudge Judge = new DataSourceConditionSatisfiedJudge();

        /// <summary>
        /// As the metadata builder does it: the setting's DisableOn text, parsed against all settings.
        /// </summary>
        private static Maybe<IDisabledOnCondition> DisableOn(string text) =>
            Maybe.From(text).Select(c => new DisabledOnConditionParser(new DisabledOnParser(), new DisabledOnTokenizer())
                .GetDisabledOnSettingConditionFromMetadata(c, Metadata));

        /// <summary>
        /// The defaults give Cloud, no SSL, port 443 and ',', so each test overrides only what its
        /// rule reads.
        /// </summary>
        private static IDataSourceSettingCollection Settings(string mode = "Cloud", bool useSsl = false, long port = 443, char separator = ',') =>
            new DataSourceSettingCollection(new IDataSourceSetting[]
            {
                new DataSourceEnumSetting("Mode", "Cloud service", mode),
                new DataSourceBooleanSetting("UseSsl", useSsl),
                new DataSourceLongSetting("Port", port),
                new DataSourceCharacterSetting("Separator", separator),
                // Region is in the metadata but has no value here.
            }, new Version(1, 0));

        /// <summary>
        /// Wraps the file flag in a StoredFile and passes hasGateway straight to the judge.
        /// </summary>
        private static bool Satisfies(string rule, IDataSourceSettingCollection settings, bool hasFile = false, bool hasGateway = false) =>
            Judge.Satisfies(DisableOn(rule), settings, new StoredFile(hasFile), hasGateway);

        [Fact]
        public void A_parsed_rule_is_evaluated_against_the_settings()
        {
            const string rule = "Mode == 'Cloud' and not UseSsl";

            // Cloud and not false is true; with UseSsl true the not makes the whole rule false.
            Assert.True(Satisfies(rule, Settings(mode: "Cloud", useSsl: false)));
            Assert.False(Satisfies(rule, Settings(mode: "Cloud", useSsl: true)));
        }

        [Fact]
        public void And_and_or_leave_the_right_side_unread_when_the_left_decides()
        {
            // Region has no value, so reading it throws; the left side must settle these first.
            Assert.True(Satisfies("UseSsl or Region == 'EU'", Settings(useSsl: true)));
            // UseSsl being true settles the or, and not UseSsl being false settles the and, so
            // Region is never read.
            Assert.False(Satisfies("not UseSsl and Region == 'EU'", Settings(useSsl: true)));

            // With UseSsl false, the or must read Region, which has no value, so
            // DataSourceSettingNotFoundException is thrown.
            Assert.Throws<DataSourceSettingNotFoundException>(() => Satisfies("UseSsl or Region == 'EU'", Settings(useSsl: false)));
        }

        [Fact]
        public void In_holds_when_any_listed_value_equals_the_setting_and_not_in_negates_it()
        {
            // 443 is in [80, 443], so in holds; it is not in [80, 8080], and not in [80, 443]
            // fails; 443 != 80 holds.
            Assert.True(Satisfies("Port in [80, 443]", Settings(port: 443)));
            Assert.False(Satisfies("Port in [80, 8080]", Settings(port: 443)));
            Assert.False(Satisfies("Port not in [80, 443]", Settings(port: 443)));
            Assert.True(Satisfies("Port != 80", Settings(port: 443)));
        }

        [Fact]
        public void Settings_compare_by_their_stored_value_in_the_type_of_the_literal()
        {
            // A character equals the one-letter string; an enum compares by its value, not its caption.
            Assert.True(Satisfies("Separator == ','", Settings(separator: ',')));
            // Mode is stored as Cloud with the caption Cloud service, so comparing with the
            // caption fails.
            Assert.False(Satisfies("Mode == 'Cloud service'", Settings(mode: "Cloud")));
            // A boolean setting equals the result of a nested condition.
            Assert.True(Satisfies("UseSsl == (Port == 443)", Settings(useSsl: true, port: 443)));
            // Port == 443 is true, so a UseSsl of false differs from it.
            Assert.False(Satisfies("UseSsl == (Port == 443)", Settings(useSsl: false, port: 443)));
        }

        [Fact]
        public void Stored_file_and_gateway_decide_their_conditions_and_no_rule_never_disables()
        {
            Assert.True(Satisfies("HasFile", Settings(), hasFile: true));
            Assert.False(Satisfies("HasFile", Settings(), hasFile: false));
            Assert.True(Satisfies("HasGateway and not HasFile", Settings(), hasGateway: true));
            Assert.False(Satisfies("HasGateway", Settings(), hasGateway: false));

            // With no rule the judge returns false even when a file and a gateway exist, so
            // nothing is disabled.
            Assert.False(Judge.Satisfies(Maybe.None<IDisabledOnCondition>(), Settings(), new StoredFile(true), true));
        }

        /// <summary>
        /// A file exists only when hasFile is set; otherwise its name and hash are null, and
        /// OpenStream always returns an empty stream.
        /// </summary>
        private sealed class StoredFile : IStoredFileStreamProvider
        {
            public StoredFile(bool hasFile) => HasFile = hasFile;

            public bool HasFile { get; }

            public string FileName => HasFile ? "key.pem" : null;

            public string ContentHash => HasFile ? "00" : null;

            public bool AmbiguousFile => false;

            public Stream OpenStream() => new MemoryStream();
        }
    }
}
