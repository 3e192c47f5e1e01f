/*
 * Represents one folder of the file manager, addressed by a relative path. Its name is read from
 * its full path, and its parent is derived from the relative path. Listing child folders and files
 * is handed to the file manager's data helper. Equality works as it does for files.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Web;
namespace DevExpress.Web.ASPxFileManager
{
    public class FileManagerFolder : FileManagerItem, IEquatable<FileManagerFolder>
    {
        protected internal FileManagerFolder(ASPxFileManager fileManager, string relativeName) : base(fileManager, relativeName) { }
        protected override string GetName()
        {
            // DirectoryInfo.Name gives the last segment of FullName.
            DirectoryInfo info = new DirectoryInfo(FullName);
            return info.Name;
        }
        [DescriptionAttribute("Gets the immediate parent folder to which the current folder belongs.")]
        public FileManagerFolder Parent
        {
            get
            {
                // A null or empty relative name marks the root, which has no parent, so code
                // walking upward stops there.
                return string.IsNullOrEmpty(RelativeName) ? null :
                    new FileManagerFolder(FileManager, GetParentName(RelativeName));
            }
        }
        public FileManagerFolder[] GetFolders()
        {
            return FileManager.Helper.Data.GetChildFolders(this);
        }
        public FileManagerFile[] GetFiles()
        {
            return FileManager.Helper.Data.GetChildFiles(this);
        }
        public bool Equals(FileManagerFolder other)
        {
            return FileManager.Equals(other.FileManager) && RelativeName == other.RelativeName;
        }
    }
}
