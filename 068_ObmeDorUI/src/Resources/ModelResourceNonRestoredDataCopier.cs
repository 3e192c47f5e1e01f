/*
 * Copies the OData user credentials of the current model resource onto its restored counterpart,
 * doing the work synchronously.
 */
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Resources;

[ImplementationFor( typeof( ModelResource ) )]
public class ModelResourceNonRestoredDataCopier : TypedNonRestoredResourceDataCopier<ModelResource> {
	protected override Task CopyNonRestoredData( ModelResource current, ModelResource restored, CancellationToken cancellationToken ) {
		// Replaces whatever credentials the restored data held with the current resource's value,
		// including a null one.
		restored.Data.ODataUserCredentials = current.Data.ODataUserCredentials;

		return Task.CompletedTask;
	}
}
