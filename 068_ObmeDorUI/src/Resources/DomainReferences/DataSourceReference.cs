/*
 * Wraps a persisted data source reference so that resolving it yields a usable data source.
 * Identity, validity and name come straight from the persisted reference. Resolve fetches the
 * stored resource and hydrates it with the additional-sources provider, producing a new configured
 * data source on each call. If the resource cannot be found, a NullDataSource carrying the
 * reference's name is returned instead. Redirect calls pass through to the persisted reference, so
 * later resolves follow the new target.
 */
namespace ObmeDor.UI.Resources.DomainReferences
{
    using System;
    using GarmeFen.Core.Localization;
    using GarmeFen.Core.OAuthTokens;
    using GarmeFen.Core.Resources;
    using ObmeDor.Core.DomainModel;
    using ObmeDor.Core.Source;

    /// <inheritdoc/>
    [System.Diagnostics.DebuggerDisplay("Reference to data source: {Name}")]
    public class DataSourceReference<T> : IDataSourceReference, IResourcePointer
        where T : ModellerResource<IDataSourceState>, IDataSourceResource
    {
        private readonly PersistedDataSourceReference<T> persistedDataSourceReference;
        private readonly IDataSourceHydrater dataSourceHydrater;
        private readonly IAdditionalDataSourcesProvider additionalDataSourcesProvider;

        public DataSourceReference(PersistedDataSourceReference<T> persistedDataSourceReference, IDataSourceHydrater dataSourceHydrater, IAdditionalDataSourcesProvider additionalDataSourcesProvider)
        {
            this.persistedDataSourceReference = persistedDataSourceReference;
            this.dataSourceHydrater = dataSourceHydrater;
            this.additionalDataSourcesProvider = additionalDataSourcesProvider;
        }

        /// <inheritdoc/>
        public DomainObjectId Id => persistedDataSourceReference.Id;

        public IConfiguredDataSource Resolve()
        {
            var resource = persistedDataSourceReference.ResolveResource();
            // A null resource means the target no longer resolves. Returning the named null object
            // spares callers a null check and keeps the reference's name visible.
            if (resource is null)
            {
                IConfiguredDataSource missingDataSource = new NullDataSource(Name);
                return missingDataSource;
            }

            return dataSourceHydrater.Hydrate(resource, additionalDataSourcesProvider);
        }

        /// <inheritdoc/>
        public bool IsValid => persistedDataSourceReference.IsValid;

        public string Name => persistedDataSourceReference.Name;

        #region Implementation of IResourcePointer

        /// <inheritdoc />
        Guid IResourcePointer.Id => ((IResourcePointer)persistedDataSourceReference).Id;

        /// <inheritdoc />
        LocalizableString IResourcePointer.Name => ((IResourcePointer)persistedDataSourceReference).Name;

        public void RedirectToPersistedResource(Guid persistedResourceId)
        {
            persistedDataSourceReference.RedirectToPersistedResource(persistedResourceId);
        }

        public void RedirectToResource(ResourceProperties resourceProperties)
        {
            persistedDataSourceReference.RedirectToResource(resourceProperties);
        }

        #endregion

        /// <summary>
        /// Equality uses only the domain Id and accepts any IDataSourceReference, so this equals a
        /// DataSourceInstanceReference with the same Id. GetHashCode uses the same Id to keep
        /// hashed collections consistent.
        /// </summary>
        public override bool Equals(object obj) => obj is IDataSourceReference t && Id.Equals(t.Id);

        public override int GetHashCode() => Id.GetHashCode();
    }
}
