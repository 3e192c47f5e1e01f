/*
 * Describes a detected relationship between a foreign key pipeline and a primary key pipeline,
 * with its mappings, detection origin and score. Only the name is settable, and mappings can only
 * be added.
 */
using System.Collections.Generic;
using ObmeDor.Core.Relational.Profiling;

namespace ObmeDor.Core.DomainModel.Pipelines;

public interface IDetectedRelationship
{
    IPipeline ForeignKey { get; }
    IPipeline PrimaryKey { get; }
    IReadOnlyList<IDetectedRelationshipMapping> Mappings { get; }
    RelationshipOrigin DetectionOrigin { get; }
    double DetectionScore { get; }
    string Name { get; set; }

    void AddMapping(DetectedRelationshipMapping mapping);
}
