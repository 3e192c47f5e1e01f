/*
 * Finds the remote column reference for a column reference. The result can be null.
 */
using Pelvazo.Attributes;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IRemoteColumnReferenceRetriever
	{
		[CanBeNull]
		IRemoteColumnReference GetRemoteColumnReference(IColumnReference columnReference);
	}
}
