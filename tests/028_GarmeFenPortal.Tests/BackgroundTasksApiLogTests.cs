/*
 * Tests the task log download on two controllers built from the portal container.
 * BackgroundTasksApiController.Log joins a task's log lines with line breaks into a UTF-8 file
 * named from the task's source, queued time and trigger. BackgroundTasksController.Log gives the
 * lines only when the security service lets the current user manage the task's source resource,
 * and an empty file otherwise. Both tests resolve the controller in a request scope on a fake
 * HttpContext that is put back afterwards.
 */
using System;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Portal.Controllers;
using Moq;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Models.BackgroundTasks;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    [Collection("PortalStatics")]
    public class BackgroundTasksApiLogTests
    {
        [Fact]
        public void TheBackgroundTasksApiDownloadsATasksLogFromThePortalContainer()
        {
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            // The repository mock and the log provider mock answer only for this id.
            var taskId = TaskId.New();
            // SourceName, QueuedTime and Trigger are the values the download name is built from.
            var task = Mock.Of<ITask>(t => t.Id == taskId && t.SourceName == "Sales" && t.QueuedTime == new DateTime(2026, 12, 1, 10, 0, 0) && t.Trigger == "Schedule");
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<GarmeFen.Core.Settings.New.IIsInCloudSetting>());
            builder.RegisterInstance(new AmbientRequestContext(), true).As<IRequestContext>();
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Logging.ILoggerControl>());
            builder.RegisterInstance(Mock.Of<IBackgroundTaskRepository>(r => r[taskId] == task)).As<IBackgroundTaskRepository>();
            builder.RegisterInstance(Mock.Of<ITaskLogMessageProvider>(p => p.RetrieveLogMessagesForTask(taskId) == new[] { "started", "done" })).As<ITaskLogMessageProvider>();
            var container = builder.Build();
            var previous = HttpContext.Current;
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            try
            {
                var controller = container.Resolve<GarmeFen.Portal.Modules.IRequestScopeFactory>()
                    .Create(new RequestContext(new HttpContextWrapper(HttpContext.Current), new RouteData()))
                    .Resolve<BackgroundTasksApiController>();

                var file = Assert.IsType<FileContentResult>(controller.Log(taskId));

                // The lines are joined with Environment.NewLine and encoded as UTF-8.
                Assert.Equal("started" + Environment.NewLine + "done", Encoding.UTF8.GetString(file.FileContents));
                // The name joins the source, the queued time in .NET's universal sortable "u"
                // pattern, the trigger and Log.txt with " - ".
                Assert.Equal("Sales - 2026-12-01 10:00:00Z - Schedule - Log.txt", file.FileDownloadName);
            }
            finally
            {
                HttpContext.Current = previous;
            }
        }

        [Fact]
        public void TheTaskPageGivesTheLogOnlyOfTasksWhoseActionTheUserMayManage()
        {
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            var user = new GarmeFen.Core.Security.User("Ann", "Ann", "ann", "ann", null);
            var managed = new GarmeFen.Core.Resources.ResourceProperties { Id = Guid.NewGuid() };
            var other = new GarmeFen.Core.Resources.ResourceProperties { Id = Guid.NewGuid() };
            // Each task points at its resource through SourceId, and the resource service maps
            // those ids back to the properties that the security check receives.
            var managedTask = Mock.Of<ITask>(t => t.Id == TaskId.New() && t.SourceId == managed.Id);
            var otherTask = Mock.Of<ITask>(t => t.Id == TaskId.New() && t.SourceId == other.Id);
            var resources = Mock.Of<GarmeFen.Core.Resources.IUserResourceService>(r => r.GetResourceProperties(managed.Id) == managed && r.GetResourceProperties(other.Id) == other);
            var security = new Mock<GarmeFen.Core.Security.ISecurityService>();
            // Only the managed resource is allowed; for the other one the loose mock returns
            // false.
            security.Setup(s => s.CanManageResources(managed, user)).Returns(true);
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<GarmeFen.Core.Settings.New.IIsInCloudSetting>());
            builder.RegisterInstance(new AmbientRequestContext(), true).As<IRequestContext>();
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Logging.ILoggerControl>());
            // The current user comes from IUserProvider, with UserAvailable true so there is a
            // user to check.
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Security.IUserProvider>(u => u.User == user && u.UserAvailable)).As<GarmeFen.Core.Security.IUserProvider>();
            builder.RegisterInstance(resources).As<GarmeFen.Core.Resources.IUserResourceService>();
            builder.RegisterInstance(security.Object).As<GarmeFen.Core.Security.ISecurityService>();
            builder.RegisterInstance(Mock.Of<IBackgroundTaskRepository>(r => r[managedTask.Id] == managedTask && r[otherTask.Id] == otherTask)).As<IBackgroundTaskRepository>();
            // Every task has the same log, so the difference below comes only from the security
            // check.
            builder.RegisterInstance(Mock.Of<ITaskLogMessageProvider>(p => p.RetrieveLogMessagesForTask(It.IsAny<TaskId>()) == new[] { "done" })).As<ITaskLogMessageProvider>();
            var container = builder.Build();
            var previous = HttpContext.Current;
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/BackgroundTasks/Log", "pageKey=page"), new HttpResponse(TextWriter.Null));
            try
            {
                var controller = container.Resolve<GarmeFen.Portal.Modules.IRequestScopeFactory>()
                    .Create(new RequestContext(new HttpContextWrapper(HttpContext.Current), new RouteData()))
                    .Resolve<BackgroundTasksController>();

                Assert.Equal("done", Encoding.UTF8.GetString(((FileContentResult)controller.Log(managedTask.Id)).FileContents));
                // A task the user may not manage still gets a file result, but with no bytes.
                Assert.Empty(((FileContentResult)controller.Log(otherTask.Id)).FileContents);
            }
            finally
            {
                HttpContext.Current = previous;
            }
        }
    }
}
