using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.History;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Profiling;
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

/// <summary>
/// Configures a <see cref="IHistoryStep" /> based on the type of the history step.
/// </summary>
internal class HistorySettingFormatHelper : IHistorySettingFormatHelper
{
  private readonly IAddColumnStepCascader _addColumnStepCascader;
  private readonly IRemoveColumnsCascader _removeColumnsCascader;
  private readonly IDateRelationshipImporter _dateRelationshipImporter;
  private readonly IPipelineRelationshipMutator _pipelineRelationshipMutator;

  public HistorySettingFormatHelper(
    IAddColumnStepCascader addColumnStepCascader,
    IRemoveColumnsCascader removeColumnsCascader,
    IDateRelationshipImporter dateRelationshipImporter,
    IPipelineRelationshipMutator pipelineRelationshipMutator)
  {
    _addColumnStepCascader = addColumnStepCascader;
    _removeColumnsCascader = removeColumnsCascader;
    _dateRelationshipImporter = dateRelationshipImporter;
    _pipelineRelationshipMutator = pipelineRelationshipMutator;
  }

  /// <summary>
  /// Configures SCD history reporting settings.
  /// </summary>
  /// <param name="pipeline">The pipeline.</param>
  /// <param name="step">The history step.</param>
  public void ConfigureScd(IPipeline pipeline, IHistoryStep step)
  {
    // Only existing SCD settings are reused; the other two reporting variants fall back to a new
    // default revision date, so switching from compensating does not carry its revision date over.
    var currentSettings = step.ReportingSettings.Match(
      scd => scd,
      _ => null,
      _ => null);
    var revisionDateSettings = currentSettings?.RevisionDate ?? HistoryRevisionDateColumnSettings.CreateDefault();

    step.SetReportingSettings(new HistoryScdSettingsState(revisionDateSettings));

    // Make sure that the step has the new column
    _addColumnStepCascader.CascadeAddColumnAfterStep(revisionDateSettings.OutputColumnId, step, pipeline);

    // importing relationships may create a relationship, we want to make sure these are
    // inactive since the DATE dimension will appear to start at the latest date.
    var dateRelationships = _dateRelationshipImporter.ImportForColumn(pipeline, revisionDateSettings.OutputColumnId);
    // Relationships are created by the import, so they must be deactivated afterwards rather than
    // before.
    EnsureDateRelationshipsAreInactive(dateRelationships);
  }

  /// <summary>
  /// Cleans up after SCD history reporting settings were updated.
  /// </summary>
  /// <param name="pipeline">The pipeline.</param>
  /// <param name="step">step.</param>
  /// <param name="settings">The old settings.</param>
  public void CleanUpScd(IPipeline pipeline, IHistoryStep step, HistoryScdSettings settings)
  {
    // No revision date means nothing was added, so there is nothing to remove.
    if (settings.RevisionDate is null)
    {
      return;
    }

    // Remove all relationships that referenced our revision date
    pipeline.CubeRelationships
      .Where(x => x.Mappings.Any(m => m.ForeignKey.ColumnId == settings.RevisionDate.OutputColumnId))
      .ForEach(r => _pipelineRelationshipMutator.DeleteRelationship(pipeline, r.Id));

    // Relationships are deleted before the column is removed so none is left mapping a missing
    // column.
    _removeColumnsCascader.RemoveFromStep(
      pipeline, step.Id, [settings.RevisionDate.OutputColumnId]);
  }

  /// <summary>
  /// Configures compensating history reporting settings.
  /// </summary>
  /// <param name="pipeline">The pipeline.</param>
  /// <param name="step">The history step.</param>
  public void ConfigureCompensating(IPipeline pipeline, IHistoryStep step)
  {
    // Unlike SCD, fresh defaults are always used here; any previous revision date is not reused.
    var revisionDateSettings = HistoryRevisionDateColumnSettings.CreateDefault();
    var compSettings = HistoryCompensatingColumnSettings.CreateDefault();

    step.SetReportingSettings(
      new HistoryCompensatingSettingsState(compSettings, revisionDateSettings));

    ColumnId[] steps =
    [
      revisionDateSettings.OutputColumnId,
      compSettings.OutputColumnId
    ];

    // Make sure that the step has the new column
    _addColumnStepCascader.CascadeAddColumnsAfterStep(steps, step, pipeline);

    // importing relationships may create a relationship, we want to make sure these are
    // inactive since the DATE dimension will appear to start at the latest date.
    var dateRelationships = _dateRelationshipImporter.ImportForColumn(pipeline, revisionDateSettings.OutputColumnId);
    EnsureDateRelationshipsAreInactive(dateRelationships);

    // The compensating column becomes a key only when the pipeline already has a primary key.
    AddKeyIfPrimaryKeyExists(pipeline, new LocalColumnReference(compSettings.OutputColumnId, compSettings.Name.Display, compSettings.Name.Database));
  }

