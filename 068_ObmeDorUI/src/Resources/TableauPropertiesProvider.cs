/*
 * Exposes the model's Tableau workbook resource properties by forwarding to the injected
 * sub-resource properties provider; a new instance is made for each dependency.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using ObmeDor.Core.Tableau;

namespace ObmeDor.UI.Resources
{
    [InstancePerDependency]
    public class TableauPropertiesProvider : ITableauPropertiesProvider
    {
        private readonly IModelSubResourcePropertiesProvider _modelSubResourcePropertiesProvider;

        public TableauPropertiesProvider(IModelSubResourcePropertiesProvider modelSubResourcePropertiesProvider)
        {
            _modelSubResourcePropertiesProvider = modelSubResourcePropertiesProvider;
        }

        /// <summary>
        /// Read through on every access, with no caching here.
        /// </summary>
        public IReadOnlyList<ResourceProperties> TableauWorkbooks => _modelSubResourcePropertiesProvider.TableauWorkbooks;
    }
}
