namespace GarmeFen.Core.Resources
{
	/// <summary>
	/// The tag operations TagsModifier runs on each affected resource, carried out by the default
	/// tag manager (which saves a new revision when the tag changed).
	/// </summary>
	public class ResourceTagManager : IResourceTagManager
	{
		private readonly IDefaultResourceTagManager defaultResourceTagManager;

		public ResourceTagManager(IDefaultResourceTagManager defaultResourceTagManager) { this.defaultResourceTagManager = defaultResourceTagManager; }

		public void RenameTag(Resource resource, string oldName, string newName) { defaultResourceTagManager.RenameTag(resource, oldName, newName); }

		public void DeleteTag(Resource resource, string tagName) { defaultResourceTagManager.DeleteTag(resource, tagName); }
	}
}
