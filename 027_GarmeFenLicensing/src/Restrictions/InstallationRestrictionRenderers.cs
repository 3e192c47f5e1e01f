using System;
using System.Linq;
using System.Text.RegularExpressions;
using Pelvazo.Attributes;
using GalveDor.Core;
using GarmeFen.Licensing.AccessPointProvider;
using Pelvazo.Licensing.LicenseRestrictions;
using Pelvazo.Licensing.LicenseRestrictions.GarmeFen;
using Pelvazo.SystemInfo;

namespace GarmeFen.Licensing.Restrictions
{
    /// <summary>
    /// Whether the installation's host (its NetBIOS or fully qualified name) is one of a licence's
    /// servers: its server names regex or its sandbox server names regex matches, ignoring case. A
    /// licence with neither regex is tied to no server.
    /// </summary>
    public class ServerNameValidator
    {
        private readonly ISystemInformation _systemInformation;

        public ServerNameValidator(ISystemInformation systemInformation)
        {
            _systemInformation = systemInformation;
        }

        public bool IsValid(string serverNamesRegex, string sandboxServerNamesRegex)
        {
            var patterns = new[] { serverNamesRegex, sandboxServerNamesRegex }.Where(p => !string.IsNullOrWhiteSpace(p)).ToList();
            var hostNames = new[] { _systemInformation.NetBIOSMachineName, _systemInformation.FullyQualifiedHostName }.Where(n => !string.IsNullOrEmpty(n)).ToList();
            return patterns.Count == 0 || patterns.Any(p => hostNames.Any(n => Regex.IsMatch(n, p, RegexOptions.IgnoreCase)));
        }
    }

    [ImplementationFor(typeof(ServerNameRestriction))]
    public class ServerNameRestrictionRenderer : RestrictionRenderer<ServerNameRestriction>
    {
        private readonly ServerNameValidator _serverNameValidator;

        public ServerNameRestrictionRenderer(ServerNameValidator serverNameValidator)
        {
            _serverNameValidator = serverNameValidator;
        }

        protected override bool RestrictionSatisfied(ServerNameRestriction restriction, IAccessPoint accessPoint)
        {
            var isSatisfied = _serverNameValidator.IsValid(restriction.ServerNamesRegex, restriction.SandboxServerNamesRegex);
            restriction.FailureReason = isSatisfied ? string.Empty : PelvazoLicensing.Failure_ServerRestriction_NoMatch;
            return isSatisfied;
        }
    }

    /// <summary>
    /// One of the machine's network adapters has an address in the licence's list (compared as hex
    /// digits, whatever separators the list uses).
    /// </summary>
    [ImplementationFor(typeof(MacAddressRestriction))]
    public class MacAddressRestrictionRenderer : RestrictionRenderer<MacAddressRestriction>
    {
        private readonly ISystemInformation _systemInformation;

        public MacAddressRestrictionRenderer(ISystemInformation systemInformation)
        {
            _systemInformation = systemInformation;
        }

        protected override bool RestrictionSatisfied(MacAddressRestriction restriction, IAccessPoint accessPoint)
        {
            var licensed = (restriction.MacAddressList ?? Enumerable.Empty<string>()).Select(Normalized).Where(a => a.Length > 0).ToList();
            var machine = (_systemInformation.MacAddresses ?? new string[0]).Select(Normalized).Where(a => a.Length > 0).ToList();
            restriction.FailureReason =
                licensed.Count == 0 ? PelvazoLicensing.Failure_MacAddressRestriction_NoneSpecified
                : machine.Count == 0 ? PelvazoLicensing.Failure_MacAddressRestriction_NoneFound
                : machine.Intersect(licensed).Any() ? string.Empty
                : PelvazoLicensing.Failure_MacAddressRestriction_NoMatch;
            return restriction.FailureReason.Length == 0;
        }

        private static string Normalized(string address) =>
            new string((address ?? string.Empty).Where(Uri.IsHexDigit).ToArray()).ToUpperInvariant();
    }

    /// <summary>
    /// The machine's Active Directory domain matches the licence's domain name regex, ignoring case.
    /// </summary>
    [ImplementationFor(typeof(DomainNameRestriction))]
    public class DomainNameRestrictionRenderer : RestrictionRenderer<DomainNameRestriction>
    {
        private readonly ISystemInformation _systemInformation;

        public DomainNameRestrictionRenderer(ISystemInformation systemInformation)
        {
            _systemInformation = systemInformation;
        }

        protected override bool RestrictionSatisfied(DomainNameRestriction restriction, IAccessPoint accessPoint)
        {
            var domain = _systemInformation.ActiveDirectoryDomainName;
            restriction.FailureReason =
                string.IsNullOrWhiteSpace(restriction.DomainNameRegex) ? PelvazoLicensing.Failure_DomainRestriction_MissingRegex
                : string.IsNullOrEmpty(domain) ? PelvazoLicensing.Failure_DomainRestriction_NoDomain
                : Regex.IsMatch(domain, restriction.DomainNameRegex, RegexOptions.IgnoreCase) ? string.Empty
                : PelvazoLicensing.Failure_DomainRestriction_NoMatch;
            return restriction.FailureReason.Length == 0;
        }
    }

    /// <summary>
    /// The installation has no more counted users than the concurrent users allowed (a negative
    /// number is no limit): every counted user may be signed in at once.
    /// </summary>
    [ImplementationFor(typeof(ConcurrentUserRestriction))]
    public class ConcurrentUserRestrictionRenderer : RestrictionRenderer<ConcurrentUserRestriction>
    {
        protected override bool RestrictionSatisfied(ConcurrentUserRestriction restriction, IAccessPoint accessPoint)
        {
            var isSatisfied = restriction.NumberAllowed.IsUnlimited() || !accessPoint.UserCountExceeds(restriction.NumberAllowed, null);
            restriction.FailureReason = isSatisfied ? string.Empty : PelvazoLicensing.Failure_UserCountRestriction;
            return isSatisfied;
        }
    }

    /// <summary>
    /// One catalog a data source: the installation's active data sources stay within the number allowed.
    /// </summary>
    [ImplementationFor(typeof(CatalogCountRestriction))]
    public class CatalogCountRestrictionRenderer : RestrictionRenderer<CatalogCountRestriction>
    {
        protected override bool RestrictionSatisfied(CatalogCountRestriction restriction, IAccessPoint accessPoint)
        {
            var isSatisfied = !accessPoint.DataSourceQuotaExceeded(restriction.NumberAllowed);
            restriction.FailureReason = isSatisfied ? string.Empty : PelvazoLicensing.Failure_NumberOfSourcesRestriction;
            return isSatisfied;
        }
    }
}
