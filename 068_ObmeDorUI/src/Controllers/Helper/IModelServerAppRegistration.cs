/*
 * Returns model server app credentials for a given tabular service.
 */
namespace ObmeDor.UI.Controllers.Helper {
    public interface IModelServerAppRegistration {
        ModelServerAppCredentials AppRegistration(TabularService service);
    }
}
