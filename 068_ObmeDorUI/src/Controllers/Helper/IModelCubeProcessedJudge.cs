/*
 * Reports whether the model cube is processed, as a nullable bool.
 */
namespace ObmeDor.UI.Controllers.Helper {
	public interface IModelCubeProcessedJudge {
		bool? IsProcessed();
	}
}
