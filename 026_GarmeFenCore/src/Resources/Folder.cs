using System;
using System.Xml.Serialization;
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// API resource type for a folder, which contains other resources.
    /// </summary>
    [Serializable]
    [ResourceTypeInfo(typeof(FolderTypeInfo))]
    public class Folder : Resource
    {
        /// <summary>
        /// A constant containing the name of the Folder resource type
        /// </summary>
        public const string FolderTypeName = "Folder";

        public Folder() { }

        public Folder(string name) : base(name) { }

        /// <summary>
        /// Retrieves the <see cref="Folder"/> by a given id
        /// </summary>
        /// <returns>The <see cref="Folder"/> with the given id</returns>
        public Folder Get(Guid id)
        {
            // Loads through the secure service for the current user with write access; the cast
            // throws if the id is not a folder.
            return (Folder)SecureResourceService.Static.GetResourceForWrite(id, User.CurrentUser);
        }

        /// <summary>
        /// Folders keep extended properties of their own type, which SpecialFolderId relies on.
        /// </summary>
        protected override object CreateNewExtendedResourceProperties()
        {
            return new FolderResourceProperties();
        }

        /// <summary>
        /// Gets or sets the specialFolderId which is a string value and is used to differentiate a specific Folder from all other Folders.
        /// </summary>
        [XmlIgnore]
        public string SpecialFolderId
        {
            // Not serialized as a member; it is stored in the extended properties.
            get { return ((FolderResourceProperties)Properties.ExtendedProperties.Value).SpecialFolderId; }
            set { ((FolderResourceProperties) Properties.ExtendedProperties.Value).SpecialFolderId = value; }
        }
    }
}
