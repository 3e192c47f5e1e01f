/*
 * Signals that no email template exists for a given template code and brand, and reports both
 * values in its messages.
 */
using Pelvazo.Exceptions;
using Pelvazo.Text;

namespace GarmeFen.Portal.Helpers.Admin.Email
{
  public class EmailTemplateNotFoundException : LocalizedException
  {
    public EmailTemplateNotFoundException(string templateCode, string brand)
      : base("Failed to find email template for '" + templateCode + "' and '" + brand + "'", HelperText.Error_TemplateNotFound.FormatWith(templateCode, brand))
    {
    }
  }
}
