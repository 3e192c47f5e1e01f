/*
 * Raised when license bytes match no supported format.
 */
using System;

namespace GalveDor.Core.Licensing
{
    public class LicenseSerializationException : Exception
    {
        public LicenseSerializationException(string message) : base(message)
        {
        }
    }
}
