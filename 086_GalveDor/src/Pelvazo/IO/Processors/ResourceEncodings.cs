using System;

namespace Pelvazo.IO.Processors
{
    /// <summary>
    /// The bits in this enumeration must not change, since they can
    /// already be stored on disk. Many encodings
    /// can be combined by bitwise OR (|).
    /// </summary>
    [Flags]
    public enum ResourceEncodings : byte
    {
        None = 0,
        Compressed = 1,
        Encrypted = 2,
        Signed = 4,
        /// <summary>
        /// All is the combination of the three flags: 1 | 2 | 4.
        /// </summary>
        All = 7
    }
}
