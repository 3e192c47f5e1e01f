/*
 * Carries the Blob that Upload pulled from session on completion.
 */
using System;

using GarmeFen.Core.Resources.Blobs;

namespace GarmeFen.Portal.Controls
{
    public class UploadEventArgs : EventArgs
    {
        public Blob Blob { get; set; }
    }
}
