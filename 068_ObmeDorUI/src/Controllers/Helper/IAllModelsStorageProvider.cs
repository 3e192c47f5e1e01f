/*
 * Supplies the view model describing storage across all models.
 */
namespace ObmeDor.UI.Controllers.Helper {
	public interface IAllModelsStorageProvider {
		AllModelsStorageViewModel Get();
	}
}
