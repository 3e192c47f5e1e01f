using System.Configuration;
using Autofac.AttributeExtensions;

namespace ObmeDor.UI.Controllers.Helper
{
    /// <summary>
    /// Stand-in for the sign-in (Azure AD / Entra) app registrations of the tabular services: the host that
    /// issues them is not rebuilt here. The client id and secret of a service are read from the application's
    /// settings (appSettings "ModelServerApp.{service}.ClientId" / ".ClientSecret"); null where none is set, so a
    /// sign-in to that service is refused by the identity provider.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IModelServerAppRegistration) })]
    public class ModelServerAppRegistration : IModelServerAppRegistration
    {
        public ModelServerAppCredentials AppRegistration(TabularService service) =>
            new ModelServerAppCredentials(
                ConfigurationManager.AppSettings[$"ModelServerApp.{service}.ClientId"],
                ConfigurationManager.AppSettings[$"ModelServerApp.{service}.ClientSecret"]);
    }
}
