/*
 * Resolves a query part that may be a reference to the part it finally points at. FollowReference
 * keeps resolving base references while each result still unwraps to a reference.
 * UnwrapReferenceQueryPart recognises a bare ReferenceQueryPart, and also the system
 * ReferenceMember and ReferenceSet template instances that hold a reference in a named field.
 */
using System.Collections.Generic;

namespace Pelvazo.Query.QueryParts
{
    public class QueryPartReferenceFollower : IQueryPartReferenceFollower
    {
        public IQueryPart FollowReference(IQueryPart possibleReferenceQueryPart, IReadOnlyCollection<IQueryPart> rootQueryParts)
        {
            var unwrapReferenceQueryPart = UnwrapReferenceQueryPart(possibleReferenceQueryPart);
            if (unwrapReferenceQueryPart != null)
            {
                IQueryPart baseReference;
                ReferenceQueryPart innerUnwrappedQueryPart;
                // Example: reference A resolves to a ReferenceSet template wrapping reference B,
                // and B resolves to member M. The first pass unwraps the template to B, the second
                // pass gets M, M does not unwrap, and M is returned.
                do
                {
                    baseReference = unwrapReferenceQueryPart.GetBaseReference(rootQueryParts);
                    innerUnwrappedQueryPart = UnwrapReferenceQueryPart(baseReference);
                    unwrapReferenceQueryPart = innerUnwrappedQueryPart;
                } while (innerUnwrappedQueryPart != null);
                return baseReference;
            }

            // A part that is not a reference at all yields null rather than itself.
            return null;
        }

        private static ReferenceQueryPart UnwrapReferenceQueryPart(IQueryPart queryPart)
        {
            var memberTemplate = queryPart as MemberTemplateInstance;
            if (memberTemplate != null)
            {
                if (QueryPart.IsSystemTemplate(memberTemplate, SystemResources.ReferenceMember))
                {
                    // The cast throws InvalidCastException if the template's field holds something
                    // other than a ReferenceQueryPart.
                    return (ReferenceQueryPart)memberTemplate.GetInstanceValue("@ReferenceMember");
                }
            }
            else
            {
                var setTemplate = queryPart as SetTemplateInstance;
                if (setTemplate != null && QueryPart.IsSystemTemplate(setTemplate, SystemResources.ReferenceSet))
                {
                    return (ReferenceQueryPart)setTemplate.GetInstanceValue("@ReferenceSet");
                }
            }

            // Reached for a member template that is not the ReferenceMember system template, and
            // for any other part; the result is null unless the part is itself a
            // ReferenceQueryPart.
            return queryPart as ReferenceQueryPart;
        }
    }
}
