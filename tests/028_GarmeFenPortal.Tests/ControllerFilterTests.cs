/*
 * Runs the action filters that ControllerFilterProvider finds for a controller, using a container
 * that ControllerScopeStore ties to that controller instance. It checks that a
 * SystemAdministratorsOnly controller answers 403 to non-administrators for both its synchronous
 * and its Task-returning action, and lets administrators through. It also checks that a controller
 * without the attribute passes even for a non-administrator.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Mvc;
using System.Web.Mvc.Async;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Filters;
using GarmeFen.Portal.Helpers.Admin;
using GarmeFen.Portal.Modules;
using Moq;
using Pelvazo.DependencyInjection.Autofac;
using Pelvazo.Web.Core.Api;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class ControllerFilterTests
    {
        [SystemAdministratorsOnly]
        public class SetupController : Controller
        {
            public ActionResult Index() => new EmptyResult();

            public Task<ActionResult> Initialize() => Task.FromResult<ActionResult>(new EmptyResult());
        }

        public class OpenController : Controller
        {
            public ActionResult Index() => new EmptyResult();
        }

        /// <summary>
        /// Each call builds a fresh container with SecurityModule and an authorization mock
        /// answering IsAuthorized, and stores it against the controller. Every filter then gets
        /// OnActionExecuting. The returned Result is null when no filter short-circuited, meaning
        /// the action would run.
        /// </summary>
        private static ActionResult RunFilters(Controller controller, bool authorized, string actionName = "Index")
        {
            var builder = new AutofacContainerBuilder();
            builder.RegisterModule<SecurityModule>();
            builder.RegisterInstance(Mock.Of<ISystemAdministrationAuthorization>(a => a.IsAuthorized == authorized)).As<ISystemAdministrationAuthorization>();
            var store = new ControllerScopeStore();
            store.Set(controller, builder.Build());

            var context = new ControllerContext { Controller = controller };
            // As MVC finds actions: an async action has its own descriptor.
            var action = new ReflectedAsyncControllerDescriptor(controller.GetType()).FindAction(context, actionName);
            var executing = new ActionExecutingContext(context, action, new Dictionary<string, object>());
            foreach (var filter in new ControllerFilterProvider(store).GetFilters(context, action).Select(f => (IActionFilter)f.Instance))
                filter.OnActionExecuting(executing);
            return executing.Result;
        }

        [Fact]
        public void SystemAdministratorsOnlyActionsAreForbiddenToOthersThroughTheControllersScope()
        {
            Assert.Equal(403, ((HttpStatusCodeResult)RunFilters(new SetupController(), authorized: false)).StatusCode);
            Assert.Null(RunFilters(new SetupController(), authorized: true));
            Assert.Equal(403, ((HttpStatusCodeResult)RunFilters(new SetupController(), authorized: false, "Initialize")).StatusCode);
            // Without the attribute no filter sets a result, even when IsAuthorized is false.
            Assert.Null(RunFilters(new OpenController(), authorized: false));
        }
    }
}
