/*
 * Represents one file of the file manager, identified by a path relative to it. Its parent folder
 * and extension are derived from that relative path on each access. Two files are equal when they
 * share the same file manager and relative name.
 */
using System;
using System.IO;
using System.ComponentModel;
namespace DevExpress.Web.ASPxFileManager
{
    public class FileManagerFile : FileManagerItem, IEquatable<FileManagerFile>
    {
        protected internal FileManagerFile(ASPxFileManager fileManager, string relativeName) : base(fileManager, relativeName) { }
        [DescriptionAttribute("Gets the parent folder to which the current file belongs.")]
        public FileManagerFolder Folder
        {
            // Each read builds a new folder object, so compare folders with Equals rather than by
            // reference.
            get { return new FileManagerFolder(FileManager, GetParentName(RelativeName)); }
        }
        [DescriptionAttribute("Gets the string that specifies the extension of the file.")]
        public string Extension
        {
            get { return Path.GetExtension(Name); }
        }
        protected override string GetName()
        {
            // Takes the last path segment, e.g. "docs/a.txt" gives "a.txt".
            return Path.GetFileName(RelativeName);
        }
        public bool Equals(FileManagerFile other)
        {
            return FileManager.Equals(other.FileManager) && RelativeName == other.RelativeName;
        }
    }
}
