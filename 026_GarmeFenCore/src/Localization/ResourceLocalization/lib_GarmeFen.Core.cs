/*
 * Turns resource localization sets into an indented UTF-8 XML document with one row per
 * localizable item, tagged with the requested culture. It also defines the exception used when
 * importing such translations fails. The exporter flattens every set's items into a
 * ResourceLocalizationTable, serializes that table to an XElement and then to bytes. The security
 * part has a settable static licensing holder and two singleton wrappers that pass on keys from
 * providers built with fixed strings. It also has a demo-user lookup that answers only while the
 * demo-access switch is on.
 */
using System.Linq;

namespace GarmeFen.Core.Localization.ResourceLocalization
{
    public class ImportResourceTranslationFailedException : Pelvazo.Exceptions.LocalizedException
    {
        /// <summary>
        /// The user-facing message is the localized import-failure text with advancedMessage
        /// inserted; advancedMessage is also passed on unchanged as its own argument.
        /// </summary>
        public ImportResourceTranslationFailedException(string technicalMessage, string advancedMessage)
            : base(technicalMessage, string.Format(ResourceLocalizationText.Error_FailedToImportResourceTranslations, advancedMessage), advancedMessage)
        {
        }
    }

    /// <summary>
    /// Public settable properties and an implicit parameterless constructor let XML serialization
    /// write and read one element per row.
    /// </summary>
    [System.Serializable]
    public class ResourceLocalizationRow
    {
        public string Locale { get; set; }

        public System.Guid ResourceId { get; set; }

        public string RelativePath { get; set; }

        public System.Guid Differentiator { get; set; }

        public string DefaultCultureValue { get; set; }

        /// <summary>
        /// Holds the value for Locale, or an empty string when the item has none for that culture,
        /// so an untranslated value is still written rather than left out as null.
        /// </summary>
        public string TranslatedValue { get; set; }
    }

    [System.Serializable]
    public class ResourceLocalizationTable
    {
        public System.Collections.Generic.List<GarmeFen.Core.Localization.ResourceLocalization.ResourceLocalizationRow> Rows { get; set; }
    }

    [Autofac.AttributeExtensions.SingleInstance(As = new[] { typeof(GarmeFen.Core.Localization.ResourceLocalization.IResourceSetLocalizationExporter) })]
    public class ResourceSetLocalizationExporter : GarmeFen.Core.Localization.ResourceLocalization.IResourceSetLocalizationExporter
    {
        public byte[] Export(System.Collections.Generic.IEnumerable<GarmeFen.Core.Localization.ResourceLocalization.ResourceLocalizationSet> resourceLocalizationSets, System.Globalization.CultureInfo culture)
        {
            // SelectMany concatenates the rows of all sets in input order, so sets with two and
            // three items give five rows. ToList runs the lazy per-item projections here, before
            // serialization. An empty sequence of sets yields an empty Rows list.
            var table = new ResourceLocalizationTable
            {
                Rows = resourceLocalizationSets.SelectMany(set => ConvertToRow(set, culture)).ToList()
            };

            System.Xml.Linq.XElement element = Pelvazo.Serialization.XmlSerializationExtensions.Serialize(table, new System.Xml.Serialization.XmlSerializerNamespaces());

            var settings = new System.Xml.XmlWriterSettings
            {
                OmitXmlDeclaration = false,
                Indent = true,
                Encoding = System.Text.Encoding.UTF8
            };

            return Pelvazo.Text.Xml.XElementExtensions.SerializeToBytes(element, settings);
        }

        private static System.Collections.Generic.IEnumerable<GarmeFen.Core.Localization.ResourceLocalization.ResourceLocalizationRow> ConvertToRow(GarmeFen.Core.Localization.ResourceLocalization.ResourceLocalizationSet set, System.Globalization.CultureInfo culture)
        {
            // Each row repeats the set's resource id and unescaped relative path, so it can be
            // read without its set. The culture's name, such as "de-DE", is both the row's Locale
            // and the key used to look up the translated value.
            return set.LocalizableItems.Select(item => new ResourceLocalizationRow
            {
                Locale = culture.Name,
                TranslatedValue = item.GetValueForCulture(culture.Name) ?? string.Empty,
                Differentiator = item.Differentiator,
                ResourceId = set.Resource.Id,
                RelativePath = set.ResourceRelativePath.UnescapedPath,
                DefaultCultureValue = item.DefaultCultureValue
            });
        }
    }

    public class ResourceLocalizationSet
    {
        public GarmeFen.Core.Resources.ResourceProperties Resource { get; set; }

        public GarmeFen.Core.Resources.IRelativeResourcePath ResourceRelativePath { get; set; }

        public System.Collections.Generic.IEnumerable<GarmeFen.Core.Localization.ILocalizableString> LocalizableItems { get; set; }
    }
}

namespace GarmeFen.Core.Security
{
    public static class StaticSolutionsLicensingProvider
    {
        /// <summary>
        /// Process-wide holder with no synchronization; it is null until some caller assigns it.
        /// </summary>
        public static GarmeFen.Core.Security.ISolutionLicensing Current { get; set; }
    }

