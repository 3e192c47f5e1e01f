/*
 * Solution-folder resource type for published copies, adding nothing beyond its base class and
 * type info.
 */
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;

namespace ObmeDor.UI.Resources
{
    [ResourceTypeInfo(typeof(PublishedSolutionFolderResourceTypeInfo))]

    public class PublishedSolutionFolderResource : ModellerResource<ISolutionFolderState>
    {
    }
}
