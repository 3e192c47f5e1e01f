/*
 * Decides whether an outgoing email must be stopped because the server sits on an internal domain
 * yet addresses someone outside it. The Active Directory domain name is captured once in the
 * constructor, which throws ArgumentNullException when it is missing. Cloud deployments never
 * block; otherwise both the current domain and each recipient's domain are matched against a fixed
 * keyword list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;
using Pelvazo.SystemInfo;
using Pelvazo.Text;

namespace GarmeFen.Portal.Helpers.Email
{
    [SingleInstance(As = new[] { typeof(IEmailDomainRestrictor) })]
    public class EmailDomainRestrictor : IEmailDomainRestrictor
    {
        private readonly IIsInCloudSetting _isInCloud;
        private readonly string _currentDomain;

        public EmailDomainRestrictor(ISystemInformation systemInformation, IIsInCloudSetting isInCloud)
        {
            _isInCloud = isInCloud;
            _currentDomain = systemInformation.ActiveDirectoryDomainName ?? throw new ArgumentNullException(nameof(systemInformation.ActiveDirectoryDomainName));
        }

        // Blocks a send when this machine is on a Pelvazo domain and any recipient's domain
        // contains none of the restricted keywords.
        public bool ShouldBlock(IEnumerable<string> emailAddresses)
        {
            return ShouldBlock(emailAddresses, _currentDomain, PelvazoDomains);
        }

        private bool ShouldBlock(IEnumerable<string> emailAddresses, string currentDomain, IReadOnlyList<string> restrictedKeywords)
        {
            // The setting's Value is read on every call, not at construction.
            if (_isInCloud.Value)
            {
                return false;
            }
            return ContainsRestrictedKeyword(currentDomain, restrictedKeywords)
                   && emailAddresses.Any(a => IsOutsideRestrictedDomains(a, restrictedKeywords));
        }

        private static bool IsOutsideRestrictedDomains(string emailAddress,
            IEnumerable<string> restrictedKeywords)
        {
            // Takes the text between the first and second '@' as the domain; an address with no
            // '@' makes index 1 throw IndexOutOfRangeException.
            return !ContainsRestrictedKeyword(emailAddress.Split('@')[1], restrictedKeywords);
        }

        private static bool ContainsRestrictedKeyword(string domain,
            IEnumerable<string> restrictedKeywords)
        {
            // This is a case-insensitive substring match, so "MyPelvazoTechHost" matches
            // "zaptech".
            return restrictedKeywords.Any(keyword => domain.Contains(keyword, StringComparison.InvariantCultureIgnoreCase));
        }

        private static readonly IReadOnlyList<string> PelvazoDomains =
            new[] { "garmefen", "zaptech", "zaptesting", "testingzap" };
    }
}
