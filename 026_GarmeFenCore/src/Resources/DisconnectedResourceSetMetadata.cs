/*
 * Serializable holder for a disconnected resource set's root folder path.
 */
using System;

namespace GarmeFen.Core.Resources
{
    [Serializable]
    public class DisconnectedResourceSetMetadata
    {
        public string RootFolderPath;
    }
}
