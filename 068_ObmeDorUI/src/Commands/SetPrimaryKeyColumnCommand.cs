/*
 * Sets the primary key column of a pipeline. For the pipeline's first step, the loader's key
 * becomes the chosen staging column with no extra keys. The analytics key moves too only if loader
 * and pipeline keys matched beforehand, so keys that matched stay matched. For any later step only
 * the analytics key changes. Each analytics change also clears additional keys. Revert does
 * nothing beyond passing through the validation runner.
 */
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class SetPrimaryKeyColumnCommand(
    IPipeline pipeline,
    IValidationRunner validationRunner,
    ILoaderAndPipelineKeysAreEquivalentJudge keysAreEquivalentJudge,
    IWarehouseOnlyModelJudge warehouseOnlyModelJudge) : ICommand
{
    public Guid StepId { get; set; }

    /// <summary>
    /// Compares with the pipeline's first step; First throws if the pipeline has no steps.
    /// </summary>
    private bool IsInitialStep => this.StepId == pipeline.Steps.First().Id;

    public string? ColumnId { get; set; }

    public void Execute()
    {
        validationRunner.RunAndValidate(() =>
        {
            var columnId = new ColumnId(this.ColumnId!);
            if (this.IsInitialStep)
            {
                // Taken before SetKeys, so it reflects the keys as they stood before the loader
                // key is replaced.
                var areKeysEquivalentBeforeSettingPrimaryKey = keysAreEquivalentJudge.AreKeysEquivalent(pipeline);
                var column = pipeline.Loader.StagingSchema.GetColumnOrThrow(columnId);
                pipeline.Loader.SetKeys(new LocalColumnReference(column), Enumerable.Empty<ILocalColumnReference>());
                if (areKeysEquivalentBeforeSettingPrimaryKey)
                {
                    // Matched on the raw id string; if the pipeline schema has no such column, the
                    // analytics key is left unchanged.
                    var pipelineKeyColumn = pipeline.Schema.Columns.FirstOrDefault(c => c.Id.Value == this.ColumnId);
                    if (pipelineKeyColumn is not null)
                    {
                        pipeline.Analytics!.SetPrimaryKeyColumn(new LocalColumnReference(pipelineKeyColumn));
                        // Outside a warehouse-only model, the loader also gets the new analytics
                        // primary key and any analytics additional keys, added to the single key
                        // set above.
                        if (!warehouseOnlyModelJudge.IsWarehouseOnly())
                        {
                            pipeline.Analytics.PrimaryKeyColumnReference.ToEnumerable().Concat(pipeline.Analytics.AdditionalKeys)
                                .ForEach(k => pipeline.Loader.AddKey(k));
                        }
                        this.ClearPipelineAdditionalKeys(columnId);
                    }
                }
            }
            else
            {
                // Later steps leave the loader's keys alone and only move the analytics key when
                // the pipeline schema has the column.
                var pipelineKeyColumn = pipeline.Schema.Columns.FirstOrDefault(c => c.Id.Value == this.ColumnId);
                if (pipelineKeyColumn is not null)
                {
                    pipeline.Analytics!.SetPrimaryKeyColumn(new LocalColumnReference(pipelineKeyColumn));
                    this.ClearPipelineAdditionalKeys(columnId);
                }
            }
        });
    }

    /// <summary>
    /// Always clears the pipeline's additional warehouse keys. In a warehouse-only model it also
    /// clears the additional key columns on the new key column's attribute analytics.
    /// </summary>
    private void ClearPipelineAdditionalKeys(ColumnId newPrimaryKeyColumnId)
    {
        pipeline.ClearAdditionalWarehouseKeys();
        if (warehouseOnlyModelJudge.IsWarehouseOnly())
        {
            // The warehouse does not allow for multiple additional keys to be defined on a pipeline, but the UI
            // does and thus any additional keys set on any other pipeline may need to update the warehouse's key
            // if the model is warehouse-only 
            pipeline.Analytics![newPrimaryKeyColumnId].AttributeAnalytics.ClearAdditionalKeyColumns();
        }
    }

    public void Revert()
    {
        validationRunner.RunAndValidate(() =>
        {
            return;
        });
    }
}
