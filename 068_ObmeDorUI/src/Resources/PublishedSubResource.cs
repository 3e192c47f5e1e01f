/*
 * Serves as the base for published copies of modeller resources. CreatePublishedResource builds a
 * default instance of the requested type and gives it the source's parent and a new id. It copies
 * the data through that type's JSON serializer and copies the name, description, notes and
 * extended properties. It also records the source id and the source's modification time, so each
 * copy can be traced back to its origin.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Cloning;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Models.Pipeline;
using System.Linq;
using GarmeFen.Core.Security;

namespace ObmeDor.UI.Resources
{
    public abstract class PublishedSubResource<T> : ModellerResource<T>, IPublishedResource
    {
        public List<string> ExplicitTagList { get; set; } = new List<string>();

        protected static TPublished CreatePublishedResource<TPublished>( ModellerResource<T> source, IResourceTagsProvider tagsProvider )
            where TPublished : PublishedSubResource<T>
        {
            var published = (TPublished)CreateDefault( typeof( TPublished ), OrganizationProfile.Current );

            published.Parent = source.Parent;
            published.Id = Guid.NewGuid();
            published.Data = published.JsonDataSerializer.Clone( source.Data );
            published.Properties.ExtendedProperties = Cloner.CloneLikeXml( source.Properties.ExtendedProperties );
            // The published tag list comes from the provider, while the source's own tags are kept
            // separately in ExplicitTagList.
            published.Properties.TagList = tagsProvider.Tags( source.Properties );
            published.ExplicitTagList = source.Properties.TagList.ToList();
            published.Name = source.Name.Clone();
            published.Description = source.Description.Clone();
            published.Notes = source.Notes;

            published.SourceModified = source.Modified;
            published.SourceId = source.Id;

            return published;
        }

        public Guid SourceId { get; set; }
        public DateTime SourceModified { get; set; }
    }
}
