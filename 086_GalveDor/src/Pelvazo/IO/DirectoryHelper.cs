using System;
using System.IO;

namespace Pelvazo.IO
{
    /// <summary>
    /// Scratch folders (068's DataGatewayInstallerBuilder customises a copy of the gateway installer in one and
    /// deletes it when done).
    /// </summary>
    public static class DirectoryHelper
    {
        /// <summary>
        /// Creates a new, empty folder with a unique name under the user's temporary folder.
        /// </summary>
        public static DirectoryInfo CreateTemporaryDirectory()
            => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));

        /// <summary>
        /// Deletes the folder with everything in it; a folder that is already gone is left as it is.
        /// </summary>
        public static void DeleteFolderRecursive(DirectoryInfo folder)
        {
            folder.Refresh();
            if (folder.Exists)
                folder.Delete(recursive: true);
        }
    }
}
