/*
 * Extension methods that read the target pipeline and the pipeline dependencies out of a hydrated
 * lookup path.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Pelvazo.Collections;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup
{
    public static class HydratedLookupSettingsHelper
    {
        /// <summary>
        /// The lookup's target is the primary key pipeline of the last path part. An empty path
        /// makes Last throw.
        /// </summary>
        public static IPipelineReference LookupPipelineReference(this IHydratedLookupSettings lookupSettings)
        {
            return lookupSettings.LookupPath.Last().RelationshipReference.PrimaryKeyReference;
        }

        /// <summary>
        /// An empty path gives no dependencies. Otherwise each part's relationship is resolved and
        /// unresolved ones are dropped by NotNull. Primary key pipelines with the same id as the
        /// first part's relationship provider are left out. The result is lazy and can repeat
        /// pipelines.
        /// </summary>
        public static IEnumerable<IPipelineReference> LookupDependencies(this IHydratedLookupSettings lookup)
        {
            var first = lookup.LookupPath.FirstOrDefault();
            if (first == null)
            {
                return Array.Empty<IPipelineReference>();
            }
            var relationshipProvider = first.RelationshipReference.RelationshipProviderReference;
            return lookup.LookupPath
                         .Select(pp => pp.RelationshipReference.Resolve())
                         .NotNull()
                         .Select(rel => rel.PrimaryKeyReference)
                         .Where(pk => !relationshipProvider.IdEquals(pk));
        }
    }
}
