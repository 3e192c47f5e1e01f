namespace ObmeDor.Core.Cube;

/// <summary>
/// A cube relationship a smart data source's cube model adds: a SmartRegularRelationship or a
/// SmartReferenceRelationship (told apart with SmartRelationshipExtensions.Match).
/// </summary>
public interface ISmartRelationship
{
}
