/*
 * Exception carrying the rejected Version. It sets no message, so Message falls back to the
 * Exception default.
 */
using System;

// ReSharper disable once CheckNamespace
namespace Pelvazo.JsonSerialization
{
    public class VersionTooNewException : Exception
    {
        public VersionTooNewException(Version version)
        {
            Version = version;
        }

        public Version Version { get; private set; }
    }
}
