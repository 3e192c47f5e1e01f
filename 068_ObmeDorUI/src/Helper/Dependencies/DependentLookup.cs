using System;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Helper.Dependencies;

/// <summary>
/// A lookup column, named by its pipeline, step and output column, that goes with a deletion.
/// </summary>
public record DependentLookup(IPipeline PipelineDependency, Guid StepId, ColumnId ColumnId);
