namespace GarmeFen.Core.Resources
{
    public interface IFolderCreator
    {
        /// <summary>
        /// Factory Method for creating a Folder
        /// </summary>
        /// <param name="name">Folder Name</param>
        /// <param name="parent">Parent Resource</param>
        /// <returns>Folder</returns>
        Folder Create(string name, Resource parent);
    }
}
