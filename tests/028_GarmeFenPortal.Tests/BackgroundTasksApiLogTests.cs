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
            var taskId = TaskId.New();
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

                Assert.Equal("started" + Environment.NewLine + "done", Encoding.UTF8.GetString(file.FileContents));
                Assert.Equal("Sales - 2026-12-01 10:00:00Z - Schedule - Log.txt", file.FileDownloadName);
            }
            finally
            {
                HttpContext.Current = previous;
            }
        }
    }
}
