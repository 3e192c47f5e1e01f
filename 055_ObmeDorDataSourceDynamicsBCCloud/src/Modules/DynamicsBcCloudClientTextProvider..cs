/*
 * Registers a single shared provider that exposes the data source's client texts through one
 * resource-manager-backed text collection.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using Pelvazo.Web.Core;

namespace ObmeDor.DataSource.DynamicsBcCloud.Smart.Modules;

/// <inheritdoc cref="IClientTextProvider"/>
[SingleInstance(As = [typeof(IClientTextProvider)])]
public class DynamicsBcCloudClientTextProvider : IClientTextProvider
{
    public IEnumerable<ITextCollectionProvider> TextCollectionProviders => [new ResourceManagerTextCollectionProvider(DynamicsBcCloudText.ResourceManager)];
}
