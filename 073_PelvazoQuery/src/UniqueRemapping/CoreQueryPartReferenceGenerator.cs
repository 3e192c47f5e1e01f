using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Uniques;
using Pelvazo.Query.QueryParts;

namespace Pelvazo.Query.UniqueRemapping
{
    /// <summary>
    /// Helper methods for generating <see cref="IRemappableReference"/>s by traversing <see cref="ReferenceQueryPart"/>s.
    /// </summary>
    public static class CoreQueryPartReferenceGenerator
    {
        /// <summary>
        /// Gets the <see cref="IRemappableReference"/>s generated from the <see cref="ReferenceQueryPart"/>s contained in the specified <see cref="IQueryPart"/>s.
        /// </summary>
        /// <remarks>Will not recurse on <see cref="ISchemaPart"/>s.</remarks>
        /// <param name="rootQueryParts"></param>
        /// <returns></returns>
        public static IEnumerable<IRemappableReference> GetQueryPartReferences(this IEnumerable<IQueryPart> rootQueryParts)
        {
            // Each reference found is wrapped, not copied. Remapping through the wrapper changes
            // the ReferenceId of the live query part in the tree.
            return
                QueryPartTraversal.RecurseOnQueryParts(rootQueryParts,
                                                       // Just get the ReferenceQueryParts.
                                                       qp => qp is ReferenceQueryPart,
                                                       traverseProcessQueryPart: null,
                                                       preTraverseProcess: null,
                                                       postTraverseProcess: null,
                                                       // Prevent infinite recursion.
                                                       recursePredicate: QueryPartTraversal.DoNotRecurseOnNamedSetOrCalcMember).Cast<ReferenceQueryPart>().Select(qp => new RemappableQueryPartReference(qp));
        }

        /// <summary>
        /// Gets the <see cref="IUnique"/>s generated from the <see cref="IQueryPart"/>s contained in the specified end query parts.
        /// </summary>
        /// <param name="rootQueryParts"></param>
        /// <returns></returns>
        public static IEnumerable<IUnique> GetQueryPartsAsUniques(this IEnumerable<IQueryPart> rootQueryParts)
        {
            // Returns every query part reached, roots included, except the insides of named sets
            // and calculated members. Setting Id on a result rewrites that part's Guid in place.
            return
                QueryPartTraversal.RecurseOnQueryParts(rootQueryParts,
                                                       // Just get all the IQueryParts.
                                                       _ => true,
                                                       traverseProcessQueryPart: null,
                                                       preTraverseProcess: null,
                                                       postTraverseProcess: null,
                                                       // Prevent infinite recursion.
                                                       recursePredicate: QueryPartTraversal.DoNotRecurseOnNamedSetOrCalcMember).Select(qp => new UniqueQueryPart(qp));
        }
    }

    /// <summary>
    /// Wraps a <see cref="ReferenceQueryPart"/> so it can be remapped using the <see cref="IRemappableReference"/> interface.
    /// </summary>
    public class RemappableQueryPartReference : IRemappableReference
    {
        private readonly ReferenceQueryPart _referenceQueryPart;

        public RemappableQueryPartReference(ReferenceQueryPart referenceQueryPart)
        {
            // Reject null up front so a bad input fails here and not later, when TargetId or Remap
            // is first used.
            if (referenceQueryPart == null) { throw new ArgumentNullException("referenceQueryPart"); }

            _referenceQueryPart = referenceQueryPart;
        }

        #region IRemappableReference Support

        public Guid TargetId
        {
            get
            {
                return _referenceQueryPart.ReferenceId;
            }
        }

        public void Remap(Guid newId)
        {
            _referenceQueryPart.ReferenceId = newId;
        }

        #endregion
    }

    /// <summary>
    /// Wraps an <see cref="IQueryPart"/> so it can be identified using the <see cref="IUnique"/> interface.
    /// </summary>
    public class UniqueQueryPart : IUnique
    {
        private readonly IQueryPart _queryPart;

        public UniqueQueryPart(IQueryPart queryPart)
        {
            // Reject null up front so a bad input fails here and not later, when Id is first read
            // or written.
            if (queryPart == null) { throw new ArgumentNullException("queryPart"); }

            _queryPart = queryPart;
        }

        #region IUnique Support

        public Guid Id
        {
            get { return _queryPart.Guid; }
            set { _queryPart.Guid = value; }
        }

        #endregion
    }
}
