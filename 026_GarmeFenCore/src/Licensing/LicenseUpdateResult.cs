/*
 * Mutable holder for the outcome of a license update, with public fields rather than properties.
 * Unset fields keep the language defaults of null and false, so a caller must set each one it
 * relies on.
 */
using Autofac;
using Autofac.AttributeExtensions;
using NodaTime;
using Serilog;
using GarmeFen.Licensing;
using GarmeFen.Licensing.LicenseProvider;
using Pelvazo.Exceptions;
using Pelvazo.ServiceBus.Api;

namespace GarmeFen.Core.Licensing
{
    public class LicenseUpdateResult
    {
        public ILicenseWrapper NewLicense;
        public bool LicenseUpdated;
        public bool IsLicensed;
        public string FailureDetails;
    }
}
