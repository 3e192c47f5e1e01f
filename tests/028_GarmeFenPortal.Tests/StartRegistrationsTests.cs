/*
 * Builds the portal container as the application start does, without a database, and checks two of
 * its registrations. SystemSettingsController lists GarbageCollectionMinutes as an integer setting
 * whose default and minimum are both 5. A message sent through a task's messenger creates a queued
 * task in the background task repository. Each test builds its own container through the shared
 * helper, which also sets the AppDomain path data.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Routing;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.BackgroundTasks.Messaging;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using GarmeFen.Resources.PublicationRules.Status;
using Moq;
using Pelvazo.Cryptography;
using Pelvazo.Web.Core;
using Xunit;
using TaskStatus = GarmeFen.Core.BackgroundTasks.TaskStatus;

namespace GarmeFen.Portal.Tests
{
    [Collection("PortalStatics")]
    public class StartRegistrationsTests
    {
        // The portal's container as the start builds it (no database configured), with the logger control Global registers.
        private static Pelvazo.DependencyInjection.IContainer BuildPortalContainer()
        {
            // The physical and virtual paths HttpRuntime reads, pointing three folders above the
            // test binaries.
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>());
            builder.RegisterInstance(new AmbientRequestContext(), true).As<IRequestContext>();
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Logging.ILoggerControl>());
            return builder.Build();
        }

        [Fact]
        public void SystemSettingsGetSettingsListsTheVisibleSystemSettingsWithTheirValues()
        {
            var container = BuildPortalContainer();
            var previous = HttpContext.Current;
            // Both statics are captured here and restored in finally.
            var previousKeys = EncryptionSettingsProvider.KeyProvider;
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/SystemSettings/GetSettings", ""), new HttpResponse(TextWriter.Null));
            // As Application_Start sets it: the secure settings' default values are encrypted with it.
            EncryptionSettingsProvider.KeyProvider = container.Resolve<IKeyProvider>();
            try
            {
                var scope = container.Resolve<GarmeFen.Portal.Modules.IRequestScopeFactory>()
                    .Create(new RequestContext(new HttpContextWrapper(HttpContext.Current), new RouteData()));

                // ToList enumerates the settings once, so every assertion reads the same view
                // models.
                var settings = scope.Resolve<SystemSettingsController>().GetSettings().Data.ToList();

                // Assert.Single with a predicate fails on zero or several matches. IsType then
                // checks the concrete type and returns it cast.
                var garbageCollection = Assert.IsType<IntegerSettingViewModel>(Assert.Single(settings, s => s.Key == "GarbageCollectionMinutes"));
                Assert.Equal(5, garbageCollection.Value);
                Assert.Equal(5, garbageCollection.Minimum);
                // The caption is the key split into words.
                Assert.Equal("Garbage Collection Minutes", garbageCollection.Caption);
            }
            finally
            {
                HttpContext.Current = previous;
                EncryptionSettingsProvider.KeyProvider = previousKeys;
            }
        }

        [Fact]
        public void ATasksMessagesAreRecordedInTheBackgroundTaskRepository()
        {
            var container = BuildPortalContainer();
            // A fresh id, so the lookups below can only find the task this message creates.
            var taskId = TaskId.New();

            // As a publication rule's run starts its task: its messenger sends the message that makes the task.
            container.Resolve<IMessengerFactory>().ForTask(taskId).Send(new BurstStarted(Guid.NewGuid(), "Monthly sales", null, "Manual"));

            var tasks = container.Resolve<IBackgroundTaskRepository>();
            // The indexer finds the task by id; NotNull shows that the message created it.
            var task = tasks[taskId];
            Assert.NotNull(task);
            Assert.Equal(TaskStatus.Queued, task.Status);
            // Compared with Equals, and limited to today's range, where a task created just now
            // must appear.
            Assert.Contains(tasks.GetTasks(TaskTimeRange.Today), t => t.Id.Equals(taskId));
        }
    }
}
