/*
 * Turns the primary-key clauses of a flexible relationship into remote column references, returned
 * as a read-only list wrapped in Maybe.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    public interface IStrictFlexibleToCubeRelationshipConverter
    {
        Maybe<IReadOnlyList<IRemoteColumnReference>> ConvertPrimaryKeyClausesToColumnReferences(
            IFlexibleRelationshipState flexibleRelationship);
    }
}
