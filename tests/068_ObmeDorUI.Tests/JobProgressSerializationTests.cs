/*
 * Checks that a date argument wrapped for a job progress message parses back to an equal LocalDate
 * value.
 */
using NodaTime;
using ObmeDor.UI.Helper;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class JobProgressSerializationTests
    {
        [Fact]
        public void A_date_argument_of_a_job_message_is_read_back_as_the_same_date()
        {
            var date = new LocalDate(2024, 5, 10);

            Assert.Equal<object>(date, SerializableSafeData.Create(date).ParseObjects());
        }
    }
}
