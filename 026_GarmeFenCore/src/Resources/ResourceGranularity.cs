/*
 * Lists granularities that a resource class can declare through an attribute, read back at run
 * time with Default when none is given.
 */
using System;

namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// Members take implicit sequential values starting at Default = 0.
    /// </summary>
    public enum ResourceGranularity
    {
        Default,
        Elementwise,
        Holistic,
        Organization,
        Top,
        Resource,
        // Named by 030's resources (written for a later enum); appended so the numbers above stay.
        Object,
        GrandAndIndividual,
        Coarse,
        PerResource,
        Cube,
        PerReportPack,
        Root,
        FolderType,
        Kpi
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ResourceGranularityAttribute : Attribute
    {
        public ResourceGranularityAttribute(ResourceGranularity granularity)
        {
            Granularity = granularity;
        }

        public ResourceGranularity Granularity { get; private set; }
    }

    public static class ResourceGranularityExtensions
    {
        public static ResourceGranularity GetGranularity(this Resource resource)
        {
            // Looks at the runtime type, and this overload also searches base classes, so a
            // subclass with no attribute of its own inherits one declared on its base.
            var attr = (ResourceGranularityAttribute)Attribute.GetCustomAttribute(resource.GetType(), typeof(ResourceGranularityAttribute));
            return attr == null ? ResourceGranularity.Default : attr.Granularity;
        }
    }
}
