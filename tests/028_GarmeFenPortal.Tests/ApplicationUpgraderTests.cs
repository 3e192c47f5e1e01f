/*
 * Tests ApplicationUpgrader with hand-written fakes. Upgrader records its FromDatabaseVersion when
 * it runs. Runner records each cache type it is asked for and hands the step the contents or the
 * resources upgrader. Create fixes every stored setting at 70 and supplies system upgraders from
 * 80, 60 and 70, out of order.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Initialization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using Moq;
using Serilog.Core;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class ApplicationUpgraderTests
    {
        private class Upgrader(int from, List<int> ran) : ISystemUpgrader
        {
            public int FromDatabaseVersion => from;
            public void Upgrade() => ran.Add(from);
        }

        private class Runner(IAllContentsUpgrader contents, IAllResourcesUpgrader resources, List<CacheType> caches) : IScopedCacheUpgraderRunner
        {
            /// <summary>
            /// The void form goes through the generic form with a dummy true result, so both forms
            /// record the cache type.
            /// </summary>
            public void Run<TUpgrader>(Action<TUpgrader> onUpgrade, CacheType cacheType) => Run<TUpgrader, bool>(u => { onUpgrade(u); return true; }, cacheType);

            public TResult Run<TUpgrader, TResult>(Func<TUpgrader, TResult> onUpgrade, CacheType cacheType)
            {
                caches.Add(cacheType);
                // Any upgrader type other than IAllContentsUpgrader is given the resources
                // upgrader.
                return onUpgrade((TUpgrader)(typeof(TUpgrader) == typeof(IAllContentsUpgrader) ? contents : (object)resources));
            }
        }

        private static ApplicationUpgrader Create(ISettingsUpgrader settings, List<int> ran, IAllContentsUpgrader contents, IAllResourcesUpgrader resources,
                                                  List<CacheType> caches, IApplicationUpgradeProgressTracker progress)
        {
            var store = new Mock<ISystemSettingsStore>();
            // Every setting read returns "70", which DatabaseVersion reads as the stored database
            // version.
            store.Setup(s => s.GetSetting(It.IsAny<ISetting>())).Returns("70");
            return new ApplicationUpgrader(progress, new DatabaseVersion(store.Object), settings,
                                           new ISystemUpgrader[] { new Upgrader(80, ran), new Upgrader(60, ran), new Upgrader(70, ran) },
                                           Mock.Of<ILegacyFeaturesUpgrader>(), new Runner(contents, resources, caches), Array.Empty<IExternalResourcesUpgrader>(), Logger.None);
        }

        [Fact]
        public void UpgradesFromTheStoredDatabaseVersionInOrderAndReportsTheUpgrade()
        {
            var ran = new List<int>();
            var caches = new List<CacheType>();
            var contents = new Mock<IAllContentsUpgrader>();
            var reportId = Guid.NewGuid();
            var resources = new Mock<IAllResourcesUpgrader>();
            resources.Setup(r => r.Upgrade()).Returns(new[] { reportId });
            var progress = new ApplicationUpgradeProgressTracker();
            InitializationInfo info = null;

            Create(Mock.Of<ISettingsUpgrader>(), ran, contents.Object, resources.Object, caches, progress).Run(i => info = i).Wait();

            // From stored version 70, the upgrader from 60 is skipped, and 70 then 80 run in
            // ascending order regardless of the array's order.
            Assert.Equal(new[] { 70, 80 }, ran.ToArray());
            contents.Verify(c => c.Upgrade(70));
            // Contents run with the cache and resources without the resource cache, in that order.
            Assert.Equal(new[] { CacheType.UseCache, CacheType.NoResourceCache }, caches.ToArray());
            // The report id returned by the resources upgrader reaches the completion callback.
            Assert.Equal(reportId, info.UpgradeReportId);
            Assert.Equal(100, progress.PercentComplete);
        }

        [Fact]
        public async System.Threading.Tasks.Task AFailingStepMarksTheProgressFailedAndStopsTheUpgrade()
        {
            var ran = new List<int>();
            var settings = new Mock<ISettingsUpgrader>();
            settings.Setup(s => s.Upgrade()).Throws(new InvalidOperationException("settings"));
            var progress = new ApplicationUpgradeProgressTracker();

            // The completion callback throws if it is reached, so the exception must come from the
            // settings step, before any system upgrader.
            await Assert.ThrowsAsync<InvalidOperationException>(() => Create(settings.Object, ran, Mock.Of<IAllContentsUpgrader>(), Mock.Of<IAllResourcesUpgrader>(), new List<CacheType>(), progress)
                                                          .Run(_ => throw new Exception("no completion expected")));
            Assert.True(progress.HasFailed);
            Assert.Empty(ran);
        }
    }
}