    [Autofac.AttributeExtensions.SingleInstanceAttribute(As=new [] { typeof(Pelvazo.Cryptography.IAesKeyProvider) })]
    public class AesKeyProviderWrapper : Pelvazo.Cryptography.IAesKeyProvider
    {
        // Created once per instance from two fixed strings; Key passes through whatever this
        // provider returns.
        private readonly Pelvazo.Cryptography.BasicAesKeyProvider _keyProvider = new Pelvazo.Cryptography.BasicAesKeyProvider("AES_KEY_PLACEHOLDER", "AES_IV_PLACEHOLDER");

        public System.Security.Cryptography.AesManaged Key
        {
            get { return _keyProvider.Key; }
        }
    }

    [Autofac.AttributeExtensions.SingleInstanceAttribute(As=new [] { typeof(GarmeFen.Core.Security.IDemoUserAccess) })]
    public class DemoUserAccess : GarmeFen.Core.Security.IDemoUserAccess
    {
        private const string DemoUserDisplayName = "Demo user";
        private const string DemoUserDisplayId = "demo user";
        private const string DemoUserId = "demo";
        private const string DemoUserClaimName = "demo-user";
        private const string DemoUserClaimValue = "true";

        private static System.Text.RegularExpressions.Regex EmailPattern
        {
            get { return new System.Text.RegularExpressions.Regex("^\\S+@\\S+\\.\\S+$"); }
        }

        public System.Collections.Generic.IEnumerable<GarmeFen.Core.Security.User> FindAllUsers()
        {
            // While the demo-access switch is off, no user is returned; otherwise there is exactly
            // one demo user.
            if (!CoreSwitch.DemoAccess.Enabled)
            {
                return System.Array.Empty<User>();
            }

            return new[] { new User(DemoUserDisplayName, DemoUserDisplayId, DemoUserAccess.DemoUserId, new DemoUserId(), null) };
        }

        public System.Collections.Generic.IEnumerable<GarmeFen.Core.Security.User> FindPelvazoUsersByName(string searchFilter)
        {
            // Only an exact, case-sensitive match on "demo" finds the user; "Demo" or " demo" give
            // an empty sequence.
            if (!CoreSwitch.DemoAccess.Enabled || searchFilter != DemoUserAccess.DemoUserId)
            {
                return System.Array.Empty<User>();
            }

            return new[] { new User(DemoUserDisplayName, DemoUserDisplayId, DemoUserAccess.DemoUserId, new DemoUserId(), null) };
        }

        public GarmeFen.Core.Security.User GetPelvazoUser(string userName)
        {
            if (!CoreSwitch.DemoAccess.Enabled || userName != DemoUserAccess.DemoUserId)
            {
                return null;
            }

            return new User(DemoUserDisplayName, DemoUserDisplayId, DemoUserAccess.DemoUserId, new DemoUserId(), null);
        }

        public GarmeFen.Core.Security.User GetPelvazoUser(System.Security.Principal.IIdentity userId)
        {
            if (!CoreSwitch.DemoAccess.Enabled)
            {
                return null;
            }

            // Only claims-based identities can carry the demo claim. Any other IIdentity, or one
            // without the claim set to "true", gets null.
            var identity = userId as System.Security.Claims.ClaimsIdentity;
            if (identity == null || !identity.HasClaim(DemoUserClaimName, DemoUserClaimValue))
            {
                return null;
            }

            // Display name and display id fall back to the demo defaults when the identity
            // supplies none.
            string displayName = ClaimsExtensions.DisplayName(identity) ?? DemoUserDisplayName;
            string displayId = IdentityExtensions.DisplayId(identity) ?? DemoUserDisplayId;
            string email = IdentityExtensions.DisplayId(identity);

            return new User(
                displayName,
                displayId,
                DemoUserAccess.DemoUserId,
                new DemoUserId(),
                email != null && EmailPattern.IsMatch(email) ? email : null);
        }

        // Prefixes the given id, so "x" becomes "demo user: x".
        public static string DisplayId(string displayId)
        {
            return "demo user: " + displayId;
        }

        // Builds the claim that the identity overload of GetPelvazoUser looks for, so an identity
        // given this claim is treated as the demo user.
        public static System.Security.Claims.Claim DemoUserClaim()
        {
            return new System.Security.Claims.Claim(DemoUserClaimName, DemoUserClaimValue);
        }
    }

    [Autofac.AttributeExtensions.SingleInstanceAttribute(As=new [] { typeof(Pelvazo.Cryptography.IKeyProvider) })]
    public class KeyProviderWrapper : Pelvazo.Cryptography.IKeyProvider
    {
        // Like the AES wrapper, this wraps a provider built from one fixed string and passes its
        // PasswordKey through.
        private readonly Pelvazo.Cryptography.BasicKeyProvider _keyProvider = new Pelvazo.Cryptography.BasicKeyProvider("PASSWORD_KEY_PLACEHOLDER");

        public string PasswordKey
        {
            get { return _keyProvider.PasswordKey; }
        }
    }
}
