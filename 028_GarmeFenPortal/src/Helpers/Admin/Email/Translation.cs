/*
 * One culture's translated email subject and body, listed in LocalizedEmail.Translations.
 */
using System.Web;
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Helpers.Admin.Email
{
  [UsedInTypeScript]
  public class Translation
  {
    public string Culture { get; set; }

    public string Body { get; set; }

    public string Subject { get; set; }
  }
}
