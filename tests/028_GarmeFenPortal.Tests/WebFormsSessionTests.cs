using System;
using System.IO;
using System.Web;
using System.Web.SessionState;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.Themes;
using Moq;

namespace GarmeFen.Portal.Tests
{
    // The Web Forms designers' tests run in a request with a session (their state pockets live in it), with the
    // resources' type info from the core and theme assemblies (resources look it up on construction).
    public abstract class WebFormsSessionTests : IDisposable
    {
        private readonly IResourceTypeInfoManager _typeInfos = ResourceTypeInfoManager.Instance;
        private readonly HttpContext _context = HttpContext.Current;

        protected WebFormsSessionTests()
        {
            var builder = new Pelvazo.DependencyInjection.Autofac.AutofacContainerBuilder();
            builder.RegisterInstance(Mock.Of<Pelvazo.Reflection.Assemblies.IPelvazoAssemblyProvider>(p =>
                p.Assemblies == new[] { typeof(Resource).Assembly, typeof(Theme).Assembly })).As<Pelvazo.Reflection.Assemblies.IPelvazoAssemblyProvider>();
            builder.RegisterAttributedClasses(typeof(Resource).Assembly, typeof(Theme).Assembly);
            ResourceTypeInfoManager.Instance = builder.Build().Resolve<IResourceTypeInfoManager>();

            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, new HttpSessionStateContainer("session", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
        }

        public void Dispose()
        {
            ResourceTypeInfoManager.Instance = _typeInfos;
            HttpContext.Current = _context;
        }
    }
}
