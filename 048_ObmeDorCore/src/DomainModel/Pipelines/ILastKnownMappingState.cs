/*
 * Records one mapping's Guid together with the last known state of its foreign and primary key
 * columns.
 */
using System;

namespace ObmeDor.Core.DomainModel.Pipelines;

public interface ILastKnownMappingState
{
    Guid Id { get; }
    ILastKnownColumnState ForeignKey { get; }
    ILastKnownColumnState PrimaryKey { get; }
}
