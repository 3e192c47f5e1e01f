/*
 * Describes a snapshot that exposes its state as a string.
 */
using Newtonsoft.Json;
using JetBrains.Annotations;

namespace ObmeDor.Core.DomainModel.Pipelines.Snapshots;

public interface ISnapshot
{
    string State { get; }
}
