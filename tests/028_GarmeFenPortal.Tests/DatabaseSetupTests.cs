/*
 * The Test helper runs DatabaseConnectionManager.TestConnection against a SQL manager whose every
 * check passes except two it varies: the connection result and the stored database version. The
 * product's minimum supported version is 8.0 and its build is 9.1. The facts read the result's
 * Status and Message.
 */
using System;
using GarmeFen.Core;
using GarmeFen.Core.Persistence.Sql.Configuration;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Helpers.Admin.Database;
using GarmeFen.Portal.Models.Admin.Database;
using Moq;
using Xunit;
using Status = GarmeFen.Core.Resources.DataSources.Status;

namespace GarmeFen.Portal.Tests
{
    public class DatabaseSetupTests
    {
        /// <summary>
        /// Builds a new SQL manager and DatabaseConnectionManager on every call, so the facts don't
        /// share state.
        /// </summary>
        private static SqlServerConnectionResult Test(ConnectionResult canConnect, string storedVersion)
        {
            var sql = new Mock<ISqlServerConnectionManager>();
            sql.Setup(s => s.CanConnect(It.IsAny<SqlServerConnectionInfo>())).Returns(canConnect);
            sql.Setup(s => s.IsSupportedServerVersion(It.IsAny<SqlServerConnectionInfo>())).Returns(true);
            sql.Setup(s => s.DatabaseExists(It.IsAny<SqlDatabaseConnectionInfo>())).Returns(true);
            sql.Setup(s => s.CanUseDatabase(It.IsAny<SqlDatabaseConnectionInfo>())).Returns(true);
            sql.Setup(s => s.GetDatabaseInfo(It.IsAny<SqlDatabaseConnectionInfo>())).Returns(new SqlDatabaseInfo("Portal", "", storedVersion));
            var product = Mock.Of<IProductInformation>(p => p.MinimumSupportedVersion == new Version(8, 0) && p.BuildVersionNumber == new Version(9, 1));
            var manager = new DatabaseConnectionManager(sql.Object, null, null, null, null, new SqlConnectionInfoFactory(), null, null,
                                                        new DatabaseVersionChecker(product), product, new WebFarmEnabled(Mock.Of<ISystemSettingsStore>()), null);

            return manager.TestConnection(new DatabaseConfig { ServerConfig = new ServerConfig { Server = "127.0.0.1" }, DatabaseName = "Portal" });
        }

        [Fact]
        public void AnExistingDatabaseIsCheckedAgainstTheVersionsThisBuildCanTake()
        {
            // A version inside the range gives Pass.
            Assert.Equal(Status.Pass, Test(ConnectionResult.Success, "9.0.7575.0").Status);

            // A database below the minimum gives a Warning whose message names the minimum 8.0.
            var tooOld = Test(ConnectionResult.Success, "7.5.0.0");
            Assert.Equal(Status.Warning, tooOld.Status);
            Assert.Contains("8.0", tooOld.Message);
            // A database newer than this build is reported as "newer"; only the message is checked
            // here.
            Assert.Contains("newer", Test(ConnectionResult.Success, "9.2.0.0").Message);
        }

        [Fact]
        public void AServerThatCantBeReachedIsReportedWithItsReason()
        {
            // The version given here is in range, so only the failed connection affects the
            // result.
            var result = Test(ConnectionResult.Fail("network path not found"), "9.0.0.0");

            Assert.Equal(Status.Warning, result.Status);
            // The reason from ConnectionResult.Fail is carried into the message.
            Assert.Contains("network path not found", result.Message);
        }
    }
}
