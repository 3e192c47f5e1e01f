/*
 * Tests JSON handling of the V3 model values: JobStepType, EmailTemplate and DayOfWeek travel as
 * plain strings and read back equal. Unlisted strings are kept as they are, null stays null, and a
 * number where a string is expected is refused.
 */
using Newtonsoft.Json;
using Xunit;

namespace Pelvazo.UpgradeService.V3.Models.Tests
{
    public class ModelJsonTests
    {
        private class Step
        {
            public JobStepType Type { get; set; }
            public DayOfWeek? Day { get; set; }
            public EmailTemplate Template { get; set; }
        }

        [Fact]
        public void Model_values_travel_as_their_plain_strings_and_come_back_equal()
        {
            var step = new Step { Type = JobStepType.StopHostForMaintenance, Day = DayOfWeek.Sunday, Template = EmailTemplate.NotifyIn24Hours };

            var json = JsonConvert.SerializeObject(step);
            Assert.Equal("{\"Type\":\"StopHostForMaintenance\",\"Day\":\"Sunday\",\"Template\":\"NotifyIn24Hours\"}", json);

            var back = JsonConvert.DeserializeObject<Step>(json);
            // Assert.True with == sends the comparison through these types' equality operator, not
            // Assert.Equal's default comparer.
            Assert.True(back.Type == JobStepType.StopHostForMaintenance);
            Assert.True(back.Day == DayOfWeek.Sunday);
            Assert.True(back.Template == EmailTemplate.NotifyIn24Hours);
        }

        [Fact]
        public void Unlisted_values_are_kept_null_stays_null_and_non_strings_are_refused()
        {
            var back = JsonConvert.DeserializeObject<Step>("{\"Type\":\"Reboot\",\"Day\":null,\"Template\":\"SubjectMessage\"}");
            // An unlisted value such as "Reboot" survives reading and can be read back through the
            // explicit string conversion.
            Assert.Equal("Reboot", (string) back.Type);
            Assert.Null(back.Day);

            Assert.Equal("{\"Type\":\"Reboot\",\"Day\":null,\"Template\":\"SubjectMessage\"}", JsonConvert.SerializeObject(back));
            Assert.Throws<JsonSerializationException>(() => JsonConvert.DeserializeObject<Step>("{\"Type\":3}"));
        }
    }
}
