/*
 * Drives ViewStateLockFilter by hand through the MVC action contexts of a small controller. Its
 * Save action takes the default kind of lock and Show takes a read lock. Two filters share one
 * lock provider, so the test shows that locks are kept per view state key: a read waits for a
 * write on the same key, while a write on another key goes ahead.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using GarmeFen.Portal.Filters;
using Moq;
using Pelvazo.DependencyInjection.Autofac;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Resources;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class ViewStateLockTests
    {
        public class ViewController : Controller
        {
            [Lock] public ActionResult Save() => new EmptyResult();
            [Lock(LockType.Read)] public ActionResult Show() => new EmptyResult();
        }

        /// <summary>
        /// Builds the executing context MVC would pass for the named action, each time with a new
        /// HTTP context whose Items is a real Hashtable.
        /// </summary>
        private static ActionExecutingContext Executing(string action)
        {
            var http = new Mock<HttpContextBase>();
            http.Setup(h => h.Items).Returns(new Hashtable());
            var context = new ControllerContext(http.Object, new RouteData(), new ViewController());
            var descriptor = new ReflectedControllerDescriptor(typeof(ViewController)).FindAction(context, action);
            return new ActionExecutingContext(context, descriptor, new Dictionary<string, object>());
        }

        [Fact]
        public void AWriteActionHoldsTheViewStatesLockUntilItHasRun()
        {
            var builder = new AutofacContainerBuilder();
            builder.RegisterAttributedClasses(typeof(ViewStateLockProvider).Assembly);
            // The provider comes from the filters' own assembly, and both filters share this one
            // instance.
            var locks = builder.Build().Resolve<IViewStateLockProvider>();
            var filter = new ViewStateLockFilter(Mock.Of<IViewState>(v => v.ViewStateKey == new ViewStateKey("v1")), locks);
            var other = new ViewStateLockFilter(Mock.Of<IViewState>(v => v.ViewStateKey == new ViewStateKey("v2")), locks);

            var save = Executing("Save");
            filter.OnActionExecuting(save);
            var show = Task.Run(() => filter.OnActionExecuting(Executing("Show")));
            // Show on the same key blocks while Save holds the lock, and after 300 ms it is still
            // waiting.
            Assert.False(show.Wait(300));
            // Save on key v2 is not held up by the lock on v1.
            Assert.True(Task.Run(() => other.OnActionExecuting(Executing("Save"))).Wait(5000));

            // Ending Save releases the lock, and the waiting Show goes on.
            filter.OnActionExecuted(new ActionExecutedContext(save, save.ActionDescriptor, false, null));
            Assert.True(show.Wait(5000));
        }
    }
}
