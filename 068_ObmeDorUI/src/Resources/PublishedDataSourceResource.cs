/*
 * A published copy of a data source resource, holding data source state and exposing a stored file
 * through a sub-resource descriptor and a stream provider bound to this instance. The file
 * descriptor is rebuilt with the current resource service both on load and on clone, so it always
 * refers to the object that holds it. Resource pointers come from the pipelines created for known
 * source dimensions.
 */
using System.Xml.Serialization;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using ObmeDor.Core.Source;
using ObmeDor.UI.Resources.Serialization;
using ObmeDor.UI.Resources.TypeInfo;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Cloning;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Models.Pipeline;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources
{
    [ResourceTypeInfo( typeof( PublishedDataSourceResourceTypeInfo ) )]
    public class PublishedDataSourceResource : PublishedSubResource<IDataSourceState>, IHasStoredFile, IDataSourceResource
    {
        [ForXmlSerializationOnly]
        public PublishedDataSourceResource()
        {
            // The static service is used until OnLoad supplies the service the resource is loaded
            // with.
            StoredFileDescriptor = new SubResourceFile( this, InsecureResourceService.Static );
            StoredFile = new ResourceFileStreamProvider( this );
        }

        public static PublishedDataSourceResource CreatePublishedResource( DataSourceResource source, IResourceTagsProvider tagsProvider )
        {
            var publishedDataSource = CreatePublishedResource<PublishedDataSourceResource>( source, tagsProvider );
            
            return publishedDataSource;
        }

        protected override void OnLoad( IInsecureResourceService insecureResourceService )
        {
            // The descriptor is rebuilt before the base load runs, so it already holds the
            // supplied service at that point.
            UpdateSearchServiceOnChildProviders(insecureResourceService);
            base.OnLoad( insecureResourceService );
        }

        public override Resource Clone()
        {
            PublishedDataSourceResource result = (PublishedDataSourceResource)base.Clone();
            // Rebuilding the descriptor binds the copy's descriptor to the copy itself, using the
            // static service, instead of keeping whatever the base clone produced.
            result.UpdateSearchServiceOnChildProviders(InsecureResourceService.Static);
            return result;
        }

        private void UpdateSearchServiceOnChildProviders(IInsecureResourceService searchService)
        {
            StoredFileDescriptor = new SubResourceFile(this, searchService);
        }

        public override IEnumerable<IResourcePointer> GetResourcePointers()
        {
            // Each known source dimension contributes the pipeline it created, and the selected
            // values pass through NotNull before being returned as pointers.
            return Data.KnownSourceDimensions.SourceDimensions.Select(d => d.CreatedPipeline).NotNull();
        }

        protected override IJsonDataSerializer<IDataSourceState> JsonDataSerializer =>
            DataSourceJsonDataSerializer.Instance;

        [XmlIgnore]
        public IResourceStoredFileDescriptor StoredFileDescriptor { get; private set; }

        public IStoredFileStreamProvider StoredFile { get; }

        /// <summary>
        /// These explicit interface members expose the inherited Data and Properties to consumers
        /// that use the modeller resource interface.
        /// </summary>
        IDataSourceState IModellerResource<IDataSourceState>.Data => Data;

        ResourceProperties IModellerResource<IDataSourceState>.Properties => Properties;
    }
}
