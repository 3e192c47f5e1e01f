/*
 * Checks how OrganizationResourcePathFactory.Build splits a slash-separated path. A first segment
 * that names a known organization selects it and is dropped from the resource path. Otherwise the
 * given fallback organization is used and the whole path is kept. With no fallback, an unqualified
 * path must fail with a LocalizedException. The IOrganizations implementation knows only Sales,
 * found by id or name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Security;
using Pelvazo.Exceptions;
using Pelvazo.Web.Core.Resources;
using Xunit;

namespace Pelvazo.Web.Core.Tests
{
    public class OrganizationResourcePathTests
    {
        /// <summary>
        /// Static so OneOrganization returns this same instance, letting Assert.Same prove the
        /// looked-up object is used as is.
        /// </summary>
        private static readonly Organization Sales = new Organization { Id = Guid.NewGuid(), Name = new LocalizableString("Sales") };
        private static readonly Organization Fallback = new Organization { Id = Guid.NewGuid(), Name = new LocalizableString("Main") };

        /// <summary>
        /// Built once per test over the LegacyParsingPathParser and the one-organization lookup.
        /// </summary>
        private readonly OrganizationResourcePathFactory _factory =
            new OrganizationResourcePathFactory(new ResourcePathEncoder(new LegacyParsingPathParser()), null, null, new OneOrganization());

        [Fact]
        public void FirstSegmentNamingAnOrganizationQualifiesThePathElseTheFallbackDoes()
        {
            var qualified = _factory.Build("Sales/Reports/Q1", Fallback);
            var unqualified = _factory.Build("Reports/Q1", Fallback);

            Assert.Same(Sales, qualified.Organization);
            Assert.Equal(new[] { "Reports", "Q1" }, qualified.ResourcePath.Path);
            // The escaped path keeps the organization segment even though ResourcePath.Path drops
            // it.
            Assert.Equal("Sales/Reports/Q1", qualified.EscapedPath);
            Assert.Same(Fallback, unqualified.Organization);
            Assert.Equal(new[] { "Reports", "Q1" }, unqualified.ResourcePath.Path);
            Assert.ThrowsAny<LocalizedException>(() => _factory.Build("Reports/Q1", null));
        }

        private class OneOrganization : IOrganizations
        {
            public Organization GetOrganization(Guid organizationId) => organizationId == Sales.Id ? Sales : null;
            public Organization GetOrganization(string organizationName) => organizationName == "Sales" ? Sales : null;
            public IEnumerable<Organization> AllOrganizations => new[] { Sales };
            /// <summary>
            /// Writes throw, so the test passes only if Build never creates, saves or deletes
            /// organizations.
            /// </summary>
            public void CreateOrganization(Organization organization) => throw new NotSupportedException();
            public void SaveOrganization(Organization organization) => throw new NotSupportedException();
            public void DeleteOrganization(Organization organization) => throw new NotSupportedException();
        }
    }
}
