/*
 * Fails a cube relationship when the tabular relationship graph lists it as ambiguous, and records
 * the competing paths for the error message. Validate checks, in order, the model's tabular
 * support, whether the relationship is considered for the pipeline, and the graph from the
 * provider. Only on failure does it fill the paths text that MessageArguments formats, so
 * MessageArguments should be read after Validate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Analytics.TabularModel;
using Pelvazo.Primitives;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Relationship.TabularRelationships;

public class AmbiguousRelationshipPathsAreNotPresentValidationRule : IValidationRule
{
    private readonly ICubeRelationship _relationship;
    private readonly IPipeline _pipeline;
    private readonly ITabularRelationshipGraphProvider _tabularRelationshipGraphProvider;
    /// <summary>
    /// Starts empty and holds the newline-separated path list only after a failed Validate; a later
    /// passing call does not clear it.
    /// </summary>
    private string _paths;
    
    public AmbiguousRelationshipPathsAreNotPresentValidationRule(ICubeRelationship relationship, IPipeline pipeline, 
        IValidationContext validationContext, ITabularRelationshipGraphProvider tabularRelationshipGraphProvider)
    {
        _relationship = relationship;
        _pipeline = pipeline;
        _tabularRelationshipGraphProvider = tabularRelationshipGraphProvider;
        _paths = string.Empty;
        ValidationContext = validationContext;
    }
    
    public Enum Code => ValidationCode.AmbiguousPaths;

    public IValidationContext ValidationContext { get; }

    public Severity Severity => Severity.Error;
    public IStringFormatArguments MessageArguments => new StringFormatArguments(_relationship.Name.Value, _paths);

    /// <summary>
    /// Returns null when the rule does not apply, meaning no tabular deployment or no graph.
    /// Returns true when the relationship is not considered for this pipeline, and otherwise
    /// decides by membership in the graph's ambiguous set.
    /// </summary>
    public bool? Validate()
    {
        if (!ValidationContext.Model.SupportsTabularDeployment())
        {
            return null;
        }

        if (!_relationship.ConsiderRelationship(_pipeline))
        {
            return true;
        }

        var graph = _tabularRelationshipGraphProvider.GetTabularRelationshipGraph();

        if (graph == null)
        {
            return null;
        }
        
        var result = !graph.AmbiguousRelationships.Contains(_relationship.Id);

        if (!result)
        {
            // The leading newline puts the list below the message; e.g. paths named Sales, Store,
            // Date and Sales, Date give "\nSales->Store->Date\nSales->Date".
            _paths = "\n" + GetAmbiguousPaths(graph.AllPaths).Select(p => p.PipelineNames.Join("->")).Join("\n");
        }

        return result;
    }

    /// <summary>
    /// Picks paths through this pipeline that use this relationship. For each, it then takes every
    /// path ending at the same node that shares some stop other than that end; the picked path
    /// itself qualifies when it has such a stop. Distinct removes repeats found from several
    /// starting paths.
    /// </summary>
    private List<Path> GetAmbiguousPaths(List<Path> allPaths)
    {
        // We are only interested in checking the paths containing this relationship.
        var relationshipPaths = allPaths.Where(p => p.Stops.Contains(_pipeline.Id.ToString()) && p.Relationships.Contains(_relationship.Id)).ToList();
        
        // Get the paths that would form triangles with the ambiguous path
        var ambiguousPaths = new List<Path>();
        relationshipPaths.ForEach(relationshipPath =>
        {
            // For each one of the paths, get all other paths which end in the same node
            // and have a stop from the relationship path stops.
            ambiguousPaths.AddRange(allPaths.Where(path =>
                path.End == relationshipPath.End && 
                path.Stops.Any(s => s != relationshipPath.End && relationshipPath.Stops.Contains(s))));
        });

        return ambiguousPaths.Distinct().ToList();
    }
}
