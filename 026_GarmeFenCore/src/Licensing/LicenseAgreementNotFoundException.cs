/*
 * Exception type that carries only a message, passed unchanged to the base Exception constructor.
 */
using System;

namespace GarmeFen.Core.Licensing
{
    internal class LicenseAgreementNotFoundException : Exception
    {
        public LicenseAgreementNotFoundException(string errorMessage)
            : base(errorMessage)
        {
        }
    }
}
