/*
 * Derives model capabilities: any semantic layer except multidimensional supports tabular
 * deployment, and bare measure names also need the model's measure-name-priority flag.
 */
using GarmeFen.Core.Resources.DataSources;

namespace ObmeDor.Core.DomainModel {
	public static class ReadOnlyModelExtensions {
		public static bool SupportsTabularDeployment(this IReadOnlyModel model) {
			return model.SemanticLayerType != SemanticLayerType.Multidimensional;
		}

		public static bool UseBareDisplayNamesForMeasures(this IReadOnlyModel model) {
			return model.SupportsTabularDeployment() && model.MeasuresHaveNamePriorityInTabular;
		}
	}
}
