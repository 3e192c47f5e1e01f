/*
 * Brings a pipeline's column captions in line with the columns of its accumulated schema: each
 * schema column's display name becomes that column's master caption, and captions for columns no
 * longer in the schema are removed. Update generates the schema once and passes it to both
 * helpers, adding or updating first and removing second.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using System.Linq;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

/// <summary>
/// Synchronizes the pipelines column captions with the required columns in the pipeline. Any translations
/// that are orphaned will be removed, and new required translations will be added.
/// </summary>
[SingleInstance(As = new[] { typeof(IColumnTranslationsUpdater) })]
public class ColumnTranslationsUpdater : IColumnTranslationsUpdater
{
  private readonly IAccumulatedSchemaGenerator _accumulatedSchemaGenerator;

  public ColumnTranslationsUpdater(IAccumulatedSchemaGenerator accumulatedSchemaGenerator)
  {
    _accumulatedSchemaGenerator = accumulatedSchemaGenerator;
  }

  public void Update(IPipeline pipeline)
  {
    var captions = pipeline.ColumnCaptions;
    var accumulatedSchema = _accumulatedSchemaGenerator.GenerateAccumulatedPipelineSchema(pipeline);

    UpdateTranslations(accumulatedSchema, captions);
    RemoveTranslations(captions, accumulatedSchema);
  }

  private static void UpdateTranslations(IPipelineTableSchema accumulatedSchema, IColumnTranslations captions)
  {
    foreach(var column in accumulatedSchema.Columns)
    {
      var columnId = column.Id;

      var existingTranslation = captions.GetMasterTranslation(columnId);
      // Writes only when the display name differs, so a caption that already matches is left
      // untouched.
      if(column.Name.Display != existingTranslation)
      {
        captions.SetMasterTranslation(columnId, column.Name.Display);
      }
    }
  }

  private static void RemoveTranslations(IColumnTranslations captions, IPipelineTableSchema accumulatedSchema)
  {
    // Orphans are caption column ids with no matching id among the schema columns; Except also
    // yields each such id only once.
    var orphans = captions.Columns.Except(accumulatedSchema.Columns.Select(c => c.Id));
    foreach(var orphan in orphans)
    {
      captions.Remove(orphan);
    }
  }
}
