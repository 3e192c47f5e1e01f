/*
 * Converts detected relationships into domain relationship states and imports them into a pipeline
 * in a fixed order. Detections for which the creator returns null are dropped. Cube relationships
 * go first, led by those that share columns and primary key with the most existing cube
 * relationships in the model. Flexible ones follow in their original order.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using System.Linq;
using Pelvazo.Collections;
using System.Collections.Generic;

namespace ObmeDor.Core.Relational.Profiling
{
  public class DetectedRelationshipImporter : IDetectedRelationshipImporter
  {
    readonly IReadOnlyModel _model;
    readonly IRelationshipImporter _relationshipImporter;
    readonly ICubeRelationshipMatchFinder _cubeRelationshipMatchFinder;
    readonly IDetectedToDomainRelationshipCreator _detectedToDomainRelationshipCreator;
    readonly ICubeRelationshipHydrater _cubeRelationshipHydrater;
    readonly IPipelineReferenceFactory _pipelineReferenceFactory;

    public DetectedRelationshipImporter(IReadOnlyModel model, IRelationshipImporter relationshipImporter, ICubeRelationshipMatchFinder cubeRelationshipMatchFinder,
      IDetectedToDomainRelationshipCreator detectedToDomainRelationshipCreator, ICubeRelationshipHydrater cubeRelationshipHydrater, IPipelineReferenceFactory pipelineReferenceFactory)
    {
      _model = model;
      _relationshipImporter = relationshipImporter;
      _cubeRelationshipMatchFinder = cubeRelationshipMatchFinder;
      _detectedToDomainRelationshipCreator = detectedToDomainRelationshipCreator;
      _cubeRelationshipHydrater = cubeRelationshipHydrater;
      _pipelineReferenceFactory = pipelineReferenceFactory;
    }

    public IReadOnlyList<IRelationshipState> Import(IPipeline pipeline, IEnumerable<IDetectedRelationship> relationships)
    {
      // ToArray forces every conversion before any import starts.
      var relationshipsToImport = relationships.Select(r => _detectedToDomainRelationshipCreator.CreateRelationship(r)).NotNull().ToArray();

      return OrderRelationships(relationshipsToImport).Select(r => _relationshipImporter.Import(pipeline, r)).ToArray();
    }

    IEnumerable<IRelationshipState> OrderRelationships(IReadOnlyList<IRelationshipState> relationshipsToImport)
    {
      // Built once per Import call, before any of this batch is imported, so the counts compare
      // against the model as it stood.
      var existingCubeRelationships = _model.AllPipelines.SelectMany(p => p.CubeRelationships).ToArray();

      return 
        relationshipsToImport
          .OfType<ICubeRelationshipState>()
          .OrderByDescending(r => _cubeRelationshipMatchFinder.FindRelationshipsWithSameColumnsAndPrimaryKey(_cubeRelationshipHydrater.Hydrate(r, _pipelineReferenceFactory), existingCubeRelationships).Count())
        .Concat(
          relationshipsToImport.Where(r => r.Match(cube => false, flex => true))
      );
    }
  }
}
