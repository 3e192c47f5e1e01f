/*
 * An exception whose message puts the given failure reason after a fixed "License is not valid"
 * prefix.
 */
using System;

namespace GarmeFen.Portal.Helpers.Admin
{
    public class LicenseInvalidException : Exception
    {
        public LicenseInvalidException(string licenseFailureReason) : base($"License is not valid: {licenseFailureReason}") { }
    }
}
