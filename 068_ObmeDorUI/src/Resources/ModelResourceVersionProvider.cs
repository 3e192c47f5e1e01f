/*
 * Supplies one model resource's published version timestamp, computed on first read and then
 * cached for the life of this instance. The value is the latest Modified time among the model
 * resource and the pipelines reported by the sub-resource provider. For example, a model modified
 * at 10:00 with pipelines modified at 09:00 and 11:00 gives 11:00.
 */
using System;
using GalveDor.Core;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Processing;

namespace ObmeDor.UI.Resources
{
    public class ModelResourceVersionProvider : IPublishedModelVersionProvider
    {
        private readonly IModelResource _modelResource;
        private readonly IModelSubResourcePropertiesProvider _subResourcePropertiesProvider;
        private readonly Lazy<DateTime> _publishedModelVersion;

        public ModelResourceVersionProvider(IModelResource modelResource, IModelSubResourcePropertiesProvider subResourcePropertiesProvider)
        {
            _modelResource = modelResource;
            _subResourcePropertiesProvider = subResourcePropertiesProvider;
            // The pipelines are not read until PublishedModelVersion is first accessed, and
            // changes made after that are not reflected.
            _publishedModelVersion = new Lazy<DateTime>(GetPublishedModelVersion);
        }

        public DateTime PublishedModelVersion
        {
            get { return _publishedModelVersion.Value; }
        }

        private DateTime GetPublishedModelVersion()
        {
            return ModelVersionTimestampHelper.CalculateModelVersionTimestamp(_modelResource, _subResourcePropertiesProvider.Pipelines);
        }
    }
}
