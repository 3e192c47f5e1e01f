namespace GarmeFen.Core.Resources
{
	/// <summary>
	/// Redirects dependent resource to refer to properties of another resource
	/// </summary>
	public interface IResourceReferenceRedirection
	{
		/// <summary>
		/// After this call, resources that referenced oldReferencedResource refer to
		/// newReferencedResource instead.
		/// </summary>
		void RedirectDependents(Resource oldReferencedResource, Resource newReferencedResource);
	}
}
