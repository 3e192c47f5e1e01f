using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    /// <summary>
    /// The converter's public part (lost from the class file): the convertible primary key clauses
    /// as remote column references, or nothing when no clause converts.
    /// </summary>
    public partial class StrictFlexibleToCubeRelationshipConverter
    {
        public Maybe<IReadOnlyList<IRemoteColumnReference>> ConvertPrimaryKeyClausesToColumnReferences(IFlexibleRelationshipState flexibleRelationship)
        {
            var clauses = ConvertibleClauses(flexibleRelationship);
            if (clauses.Count == 0)
                return Maybe.None<IReadOnlyList<IRemoteColumnReference>>();

            return Maybe.From<IReadOnlyList<IRemoteColumnReference>>(clauses.Select(ConvertPrimaryKeyClauseToColumnReference).ToList());
        }
    }
}
