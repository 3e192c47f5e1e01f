/*
 * Configures a container builder for a resource item, contravariant in the resource type.
 */
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using Pelvazo.DependencyInjection;

namespace Pelvazo.Web.Core.Models.Summaries 
{
    public interface ISummaryModule<in TItem> where TItem : Resource
    {
        void Configure(ContainerBuilder builder, TItem item);
    }
}
