namespace GarmeFen.Core.Resources.Blobs
{
	/// <summary>
	/// Helper interface for validating that a blob is safe for download 
	/// </summary>
	public interface IDownloadableBlobTypeValidator
	{
		/// <summary>
		/// Void signature, so a blob that fails the check must be rejected through an exception.
		/// </summary>
		void EnsureBlobSafeForDownload(Blob blob);
	}
}
