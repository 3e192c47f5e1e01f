namespace GarmeFen.Portal.Owin.Authentication
{
    using System.Threading.Tasks;
    using global::Owin;
    using Microsoft.Owin;
    using Autofac.AttributeExtensions;
    using GarmeFen.Core.Security;

    /// <summary>
    /// Used when single sign-on is switched off: registered alongside the other factories and
    /// chosen by its Protocol value.
    /// </summary>
    [SingleInstance(As = [typeof(IAuthenticationMiddlewareFactory)])]
    internal class NullAuthenticationMiddlewareFactory : IAuthenticationMiddlewareFactory
    {
        /// <summary>
        /// Identifies the type of authentication the middleware will perform
        /// </summary>
        public AuthenticationProtocol Protocol => AuthenticationProtocol.NotConfigured;

        /// <summary>
        /// Wraps the provided OWIN middleware with the client's authentication middleware 
        /// </summary>
        /// <param name="app">
        /// The <see cref="IAppBuilder"/> the middleware is being attached to. This should provide
        /// the ability to better understand the environment, such as the Azure AD tenant for an
        /// Open ID Connect implementation
        /// </param>
        /// <param name="next">
        /// The OWIN middleware that is about to be executed; this might be the "real" middleware
        /// constructed by the container, or it might be other registered authentication middlewares
        /// </param>
        public OwinMiddleware Create(IAppBuilder app, OwinMiddleware next) => new NullAuthenticationMiddleware(next);

        /// <summary>
        /// Pass-through middleware that adds no authentication, so requests reach the rest of the
        /// pipeline unchanged and only cookie, API, guest and shared-link access can sign a user
        /// in.
        /// </summary>
        private class NullAuthenticationMiddleware : OwinMiddleware
        {
            public NullAuthenticationMiddleware(OwinMiddleware next)
                : base(next)
            {
            }
            public override Task Invoke(IOwinContext context) => this.Next.Invoke(context);
        }
    }
}
