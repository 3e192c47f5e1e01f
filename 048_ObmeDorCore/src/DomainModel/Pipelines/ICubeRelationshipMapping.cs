/*
 * Pairs a local foreign key column with a remote primary key column under a Guid id, and keeps the
 * original source column mapping.
 */
using System;

namespace ObmeDor.Core.DomainModel.Pipelines;

public interface ICubeRelationshipMapping
{
    Guid Id { get; }
    ILocalColumnReference ForeignKey { get; set; }
    IRemoteColumnReference PrimaryKey { get; set; }
    ISourceColumnMapping OriginalSourceColumnMapping { get; }
}
