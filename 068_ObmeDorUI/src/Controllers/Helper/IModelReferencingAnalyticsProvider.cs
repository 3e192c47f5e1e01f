/*
 * Searches all analytics resources that reference the model, as full resources or as properties
 * only.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Controllers.Helper {
	public interface IModelReferencingAnalyticsProvider {
		IEnumerable<ResourceProperties> SearchAllReferencingAnalyticsResourceProperties();
		IEnumerable<Resource> SearchAllReferencingAnalyticsResources();
	}
}
