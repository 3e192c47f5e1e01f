using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines;

/// <summary>
/// Cube only relationships are defined by: columns + primary key and may vary by source pipeline 
/// </summary>
public interface ICubeRelationshipMatchFinder
{
    /// <summary>
    /// Matches on columns and primary key only; source pipeline may differ.
    /// </summary>
    IEnumerable<ICubeRelationship> FindRelationshipsWithSameColumnsAndPrimaryKey(ICubeRelationship relationship, IEnumerable<ICubeRelationship> relationships);
}
