/*
 * Decides whether a data source should be treated as read-only, either because its last connection
 * was made in read-only mode or because solution editing is disabled for the current model
 * resource's properties.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Source;
using ObmeDor.UI.Helper;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    [InstancePerLifetimeScope]
    public class ReadOnlyDataSourceHelper : IReadOnlyDataSourceHelper
    {
        private IReadOnlySolutionAccess _readOnlySolutionAccess;
        private IModelResourceProvider _modelResourceProvider;
        private IInsecureResourceService _insecureResourceService;

        public ReadOnlyDataSourceHelper(IReadOnlySolutionAccess readOnlySolutionAccess, IModelResourceProvider modelResourceProvider, IInsecureResourceService insecureResourceService)
        {
            _readOnlySolutionAccess = readOnlySolutionAccess;
            _modelResourceProvider = modelResourceProvider;
            _insecureResourceService = insecureResourceService;
        }

        public bool IsOrWasReadOnly(IConfiguredDataSource configuredDataSource)
        {
            // The || short-circuits, so the model lookup is skipped when the last connection was
            // already read-only.
            return configuredDataSource.LastConnectionWasInReadOnlyMode || IsPartOfReadOnlySolution();
        }

        private bool IsPartOfReadOnlySolution()
        {
            return _readOnlySolutionAccess.SolutionEditingIsDisabled(ModelResourceProperties());
        }

        /// <summary>
        /// Finds the current model resource, then fetches its properties by Id for the
        /// solution-access check.
        /// </summary>
        private ResourceProperties ModelResourceProperties()
        {
            var modelResource = _modelResourceProvider.FindModelResource();
            return _insecureResourceService.GetResourceProperties(modelResource.Id);
        }
    }
}
