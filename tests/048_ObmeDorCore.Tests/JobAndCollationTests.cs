/*
 * Runs a job built from a plain action, once normally and once with a token that is already
 * cancelled. It also checks how source collation flags map, through the modeller collation, to SQL
 * Server collation names.
 */
using System.Threading;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;
using ObmeDor.Core.Warehouse;
using ObmeDor.DataSource.Collations;
using Serilog.Core;
using Xunit;

namespace ObmeDor.Core.Tests
{
    public class JobAndCollationTests
    {
        [Fact]
        public void JobRunsItsActionAndFinishesWithSuccess()
        {
            var ran = 0;
            // ran counts the calls, so the first test proves the action runs exactly once.
            var job = JobBuilder.Create(() => ran++);

            job.Run(Logger.None, CancellationToken.None);

            Assert.Equal(1, ran);
            Assert.Equal(JobState.Finished, job.State);
            Assert.Equal(JobResult.Success, job.Result);
            Assert.True(job.StartTime <= job.EndTime);
        }

        [Fact]
        public void JobCancelledBeforeItStartsSkipsItsAction()
        {
            var ran = false;
            var job = JobBuilder.Create(() => ran = true);

            // The token is cancelled before Run, so the job ends Canceled without ever recording a
            // start time.
            job.Run(Logger.None, new CancellationToken(true));

            Assert.False(ran);
            Assert.Equal(JobResult.Canceled, job.Result);
            Assert.Null(job.StartTime);
        }

        [Fact]
        public void SourceCollationGivesTheWarehouseCollationName()
        {
            var names = new WindowsCollationNameGenerator();

            // The first Dictionary flag sets case sensitivity (CS or CI) and the second sets
            // accent sensitivity (AS or AI). Binary maps to BIN2.
            Assert.Equal("Latin1_General_100_CI_AS", names.GenerateName(SourceCollation.Dictionary(false, true).ToModellerCollation()));
            Assert.Equal("Latin1_General_100_CS_AI", names.GenerateName(SourceCollation.Dictionary(true, false).ToModellerCollation()));
            Assert.Equal("Latin1_General_100_BIN2", names.GenerateName(SourceCollation.Binary.ToModellerCollation()));
        }
    }
}
