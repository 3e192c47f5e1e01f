/*
 * Gets a relationship's remote column references as a read-only list wrapped in Maybe.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    public interface IRelationshipRemoteColumnsProvider
    {
        Maybe<IReadOnlyList<IRemoteColumnReference>> RemoteColumns(IRelationship relationship);
    }
}
