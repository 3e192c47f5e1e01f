using Autofac.AttributeExtensions;

namespace GarmeFen.Portal.Printing
{
	[SingleInstance(As = new[] { typeof(ITemporaryPathGenerator) })]
	public class TemporaryPathGenerator : ITemporaryPathGenerator
	{
		#region Implementation of ITemporaryPathGenerator

		/// <summary>
		/// Create a path to a temporary file
		/// </summary>
		/// <returns>A path to a temporary file</returns>
		public string CreateTemporaryPath()
		{
			// The file is not created; the random GUID name keeps concurrent callers from
			// colliding in the shared temp folder.
			return System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid().ToString());
		}

		#endregion
	}
}
