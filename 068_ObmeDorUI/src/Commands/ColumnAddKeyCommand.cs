/*
 * Adds a key column reference, either to the pipeline's loader and analytics or to one column's
 * attribute analytics. When StepId is the first step and ColumnId is the loader's primary key,
 * KeyColumnId is added to the loader keys. In that case it is also added to the analytics keys,
 * but only if the judge finds loader and pipeline keys equivalent. Otherwise KeyColumnId becomes
 * an additional key column on ColumnId's attribute analytics. All of this runs inside the
 * validation runner.
 */
using System;
using System.Linq;
using ObmeDor.UICommon.Validation;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using Pelvazo.Attributes;
using Pelvazo.Primitives;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class ColumnAddKeyCommand : ICommand
{
    private IValidationRunner _validationRunner;
    private IPipeline _pipeline;
    private ILoaderAndPipelineKeysAreEquivalentJudge _keysAreEquivalentJudge;

    public ColumnAddKeyCommand(IValidationRunner validationRunner, IPipeline pipeline, ILoaderAndPipelineKeysAreEquivalentJudge keysAreEquivalentJudge)
    {
        _validationRunner = validationRunner;
        _pipeline = pipeline;
        _keysAreEquivalentJudge = keysAreEquivalentJudge;
    }

    public required Guid StepId { get; set; }

    public required string ColumnId { get; set; }

    public required string KeyColumnId { get; set; }

    public void Execute()
    {
        _validationRunner.RunAndValidate(() =>
        {
            if (IsInitialStep && IsLoaderPrimaryKey)
            {
                // Equivalence is judged before the loader key is added, so the result describes
                // the keys as they stood before this command.
                bool areKeysEquivalent = _keysAreEquivalentJudge.AreKeysEquivalent(_pipeline);

                // The staging-schema column for KeyColumnId is turned into a LocalColumnReference,
                // which is added to the loader only when it and its ColumnId are non-null.
                LocalColumnReference loaderKeyColumnReference = _pipeline.Loader.StagingSchema.GetColumnOrThrow(new ObmeDor.Core.Relational.ColumnId(KeyColumnId))
                    .Safe((IColumn c) => new LocalColumnReference(c));

                if (loaderKeyColumnReference != null && loaderKeyColumnReference.ColumnId != null)
                {
                    _pipeline.Loader.AddKey(loaderKeyColumnReference);
                }

                // The same key id is matched against the pipeline schema columns. If no column
                // matches, the analytics keys are left unchanged.
                IColumn cubeKeyColumn = _pipeline.Schema.Columns
                    .FirstOrDefault(c => c.Id.Value == KeyColumnId);

                if (cubeKeyColumn != null && cubeKeyColumn.Id != null && areKeysEquivalent)
                {
                    _pipeline.Analytics.AddKey(new LocalColumnReference(cubeKeyColumn));
                }
            }
            else
            {
                IColumn columnToAdd = _pipeline.Schema.Columns
                    .FirstOrDefault(c => c.Id.Value == KeyColumnId);

                // If KeyColumnId matches no schema column, nothing is added.
                if (columnToAdd != null && columnToAdd.Id != null)
                {
                    _pipeline.Analytics[new ObmeDor.Core.Relational.ColumnId(ColumnId)].AttributeAnalytics.AddAdditionalKeyColumn(new LocalColumnReference(columnToAdd));
                }
            }
        });
    }

    private bool IsLoaderPrimaryKey => new ObmeDor.Core.Relational.ColumnId(ColumnId) == _pipeline.Loader.PrimaryKeyColumnId;

    /// <summary>
    /// Calling First() throws when the pipeline has no steps.
    /// </summary>
    private bool IsInitialStep => StepId == _pipeline.Steps.First().Id;

    public void Revert()
    {
    }
}
