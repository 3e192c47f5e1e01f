/*
 * Runs the Teams notification scheduler taken from the portal's real container against mocked
 * storage, sending, clock, trigger and evaluator, to see how repeated evaluation failures disable
 * a notification. The clock returns the local now variable, so moving now between calls to
 * EvaluateScheduledNotifications advances time. The repository lists the notification only while
 * it is active, so once it is disabled it is no longer evaluated.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Copilot;
using GarmeFen.Portal.Copilot.TeamsBot;
using Moq;
using Pelvazo.Threading;
using Pelvazo.Time;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class TeamsNotificationSchedulerTests
    {
        [Fact]
        public async Task NotificationFailingForTheThresholdIsDisabledAndTheUserIsToldOnce()
        {
            var now = new DateTime(2026, 3, 2, 10, 0, 0, DateTimeKind.Utc);
            var notification = TeamsAiNotification.Create("conversation-1", "ann", "Tell me when sales fall", null, "0 * * * *", Guid.NewGuid(), now);
            var repository = new Mock<ITeamsAiNotificationRepository>();
            repository.Setup(r => r.GetActive()).Returns(() => notification.IsActive ? [notification] : []);
            var sender = new Mock<ITeamsAiNotificationSender>();
            var clock = new Mock<IClock>();
            clock.Setup(c => c.UtcNow).Returns(() => now);

            // Gives the AppDomain an application path three folders above the test output folder,
            // as a hosted application would have.
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>());
            builder.RegisterInstance(repository.Object).As<ITeamsAiNotificationRepository>();
            builder.RegisterInstance(sender.Object).As<ITeamsAiNotificationSender>();
            builder.RegisterInstance(clock.Object).As<IClock>();
            builder.RegisterInstance(Mock.Of<ISystemSettingsStore>()).As<ISystemSettingsStore>();   // nothing stored: the settings' defaults
            // The trigger always fires, so every scheduler run evaluates the notification.
            builder.RegisterInstance(Mock.Of<ITeamsAiNotificationTriggerChecker>(c => c.ShouldTrigger(It.IsAny<TeamsAiNotification>(), It.IsAny<DateTimeOffset>()))).As<ITeamsAiNotificationTriggerChecker>();
            builder.RegisterInstance(Mock.Of<IDirectoryAccess>(d => d.GetPelvazoUser("ann", It.IsAny<CancellationToken>()) == Task.FromResult(new User("Ann", "Ann", "ann", "ann")))).As<IDirectoryAccess>();
            // The model's turn fails every time (the resource's cube can't be reached).
            builder.RegisterInstance(Mock.Of<ITeamsAiNotificationEvaluator>(e => e.Evaluate(notification, It.IsAny<CancellationToken>())
                == Task.FromResult(new NotificationEvaluationResult(false, Array.Empty<string>(), Array.Empty<CopilotImageAttachment>(), "Cube unreachable", false)))).As<ITeamsAiNotificationEvaluator>();
            var container = builder.Build();   // not disposed: the repeated tasks made beside this one were never started
            // Each repeated task is built on its own, and those whose dependencies can't be
            // resolved here are skipped, which leaves the single scheduler service.
            var scheduler = container.Resolve<IEnumerable<Lazy<IRepeatedTask>>>()
                .Select(t => { try { return t.Value; } catch (Autofac.Core.DependencyResolutionException) { return null; } })
                .OfType<TeamsAiNotificationSchedulerService>().Single();

            // Two failures 59 minutes apart stay under the threshold: the notification is still
            // active and has two consecutive failures.
            await scheduler.EvaluateScheduledNotifications(CancellationToken.None);
            now = now.AddMinutes(59);
            await scheduler.EvaluateScheduledNotifications(CancellationToken.None);
            Assert.True(notification.IsActive);
            Assert.Equal(2, notification.ConsecutiveFailures);

            // An hour (the default threshold) after the first failure the notification is switched off.
            now = now.AddMinutes(1);
            // The third failure comes 60 minutes after the first and disables the notification.
            // The next run finds nothing active, so the user is told only once.
            await scheduler.EvaluateScheduledNotifications(CancellationToken.None);
            await scheduler.EvaluateScheduledNotifications(CancellationToken.None);

            Assert.False(notification.IsActive);
            Assert.Equal("Cube unreachable", notification.LastResult);
            // The disabled state is saved through the repository.
            repository.Verify(r => r.Update(It.Is<TeamsAiNotification>(n => !n.IsActive)));
            // Exactly one message is sent, and it names the 60 minutes and the last error.
            sender.Verify(s => s.SendNotification(notification, It.Is<NotificationEvaluationResult>(r =>
                r.Messages.Single().Contains("Disabled after 60 minutes") && r.Messages.Single().Contains("Cube unreachable")), It.IsAny<CancellationToken>()), Times.Once);
        }
    }
}
