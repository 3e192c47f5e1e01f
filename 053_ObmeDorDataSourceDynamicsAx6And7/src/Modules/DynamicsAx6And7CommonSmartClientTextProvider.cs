/*
 * Supplies client-side texts for the org hierarchies feature by exposing the
 * DynamicsAxOrgHierarchiesText resources as one text collection, from a single instance registered
 * as IClientTextProvider.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies;
using Pelvazo.Web.Core;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.Modules
{
    [SingleInstance(As = new[] { typeof(IClientTextProvider) })]
    public class DynamicsAx6And7CommonSmartClientTextProvider : IClientTextProvider
    {
        public IEnumerable<ITextCollectionProvider> TextCollectionProviders
        {
            get
            {
                // The iterator creates a new provider object on each enumeration.
                yield return new ResourceManagerTextCollectionProvider(DynamicsAxOrgHierarchiesText.ResourceManager);
            }
        }
    }
}
