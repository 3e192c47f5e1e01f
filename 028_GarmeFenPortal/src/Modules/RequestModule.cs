/*
 * Container module built for one request. Its Load registers that request's HTTP context, server
 * utility, request, response, page key, user agent, OWIN authentication manager and branding. All
 * of these come from the RequestContext passed to the constructor, or from services resolved at
 * the time they are needed.
 */
using Owin;
using Microsoft.Owin;
using Microsoft.Owin.Security;
using System.Web;
using System.Web.Routing;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Helpers.Branding;
using GarmeFen.Portal.Helpers.Compatibility;
using Pelvazo.DependencyInjection;
using Pelvazo.Text;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Modules
{
    public class RequestModule : Module
    {
        private readonly RequestContext _requestContext;

        public RequestModule(RequestContext requestContext)
        {
            _requestContext = requestContext;
        }

        protected override void Load(ContainerBuilder builder)
        {
            // Registered as instances, so every resolve returns these exact objects from the
            // captured request context.
            builder.RegisterInstance(_requestContext.HttpContext).As<HttpContextBase>();
            builder.RegisterInstance(_requestContext.HttpContext.Server).As<HttpServerUtilityBase>();
            builder.RegisterInstance(_requestContext);
            builder.Register((c) => c.Resolve<IRequestContext>().Request).As<IRequest>();
            builder.Register((c) => c.Resolve<IRequestContext>().Response).As<IResponse>();
            // Resolving PageKey builds a RequestViewStateInfo from the type registration just
            // below.
            builder.Register((c) => c.Resolve<RequestViewStateInfo>().PageKey).As<Pelvazo.Web.Core.PageKey>();
            // The request's view state, as the modeller's background runner reads it (nothing registered it).
            builder.RegisterType<RequestViewStateInfo>().AsSelf().As<IRequestViewStateInfo>();
            builder.Register((c) => c.Resolve<UserAgentFactory>().Create()).As<IUserAgent>();
            RegisterAuthenticationMechanisms(builder);
            RegisterBranding(builder);
        }

        private void RegisterAuthenticationMechanisms(ContainerBuilder builder)
        {
            // The lambda reads the OWIN context from the captured request context when it runs; it
            // does not use the component context c.
            builder
                .Register(
                    (c) => _requestContext.HttpContext.GetOwinContext().Authentication
                )
                .As<IAuthenticationManager>();            
        }
       
        private static void RegisterBranding(ContainerBuilder builder)
        {
            builder
                .Register(
                    (c) => c.Resolve<IBrandingProvider>().ForRequest()
                )
                .As<IBranding>();
        }
    }
}