  /// <summary>
  /// Cleans up after compensating history reporting settings were updated.
  /// </summary>
  /// <param name="pipeline">The pipeline.</param>
  /// <param name="step">The step.</param>
  /// <param name="settings">The old settings.</param>
  public void CleanUpCompensating(
    IPipeline pipeline, IHistoryStep step, HistoryCompensatingSettings settings)
  {
    // Remove all relationships that referenced our revision date
    if (settings.RevisionDate is not null)
    {
      // The CubeRelationships sequence is enumerated while relationships are deleted, without
      // first copying it to an array as the date remover does.
      pipeline.CubeRelationships
        .Where(x => x.Mappings.Any(m => m.ForeignKey.ColumnId == settings.RevisionDate.OutputColumnId))
        .ForEach(r => _pipelineRelationshipMutator.DeleteRelationship(pipeline, r.Id));
    }

    // Either setting may be absent; nulls are dropped so only columns that exist are removed, and
    // the cascader is skipped when none remain.
    var toRemove = new[]
      {
        settings.CompensatingColumnSettings?.OutputColumnId,
        settings.RevisionDate?.OutputColumnId
      }
      .NotNull()
      .ToArray();

    if (toRemove.Any())
    {
      _removeColumnsCascader.RemoveFromStep(pipeline, step.Id, toRemove);
    }
  }

  /// <summary>
  /// Configures snapshotting history reporting settings.
  /// </summary>
  /// <param name="pipeline">The pipeline.</param>
  /// <param name="step">The history step.</param>
  public void ConfigureSnapshotting(IPipeline pipeline, IHistoryStep step)
  {
    // Only the first imported relationship is recorded on the settings, so cleanup later deletes
    // just that one.
    var settings = HistorySnapshotDateColumnSettingsState.CreateDefault();

    step.SetReportingSettings(new HistorySnapshottingSettingsState(settings));

    // Make sure that the step has the new snapshot date column
    _addColumnStepCascader.CascadeAddColumnAfterStep(settings.OutputColumnId, step, pipeline);

    // Add a relationship so the user can use the DATE analyzer to filter by date
    var dateRelationships = _dateRelationshipImporter.ImportForColumn(pipeline, settings.OutputColumnId).FirstOrDefault();
    if (dateRelationships is not null)
    {
      settings.DateRelationship = new RelationshipReferenceState(dateRelationships);
    }

    AddKeyIfPrimaryKeyExists(pipeline, new LocalColumnReference(settings.OutputColumnId, settings.Name.Display, settings.Name.Database));
  }

  /// <summary>
  /// Cleans up after snapshotting history settings were updated.
  /// </summary>
  /// <param name="pipeline">The pipeline.</param>
  /// <param name="step">The step.</param>
  /// <param name="settings">The old settings.</param>
  public void CleanUpSnapshotting(
    IPipeline pipeline, IHistoryStep step, HistorySnapshottingSettings settings)
  {
    // Cleanup relies on the recorded DateRelationship rather than scanning mappings, so
    // relationships not recorded there are left in place.
    var snapshotSettings = settings.SnapshotDateColumnSettings;
    if (snapshotSettings is null)
    {
      return;
    }

    // Remove any relationship that we added for this step.
    if (snapshotSettings.DateRelationship is not null)
    {
      _pipelineRelationshipMutator.DeleteRelationship(pipeline, snapshotSettings.DateRelationship.RelationshipId);
    }

    // Remove the snapshot date column that was calculated.
    _removeColumnsCascader.RemoveFromStep(
      pipeline, step.Id, [snapshotSettings.OutputColumnId]);
  }

  /// <summary>
  /// Non-cube relationship states are left untouched.
  /// </summary>
  private static void EnsureDateRelationshipsAreInactive(IReadOnlyList<IRelationshipState> dateRelationships)
  {
    // Every imported DATE cube relationship is set to INACTIVE.
    // This makes the DATE appear to be the latest data date.
    foreach (var relationship in dateRelationships)
    {
      if (relationship is ICubeRelationshipState cubeRelationship)
      {
        cubeRelationship.IsActive = false;
      }
    }
  }

  private static void AddKeyIfPrimaryKeyExists(IPipeline pipeline, ILocalColumnReference additionalKey)
  {
    // History steps add a new column to pipelines. If the pipeline already had a primary key, we want to add the
    // new column as a key as well
    if (pipeline.Analytics.PrimaryKeyColumnId != null)
    {
      pipeline.Analytics.AddKey(additionalKey);
    }
  }
}
