/*
 * Parses disabled-on rules against a fixed list of typed settings. The tests check the condition
 * tree the parser builds, its operator precedence and keyword handling, and the exception type
 * thrown for each kind of malformed rule.
 */
using System;
using Pelvazo.DataSource.Api.Metadata;
using Pelvazo.DataSource.Api.Metadata.DisabledOn;
using Pelvazo.DataSource.Api.Metadata.Serialization;
using Xunit;

namespace Pelvazo.DataSource.Api.Metadata.Tests
{
    public class DisabledOnTests
    {
        /// <summary>
        /// These are the only settings a rule may name. "notify" starts with the keyword not, and
        /// KeyFile has the File type.
        /// </summary>
        private static readonly MDataSourceSetting[] Settings =
        {
            new() { Key = "Mode", Type = MSettingType.Enum, LabelKey = "ModeLabel" },
            new() { Key = "UseSsl", Type = MSettingType.Bool, LabelKey = "UseSslLabel" },
            new() { Key = "Port", Type = MSettingType.Int, LabelKey = "PortLabel" },
            new() { Key = "KeyFile", Type = MSettingType.File, LabelKey = "KeyFileLabel" },
            new() { Key = "notify", Type = MSettingType.Bool, LabelKey = "NotifyLabel" },
        };

        /// <summary>
        /// Each call builds a fresh parser from a tokenizer and a parser stage and checks the rule
        /// against Settings.
        /// </summary>
        private static IDisabledOnCondition Parse(string condition) =>
            new DisabledOnConditionParser(new DisabledOnParser(), new DisabledOnTokenizer())
                .GetDisabledOnSettingConditionFromMetadata(condition, Settings);

        [Fact]
        public void A_rule_is_parsed_into_a_checked_condition_tree()
        {
            var and = Assert.IsType<AndCondition>(Parse("Mode == 'Cloud' and not UseSsl"));

            var equal = Assert.IsType<EqualCondition>(and.LeftCondition);
            Assert.Equal("Mode", Assert.IsType<SettingReference>(equal.LeftValue).Value);
            // Literal values are a union: AsT1 holds text such as "Cloud", and AsT0 holds a long
            // such as 1.
            Assert.Equal("Cloud", Assert.IsType<Literal>(equal.RightValue).Value.AsT1);
            var not = Assert.IsType<NotCondition>(and.RightCondition);
            // A Bool setting on its own becomes a BooleanSettingReference, here wrapped in not.
            Assert.Equal("UseSsl", Assert.IsType<BooleanSettingReference>(not.Condition).Value);
        }

        [Fact]
        public void And_binds_tighter_than_or_and_not_in_negates_the_membership_test()
        {
            // This parses as HasFile or (UseSsl and not (Port in [1, 2])). HasFile is a keyword,
            // not one of the listed settings.
            var or = Assert.IsType<OrCondition>(Parse("HasFile or UseSsl and Port not in [1, 2]"));

            Assert.IsType<HasFileCondition>(or.LeftCondition);
            var and = Assert.IsType<AndCondition>(or.RightCondition);
            var @in = Assert.IsType<InCondition>(Assert.IsType<NotCondition>(and.RightCondition).Condition);
            Assert.Equal(new[] { 1L, 2L }, Array.ConvertAll(@in.Values, v => ((Literal)v).Value.AsT0));
        }

        [Fact]
        public void A_setting_named_like_a_keyword_prefix_is_read_as_that_setting()
        {
            var or = Assert.IsType<OrCondition>(Parse("notify or HasFile"));

            Assert.Equal("notify", Assert.IsType<BooleanSettingReference>(or.LeftCondition).Value);
            Assert.IsType<HasFileCondition>(or.RightCondition);
        }

        [Theory]
        [InlineData("Mode ==", "FailedToParseConditionException")]
        [InlineData("UseSsl UseSsl", "FailedToParseConditionException")]
        [InlineData("Region == 'EU'", "UnknownSettingException")]
        [InlineData("Port == 'eighty'", "SettingTypeMismatchException")]
        [InlineData("Port in [1, 'two']", "SettingTypeMismatchException")]
        [InlineData("Port in 1", "ExpectedArrayException")]
        [InlineData("Mode", "BooleanValueExpectedException")]
        [InlineData("KeyFile == 'a.pem'", "SettingNotAllowedException")]
        [InlineData("Port == 1 == 2", "NotSupportedException")]
        public void A_malformed_rule_is_rejected(string condition, string expectedError)
        {
            var error = Assert.ThrowsAny<Exception>(() => Parse(condition));

            // The exact exception type is checked by name. For example, "Mode" alone names an Enum
            // setting where a boolean is needed, and KeyFile is a File setting, which rules may
            // not compare.
            Assert.Equal(expectedError, error.GetType().Name);
        }
    }
}
