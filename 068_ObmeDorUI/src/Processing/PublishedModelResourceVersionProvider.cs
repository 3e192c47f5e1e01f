using System;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Processing
{
    /// <summary>
    /// The model version of a processing run that does not publish: the timestamp stored on the
    /// published model when it was published (<see cref="ModelResourcesPublisher"/>). A published
    /// model without a timestamp gives DateTime's default, which matches no recorded warehouse or
    /// cube version, so the model reads as needing republishing.
    /// </summary>
    public class PublishedModelResourceVersionProvider : IPublishedModelVersionProvider
    {
        private readonly IPublishedModelResource _publishedModelResource;

        public PublishedModelResourceVersionProvider(IPublishedModelResource publishedModelResource)
        {
            _publishedModelResource = publishedModelResource;
        }

        public DateTime PublishedModelVersion => _publishedModelResource.ModelVersionTimestamp.GetValueOrDefault();
    }
}
