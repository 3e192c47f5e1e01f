/*
 * Holds an email's default subject and body plus per-culture translations, and converts either
 * part into a LocalizableString that starts from the default text and imports each translation's
 * matching field under its culture.
 */
using System.Collections.Generic;
using System.Web;
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;

namespace GarmeFen.Portal.Helpers.Admin.Email
{
  [UsedInTypeScript]
  public class LocalizedEmail
  {
    public string DefaultSubject { get; set; }

    public string DefaultBody { get; set; }

    public List<Translation> Translations { get; set; }
    public LocalizableString BodyToLocalizableString()
    {
      var result = new LocalizableString(DefaultBody);
      // A null Translations list is skipped, so the result holds only the default body.
      Translations?.ForEach((translation) =>
      {
        result.ImportTranslation(translation.Culture, translation.Body);
      });
      return result;
    }
    public LocalizableString SubjectToLocalizableString()
    {
      var result = new LocalizableString(DefaultSubject);
      // Each Translation carries both parts, so this method reads Subject where the body method
      // reads Body.
      Translations?.ForEach((translation) =>
      {
        result.ImportTranslation(translation.Culture, translation.Subject);
      });
      return result;
    }
  }
}
