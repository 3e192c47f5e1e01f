/*
 * Under the id ResourceNameValidation, supplies a localized message that lists the resource-name
 * rules. It has no cache dependency or expiry and is flagged to override existing entries.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Caching;
using GarmeFen.Core.Resources;
using Pelvazo.Text;
using Pelvazo.Web.Core.Scripts;

namespace Pelvazo.Web.Core
{
    [SingleInstance(As = [typeof(IClientObjectBuilder)])]
    public class ResourceNameValidationClientObjectBuilder : IClientObjectBuilder
    {
        public string Id => "ResourceNameValidation";
        public PelvazoCacheDependency? CacheDependency => null;
        public CacheExpireType CacheExpireType => CacheExpireType.None;
        public string CacheKey => string.Empty;
        public bool OverridesExisting => true;

        public object Build()
        {
            // The message is a headline and a blank line, then the forbidden characters and then
            // the reserved names, each filled into its own formatted line, with lines joined by
            // CRLF.
            return $"{CoreResourceText.Message_ResourceNameDoesNotMatchConditions}\r\n\r\n" +
                $"{CoreResourceText.Message_CannotContainCharacters.FormatWith(NameValidateStatusHelper.InvalidCharactersForDisplay)}\r\n" +
                $"{CoreResourceText.Message_CannotBeReservedNames.FormatWith(NameValidateStatusHelper.ReservedNamesForDisplay)}";
        }
    }
}
