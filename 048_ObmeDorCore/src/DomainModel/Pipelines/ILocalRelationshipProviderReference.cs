namespace ObmeDor.Core.DomainModel.Pipelines
{
	/// <summary>
	/// A relationship provider held locally: the relationship states of a pipeline instance at hand,
	/// not looked up through a pipeline reference.
	/// </summary>
	public interface ILocalRelationshipProviderReference : IRelationshipProviderReference
	{
	}
}
