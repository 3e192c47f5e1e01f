/*
 * Resolves three portal services from a container built from the portal's assemblies, or builds
 * one directly, and checks their rules. Invitation tokens must read back while valid, fail as
 * expired once past their lifetime and fail as invalid when altered. Support tokens signed with
 * the configured RSA key must be accepted only for the portal's own external URL. The new-resource
 * controller must list only ribbon items, sorted by their sort order.
 */
using System;
using System.Linq;
using GarmeFen.Core;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Helpers.Authentication;
using GarmeFen.Portal.Helpers.Email;
using GarmeFen.Core.Settings.New;
using Pelvazo.Cryptography;
using Moq;
using Pelvazo.DependencyInjection.Autofac;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class MvcSideTests
    {
        [Fact]
        public void InvitationTokenFromTheContainerReadsBackUntilItExpiresAndRefusesAlteredTokens()
        {
            // The container holds the attributed classes and default registrations of the portal's
            // assemblies.
            var assemblies = StartTests.PortalAssemblies();
            var builder = new AutofacContainerBuilder();
            builder.RegisterAttributedClasses(assemblies.Assemblies.ToArray());
            builder.DefaultRegistrations(assemblies);
            // The shared secure key is a database setting; here a fixed one.
            builder.RegisterInstance(Mock.Of<ISharedSecureKey>(k => k.BinaryValue == Enumerable.Range(1, 32).Select(i => (byte)i).ToArray()));
            var serializer = builder.Build().Resolve<IEncryptedUserInvitationSerializer>();
            var id = Guid.NewGuid();

            // Valid for one hour from creation.
            var token = serializer.CreateToken(new UserInvitation { Id = id }, TimeSpan.FromHours(1));

            Assert.Equal(id, serializer.ReadToken(token).Id);
            // A negative lifetime makes the token expired from the start.
            Assert.Throws<TokenExpiredException>(() => serializer.ReadToken(serializer.CreateToken(new UserInvitation { Id = id }, TimeSpan.FromHours(-1))));
            // The last four characters are replaced with a different four (BBBB when the token
            // already ends in AAAA), so the token always changes.
            Assert.Throws<InvalidTokenException>(() => serializer.ReadToken(token.Substring(0, token.Length - 4) + (token.EndsWith("AAAA") ? "BBBB" : "AAAA")));
        }

        [Fact]
        public void SupportTokenValidatorAcceptsTheSupportIssuersTokenForThisPortalOnly()
        {
            var clock = new Pelvazo.Time.Clock();
            using var rsa = new System.Security.Cryptography.RSACryptoServiceProvider(2048);
            var store = new Mock<ISystemSettingsStore>();
            // The support settings hold the issuer and only the public half of the key, as XML.
            store.Setup(s => s.GetSetting(It.Is<ISetting>(x => x.Key == "SupportLoginSettingsJson")))
                .Returns("{\"Issuer\":\"support\",\"RsaPublicKey\":\"" + rsa.ToXmlString(false) + "\"}");
            store.Setup(s => s.GetSetting(It.Is<ISetting>(x => x.Key == "ExternalUrl"))).Returns("http://localhost/portal");
            // The validator reads the support login and the external URL from the same settings
            // store.
            var validator = new SupportTokenValidator(clock, new SupportLogin(store.Object), new ExternalUrl(store.Object));
            var tokens = new JwtToken(clock);

            // Signed with the private half of the same key and naming the portal's own external
            // URL.
            var principal = validator.ValidSupportPrincipal(tokens.Generate("support", "http://localhost/portal", rsa.ToXmlString(true), "helpdesk"));

            Assert.NotNull(principal);
            // The same issuer and key with another URL must give null, not throw.
            Assert.Null(validator.ValidSupportPrincipal(tokens.Generate("support", "http://localhost/other", rsa.ToXmlString(true), "helpdesk")));
        }

        [Fact]
        public void NewResourceTypeControllerFromTheContainerListsTheRibbonsItemsInSortOrder()
        {
            var assemblies = StartTests.PortalAssemblies();
            var builder = new AutofacContainerBuilder();
            builder.RegisterAttributedClasses(assemblies.Assemblies.ToArray());
            builder.DefaultRegistrations(assemblies);
            var second = Mock.Of<Pelvazo.Web.Core.Resources.IResourceSelectionItem>(i => i.SortOrder == 2 && i.DisplayTargets == Pelvazo.Web.Core.Resources.ResourceSelectionDisplayTargets.All);
            var first = Mock.Of<Pelvazo.Web.Core.Resources.IResourceSelectionItem>(i => i.SortOrder == 1 && i.DisplayTargets == Pelvazo.Web.Core.Resources.ResourceSelectionDisplayTargets.Ribbon);
            // Its default SortOrder of 0 would put it first if NewResource-only items reached the
            // list.
            var popupOnly = Mock.Of<Pelvazo.Web.Core.Resources.IResourceSelectionItem>(i => i.DisplayTargets == Pelvazo.Web.Core.Resources.ResourceSelectionDisplayTargets.NewResource);
            builder.RegisterInstance(Mock.Of<Pelvazo.Web.Core.Resources.IResourceViewIndex>(x => x.Values == new[]
            {
                Mock.Of<Pelvazo.Web.Core.Resources.IResourceView>(v => v.ResourceSelectionItems == new[] { second, popupOnly }),
                Mock.Of<Pelvazo.Web.Core.Resources.IResourceView>(v => v.ResourceSelectionItems == new[] { first }),
            }));

            // The items come from every view in the index.
            var items = builder.Build().Resolve<GarmeFen.Portal.Controllers.NewResourceTypeController>().AvailableItems().Data;

            // Ribbon and All items only, ordered 1 then 2 across the views, with the
            // NewResource-only item left out.
            Assert.Equal(new[] { first, second }, items);
        }
    }
}
