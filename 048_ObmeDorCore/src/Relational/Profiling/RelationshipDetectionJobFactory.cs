/*
 * Builds the three kinds of relationship detection job (from data, from the source, and for
 * dates). Each job is handed the same detected-relationship importer, so whatever it finds goes
 * through one import path. Only the data job needs a detector built per call; the source and date
 * jobs reuse detectors injected here.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.Relational.Profiling;

namespace ObmeDor.Core.Relational.Profiling
{
  internal class RelationshipDetectionJobFactory : IRelationshipDetectionJobFactory
  {
    readonly IReadOnlyModel _model;
    readonly IRelationshipDetectorFactory _relationshipDetectorFactory;
    readonly IPreviewLoaderJobFactory _previewLoaderJobFactory;
    readonly IProcessingContextFactory _processContextFactory;
    readonly IDetectedRelationshipImporter _detectedRelationshipImporter;
    readonly ISourceRelationshipDetector _sourceRelationshipDetector;
    readonly IDateRelationshipDetector _dateRelationshipDetector;

    public RelationshipDetectionJobFactory(IReadOnlyModel model, IRelationshipDetectorFactory relationshipDetectorFactory,
      IPreviewLoaderJobFactory previewLoaderJobFactory, IProcessingContextFactory processContextFactory,
      IDetectedRelationshipImporter detectedRelationshipImporter, ISourceRelationshipDetector sourceRelationshipDetector,
      IDateRelationshipDetector dateRelationshipDetector)
    {
      _model = model;
      _relationshipDetectorFactory = relationshipDetectorFactory;
      _previewLoaderJobFactory = previewLoaderJobFactory;
      _processContextFactory = processContextFactory;
      _detectedRelationshipImporter = detectedRelationshipImporter;
      _sourceRelationshipDetector = sourceRelationshipDetector;
      _dateRelationshipDetector = dateRelationshipDetector;
    }

    public IRelationshipDetectionJob CreateDataDetectedRelationshipsJob(IWarehouseOperationContext warehouseOperationContext, RelationshipDetectionOptions options, ICandidatesProvider<DataRelationshipDetectionCandidate> candidatesProvider)
    {
      // The detector is created from the model, the given warehouse context and options, and a new
      // RelationshipCandidatePreviewer built from the model and the preview and processing
      // factories, so each data job gets its own previewer.
      return new DataDetectedRelationshipDetectionJob(
        _relationshipDetectorFactory.CreateDataDetectedRelationshipDetector(_model, warehouseOperationContext, new RelationshipCandidatePreviewer(_model, _previewLoaderJobFactory, _processContextFactory), options), 
        candidatesProvider, _detectedRelationshipImporter);
    }

    public IRelationshipDetectionJob CreateSourceRelationshipsJob(ICandidatesProvider<SourceRelationshipDetectionCandidate> candidatesProvider)
    {
      // Takes no options or context; detection rests on the injected source detector and the
      // supplied candidates.
      return new SourceRelationshipDetectionJob(_sourceRelationshipDetector, candidatesProvider, _detectedRelationshipImporter);
    }

    public IRelationshipDetectionJob CreateDateRelationshipsJob(ICandidatesProvider<IDateRelationshipDetectionCandidate> candidatesProvider)
    {
      // Unlike the source job, this one is also given the model.
      return new DateRelationshipDetectionJob(_model, _dateRelationshipDetector, candidatesProvider, _detectedRelationshipImporter);
    }
  }
}
