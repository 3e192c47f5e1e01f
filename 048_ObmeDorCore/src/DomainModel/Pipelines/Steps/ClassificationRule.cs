/*
 * Pairs a classification condition group with its label and an id.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Classification;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps;

public record ClassificationRule(ClassificationClauseGroup Condition, string Label, Guid Id);
