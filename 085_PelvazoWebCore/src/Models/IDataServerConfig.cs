/*
 * Connection settings for a data server, marked as used in TypeScript; Server is required, and the
 * using alias makes the domain user name carry the Pelvazo validation attribute with the
 * invalidDomainName template.
 */
using Pelvazo.Attributes;
using ValidationAttribute = Pelvazo.Validation.ValidationAttribute;

namespace Pelvazo.Web.Core.Models 
{
    [UsedInTypeScript]
    public interface IDataServerConfig
    {
        [Validation.Required]
        string Server { get; set; }

        ConnectAsAccount ConnectAs { get; set; }

        [ValidationAttribute(Template = "invalidDomainName", AllowNoValidationAttributes = true)]
        string DomainUserName { get; set; }

        string Password { get; set; }
        bool IsPasswordDirty { get; set; }
    }
}
