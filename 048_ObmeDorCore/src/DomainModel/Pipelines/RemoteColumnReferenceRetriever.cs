/*
 * Returns the remote reference itself, or null when the column reference is local.
 */
namespace ObmeDor.Core.DomainModel.Pipelines 
{
	public class RemoteColumnReferenceRetriever : IRemoteColumnReferenceRetriever
	{
		#region Methods

		public IRemoteColumnReference GetRemoteColumnReference( IColumnReference columnReference )
		{
			return columnReference.Match<IRemoteColumnReference>(
				local => null,
				remote => remote);
		}

		#endregion
	}
}
