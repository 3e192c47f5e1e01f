/*
 * Three tabular service targets; IModelServerAppRegistration takes one to return credentials.
 */
namespace ObmeDor.UI.Controllers {
	public enum TabularService {
		PowerBi,
		AAS,
		AzureSql,
	}
}
