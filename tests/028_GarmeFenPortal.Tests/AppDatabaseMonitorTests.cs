/*
 * Checks AppDatabaseMonitor. A persistence manager whose IsOnline throws counts as offline, and
 * the shared status follows each check. Observers hear only changes, and an observer that throws
 * does not stop the others from being told.
 */
using System;
using System.Reactive.Concurrency;
using GarmeFen.Core;
using GarmeFen.Core.Persistence;
using GarmeFen.Portal.Helpers;
using Moq;
using Serilog.Core;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class AppDatabaseMonitorTests
    {
        [Fact]
        public void DatabaseThatCannotBeReachedIsReportedOfflineUntilItAnswers()
        {
            var persistence = new Mock<IPersistenceManager>();
            persistence.Setup(p => p.IsOnline).Throws(new InvalidOperationException("no server at 127.0.0.1"));
            var status = new AppDatabaseOnlineStatus();
            var observer = new Mock<IAppDatabaseOnlineObserver>();
            var failing = new Mock<IAppDatabaseOnlineObserver>();
            failing.Setup(o => o.OnNext(It.IsAny<bool>())).Throws(new InvalidOperationException());
            // HistoricalScheduler never moves forward by itself, so checks run only through Start
            // and CheckNow.
            var monitor = new AppDatabaseMonitor(Logger.None, new HistoricalScheduler(), persistence.Object, status, new[] { failing.Object, observer.Object });

            monitor.Start();
            Assert.False(status.IsOnline);
            observer.Verify(o => o.OnNext(false), Times.Once);

            persistence.Setup(p => p.IsOnline).Returns(true);
            monitor.CheckNow();
            // Two online checks in a row, but Times.Once below shows that the unchanged result is
            // not sent again.
            monitor.CheckNow();
            Assert.True(status.IsOnline);
            observer.Verify(o => o.OnNext(true), Times.Once);
        }
    }
}
