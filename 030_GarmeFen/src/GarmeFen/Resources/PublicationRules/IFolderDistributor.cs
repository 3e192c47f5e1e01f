/*
 * Takes a sequence of Blob objects to distribute.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources.Blobs;

namespace GarmeFen.Resources.PublicationRules
{
    public interface IFolderDistributor
    {
        void Distribute(IEnumerable<Blob> resources);
    }
}
