/*
 * Removes a key column from a pipeline, and which keys it touches depends on which column is being
 * edited and in which step. Execute wraps the whole change in the validation runner. The private
 * predicates IsInitialStep, IsLoaderPrimaryKey and IsPipelinePrimaryKey read the shared pipeline
 * and pick one of three branches. Revert does nothing, so this command never undoes its change.
 */
using System;
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Validation;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class ColumnRemoveKeyCommand : ICommand
{
    readonly IValidationRunner _validationRunner;
    readonly IPipeline _pipeline;
    readonly ILoaderAndPipelineKeysAreEquivalentJudge _keysAreEquivalentJudge;

    public ColumnRemoveKeyCommand(
        IValidationRunner validationRunner,
        IPipeline pipeline,
        ILoaderAndPipelineKeysAreEquivalentJudge keysAreEquivalentJudge)
    {
        _validationRunner = validationRunner;
        _pipeline = pipeline;
        _keysAreEquivalentJudge = keysAreEquivalentJudge;
    }

    public Guid StepId { get; set; }
    public string ColumnId { get; set; }
    public string KeyColumnId { get; set; }

    public void Execute()
    {
        _validationRunner.RunAndValidate(() =>
                           {
                               // Only the first step can touch the loader key. In a later step, a
                               // loader primary key column falls through to the analytics checks
                               // below.
                               if (IsInitialStep && IsLoaderPrimaryKey)
                               {
                                   // The equivalence is read before the loader key is removed, so
                                   // the answer reflects the keys as they stood before this
                                   // command changed anything.
                                   var keysAreEquivalent = _keysAreEquivalentJudge.AreKeysEquivalent(_pipeline);
                                   _pipeline.Loader.RemoveKey(new ColumnId(KeyColumnId));
                                   // Analytics and warehouse keys follow the loader only when they
                                   // matched it beforehand; otherwise they are left unchanged.
                                   if (keysAreEquivalent)
                                   {
                                       _pipeline.Analytics.RemoveKey(new ColumnId(KeyColumnId));
                                       _pipeline.RemoveWarehouseKey(new ColumnId(KeyColumnId));
                                   }
                               }
                               else if (IsPipelinePrimaryKey)
                               {
                                   // The edited column is the analytics primary key, so the key
                                   // column is dropped from analytics and from the warehouse keys
                                   // together.
                                   _pipeline.Analytics.RemoveKey(new ColumnId(KeyColumnId));
                                   _pipeline.RemoveWarehouseKey(new ColumnId(KeyColumnId));
                               }
                               else
                               {
                                   // Any other column keeps extra key columns on its own attribute
                                   // analytics. Only that column's list loses KeyColumnId, and the
                                   // indexer is looked up by ColumnId.
                                   _pipeline.Analytics[new ColumnId(ColumnId)].AttributeAnalytics.RemoveAdditionalKeyColumn(
                                       new ColumnId(KeyColumnId));
                               }
                           });
    }

    /// <summary>
    /// The conditions compare ColumnId, the column being edited, while the removals above use
    /// KeyColumnId, the key being taken off.
    /// </summary>
    bool IsLoaderPrimaryKey => new ColumnId(ColumnId).Equals(_pipeline.Loader.PrimaryKeyColumnId);
    bool IsPipelinePrimaryKey => new ColumnId(ColumnId).Equals(_pipeline.Analytics.PrimaryKeyColumnId);
    /// <summary>
    /// First() throws InvalidOperationException when the pipeline has no steps, so at least one
    /// step is a precondition.
    /// </summary>
    bool IsInitialStep => StepId == _pipeline.Steps.First().Id;

    public void Revert() { }
}
