/*
 * An exception with one fixed message for an empty license, and no constructor parameters.
 */
using System;
using Pelvazo.DataSource.Api.Common;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public class LicenseKeyEmptyException : Exception
    {
        public LicenseKeyEmptyException() : base("License cannot be empty")
        {
        }
    }
}
