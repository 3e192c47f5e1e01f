#pragma warning disable CS0612 // ApplicationSettings is marked obsolete
using GarmeFen.Core.Persistence.Sql;
using GarmeFen.Core.Settings;
using Xunit;

namespace GarmeFen.Core.Tests
{
    public class ApplicationSettingsTests
    {
        [Fact]
        public void BackgroundServersAreTrimmedAndCommandsTakeTheTimeout()
        {
            using (ApplicationSettings.Override(new SimpleApplicationSettings { BackgroundTaskServers = "web1, ,web2 ", DatabaseCommandTimeoutSeconds = 90 }))
            {
                Assert.Equal(new[] { "web1", "web2" }, ApplicationSettings.Current.BackgroundTaskServerList());
                Assert.Equal(90, SqlCommandFactory.Create("select 1").CommandTimeout);
            }
        }
    }
}
