/*
 * Turns a template code, a brand string and a JSON object of template data into an email subject
 * and an HTML body. Subject and Content each switch on the code with exact, case-sensitive
 * matching and hand off to private static builders. Those builders switch again on the lower-cased
 * brand to choose fixed subject text, or an HTML body with HTML-encoded URLs from the data spliced
 * in. Codes other than the three named ones go to a generic fallback that lists the data, but only
 * while the fallback switch is enabled; otherwise a not-found exception is thrown. The class has
 * no fields, so Subject and Content can be called in either order with the same arguments.
 */
using System;
using System.Linq;
using System.Net;
using Autofac.AttributeExtensions;
using Newtonsoft.Json.Linq;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace GarmeFen.Portal.Helpers.Email
{
    /// <summary>
    /// The container registers one shared instance and hands it out as IEmailContentProvider. The
    /// class holds no fields and every builder it uses is static, so calls made through that one
    /// instance share no state.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IEmailContentProvider) })]
    public class EmailContentProvider : IEmailContentProvider
    {
        // Chooses the subject line for a template. The case labels are compared with ordinal
        // string equality, so "inviteEmail" or "INVITEEMAIL" count as unknown codes and take the
        // default path. The brand is read only by the invite, owner and fallback paths, and
        // templateData only by the SubjectMessage and fallback paths.
        public string Subject(
            string templateCode,
            string brand,
            JObject templateData)
        {
            // A null templateCode matches none of the string labels and lands in default, where it
            // is handled like any other unknown code.
            switch (templateCode)
            {
                // The caller supplies the subject text itself under the "Subject" key, and the
                // brand plays no part in this path.
                case "SubjectMessage":
                {
                    // A missing key or null templateData gives an empty subject rather than null,
                    // so this branch returns a string for any data.
                    return SubjectMessage_Subject(templateData);
                }

                // Invite subjects depend only on the brand. Nothing in templateData is read, so
                // every invite for a given brand carries the same subject.
                case "InviteEmail":
                {
                    // A null brand makes this call throw from the lower-casing step inside the
                    // brand switch, not from the not-found exception at the end of this method.
                    return InviteEmail_Subject(brand);
                }

                // Owner subjects go through their own brand switch. Each per-brand owner subject
                // method returns its invite counterpart, so for any brand both mails carry
                // identical subjects.
                case "OwnerEmail":
                {
                    // A null brand fails here as well, because the owner subject switch also
                    // lower-cases the brand before matching.
                    return OwnerEmail_Subject(brand);
                }

                // Reached by every code that is not one of the three labels above, including a
                // null code and spellings that differ from a label only in case.
                default:
                {
                    // The switch is read each time Subject runs, and this class keeps no copy of
                    // it. When it is off, unknown codes fall through to the exception instead of
                    // getting generated text.
                    if(PortalSwitch.FallbackSmtpTemplate.Enabled)
                    {
                        // The code and brand are passed along so the fallback can build a subject
                        // from them when templateData has no "Subject" entry.
                        return FallbackEmail_Subject(
                            templateCode,
                            brand,
                            templateData);
                    }
                    // Leaving the switch this way is the only route to the throw below, because
                    // every named case returns directly.
                    break;
                }
            }

            // Reached only for an unknown code while the fallback switch is off. The exception
            // receives that code as its argument, and a null code is passed on unchanged.
            throw new StaticEmailTemplateNotFoundException(templateCode);
        }

        // Builds the HTML body with the same three codes and the same fallback gate as Subject, so
        // a code that gets a subject also gets a body as long as the switch reads the same between
        // the two calls. The SubjectMessage and fallback paths ignore the brand. The invite and
        // owner paths use it to choose either a full standalone page or a short fragment.
        public string Content(
            string templateCode,
            string brand,
            JObject templateData)
        {
            // As in Subject, matching is exact and case-sensitive, and a null code falls to
            // default.
            switch (templateCode)
            {
                case "SubjectMessage":
                {
                    // The "Message" value becomes the whole body with no frame around it. It is
                    // not HTML-encoded here, so any markup it carries reaches the body unchanged,
                    // and a missing key gives an empty body.
                    return SubjectMessage_Content(templateData);
                }

                case "InviteEmail":
                {
                    // Template data is read and encoded before the brand is examined. A null brand
                    // therefore still throws, but only after those lookups have run.
                    return InviteEmail_Content(brand, templateData);
                }

                // The owner path reads LoginUrl and ApplicationUrl but never ApplicationDesignUrl,
                // so that key can be absent from owner data without any effect on the output.
                case "OwnerEmail":
                {
                    // Owner bodies reuse the brand grouping of the invite bodies, so the same
                    // brand string selects the same page style for both mail types.
                    return OwnerEmail_Content(brand, templateData);
                }

                default:
                {
                    // Same gate as in Subject. With the switch on, an unknown code gets a plain
                    // listing of its data instead of a branded page.
                    if(PortalSwitch.FallbackSmtpTemplate.Enabled)
                    {
                        // Neither the code nor the brand reaches the fallback body, only
                        // templateData. Two different unknown codes with the same data therefore
                        // produce the same body.
                        return FallbackEmail_Content(templateData);
                    }
                    // Falls through to the throw below, the same exit Subject uses for an unknown
                    // code.
                    break;
                }
            }

            // Both public methods raise the same exception type for an unknown code while the
            // fallback is off. A caller that needs both subject and body fails at whichever of the
            // two it calls first.
            throw new StaticEmailTemplateNotFoundException(templateCode);
        }

        // Reads the subject verbatim from templateData. Because the lookup ignores case, data of
        // {"subject": "Hi"} gives "Hi", while data without the key, or null data, gives an empty
        // string.
        private static string SubjectMessage_Subject(
            JObject templateData)
        {
            // The ?? turns the helper's null for a missing key into an empty string, so Subject
            // never returns null from this path.
            return GetStringValue(templateData, "Subject")
                   ?? string.Empty;
        }

        // Body counterpart of SubjectMessage_Subject, reading the "Message" key instead. The text
        // is returned exactly as stored, without encoding or a page frame, so it can be plain text
        // or HTML as supplied.
        private static string SubjectMessage_Content(
            JObject templateData)
        {
            // A non-string value comes back as text from the shared reader. For example, a number
            // 5 under "Message" produces the body "5".
            return GetStringValue(templateData, "Message")
                   ?? string.Empty;
        }

        // Selects the invite subject through one of three per-brand methods. The text each brand
        // gets here is also the owner subject for that brand, because each owner subject method
        // returns its invite counterpart.
        private static string InviteEmail_Subject(
            string brand)
        {
            // The brand is lower-cased with the invariant culture, so "ValriRia", "VALRIRIA" and
            // "valriria" all match. A null brand throws here before any template is chosen, so
            // callers must always pass a brand string. Any brand not listed, including an empty
            // one, gets the Pelvazo subject.
            switch (brand.ToLowerInvariant())
            {
                // The input has already been lower-cased, so these labels must stay all
                // lower-case; a label containing a capital letter could never match.
                case "sage":
                case "valriria":
                {
                    // "sage" and "valriria" share one template set, so adding another alias means
                    // adding it to all four brand switches.
                    return InviteEmail_Subject_ValriRia();
                }

                // After lower-casing, "Belmevel", "BELMEVEL" and "belmevel" all land here.
                case "belmevel":
                {
                    // The Belmevel subject is a fixed literal, so nothing about the caller's data
                    // can change it.
                    return InviteEmail_Subject_Belmevel();
                }

                case "pelvazo":
                {
                    // The explicit "pelvazo" label returns the same method's result as the default
                    // branch, so "Pelvazo" and an unlisted brand get the same subject.
                    return InviteEmail_Subject_Pelvazo();
                }

                default:
                {
                    // Unknown brands use the Pelvazo wording, the same as the explicit "pelvazo"
                    // case.
                    return InviteEmail_Subject_Pelvazo();
                }
            }
        }

        // All three URLs are read and encoded before the brand is known, so every branch receives
        // encoded text, and a branch that ignores a value simply drops it. A missing key leaves an
        // empty string, which ends up as an empty href in the body rather than an error.
        private static string InviteEmail_Content(
            string brand,
            JObject templateData)
        {
            // For example, a LoginUrl of "/join?a=1&b=2" is encoded to "/join?a=1&amp;b=2". The
            // bodies place it inside a double-quoted href, and because HtmlEncode also encodes
            // quote characters, the value cannot end the attribute early. The ?? sits inside the
            // call, so HtmlEncode is never handed null.
            var loginUrl = WebUtility.HtmlEncode(GetStringValue(templateData, "LoginUrl")
                           ?? string.Empty);
            // Encoded the same way as loginUrl. In the "sage"/"valriria" page this value is both a
            // link target and visible list text, so the encoded form is what the reader sees
            // rendered.
            var applicationUrl = WebUtility.HtmlEncode(GetStringValue(templateData, "ApplicationUrl")
                           ?? string.Empty);
            // applicationDesignUrl is only used by the "sage"/"valriria" invite body. The other
            // brands ignore it, so it is optional for them.
            var applicationDesignUrl = WebUtility.HtmlEncode(GetStringValue(templateData, "ApplicationDesignUrl")
                                 ?? string.Empty);


            // Brand matching works the same way as in InviteEmail_Subject: it ignores case, a null
            // brand throws, and unknown brands get the Pelvazo body. Only the "sage"/"valriria"
            // branch receives applicationUrl and applicationDesignUrl.
            switch (brand.ToLowerInvariant())
            {
                // Same alias pair as in the invite subject switch, so both mails for these brands
                // come from one template set.
                case "sage":
                case "valriria":
                {
                    // All three parameters are strings, so the argument order is the only thing
                    // tying each URL to its slot. Swapping two would still compile but would put
                    // the wrong link behind the wrong text.
                    return InviteEmail_Content_ValriRia(
                        loginUrl,
                        applicationUrl,
                        applicationDesignUrl);
                }


                // "belmevel" in any letter case lands here after lower-casing.
                case "belmevel":
                {
                    // The Belmevel invite is a short fragment that takes only loginUrl.
                    // applicationUrl and applicationDesignUrl were encoded above but go unused on
                    // this branch.
                    return InviteEmail_Content_Belmevel(loginUrl);
                }

                case "pelvazo":
                {
                    // The explicit "pelvazo" label and the default below build the same Pelvazo
                    // invite body from loginUrl alone.
                    return InviteEmail_Content_Pelvazo(loginUrl);
                }

                default:
                {
                    // An empty brand string lowers to an empty string, matches no label and so
                    // also gets this body.
                    return InviteEmail_Content_Pelvazo(loginUrl);
                }
            }
        }

        // Picks the owner subject with the same brand rules as the invite subject. These are:
        // lower-cased input, "sage" and "valriria" as one group, unlisted or empty brands handled
        // as Pelvazo, and a null brand throwing from ToLowerInvariant.
        private static string OwnerEmail_Subject(
            string brand)
        {
            // Lower-casing with the invariant culture keeps the match independent of the server's
            // current culture settings, as in the other three brand switches.
            switch (brand.ToLowerInvariant())
            {
                // These labels must stay lower-case, since the value they are compared with has
                // been lowered.
                case "sage":
                case "valriria":
                {
                    // This returns the same text as the invite subject for this group, so owner
                    // and invite mails for these brands share one subject.
                    return OwnerEmail_Subject_ValriRia();
                }

                case "belmevel":
                {
                    // Like the group above, this owner subject is the Belmevel invite subject
                    // returned through a delegating method.
                    return OwnerEmail_Subject_Belmevel();
                }

                case "pelvazo":
                {
                    // The explicit label and the default both end at the same Pelvazo owner
                    // subject.
                    return OwnerEmail_Subject_Pelvazo();
                }

                default:
                {
                    // Unlisted brands reach the Pelvazo owner subject, matching the invite
                    // switch's treatment of unknown brands.
                    return OwnerEmail_Subject_Pelvazo();
                }
            }
        }

        // Builds the owner body from two data values. Unlike the invite path it never looks up
        // ApplicationDesignUrl, so the owner page carries no design-help link whatever the data
        // holds.
        private static string OwnerEmail_Content(
            string brand,
            JObject templateData)
        {
            // Encoding and the empty-string default match InviteEmail_Content, so the same data
            // object produces identical loginUrl text for both mail types.
            var loginUrl = WebUtility.HtmlEncode(GetStringValue(templateData, "LoginUrl")
                           ?? string.Empty);
            // Only the "sage"/"valriria" owner page uses this value; the other brands read it and
            // drop it.
            var applicationUrl = WebUtility.HtmlEncode(GetStringValue(templateData, "ApplicationUrl")
                           ?? string.Empty);

            // This switch uses the same brand rules as the invite switch. The owner body for
            // "sage"/"valriria" takes loginUrl and applicationUrl but no design URL.
            switch (brand.ToLowerInvariant())
            {
                // Same alias pair as the other brand switches, so owner mails for these two brands
                // are identical.
                case "sage":
                case "valriria":
                {
                    // The owner page puts loginUrl on the registration step and applicationUrl on
                    // the header images and the bookmark step. Both are strings, so keep this
                    // order matching the parameter list.
                    return OwnerEmail_Content_ValriRia(
                        loginUrl,
                        applicationUrl);
                }

                case "belmevel":
                {
                    // The Belmevel owner body, like its invite body, uses loginUrl alone.
                    return OwnerEmail_Content_Belmevel(loginUrl);
                }

                case "pelvazo":
                {
                    // The explicit label and the default below produce the same Pelvazo owner body
                    // from loginUrl alone.
                    return OwnerEmail_Content_Pelvazo(loginUrl);
                }

                default:
                {
                    // Unlisted and empty brands also get the Pelvazo owner body; only a null brand
                    // fails, in the lower-casing step.
                    return OwnerEmail_Content_Pelvazo(loginUrl);
                }
            }
        }

        // Used only when the code is unknown and the fallback switch is on. Unlike the named
        // templates, the brand here is neither lower-cased nor required. It is inserted as given,
        // so "BelMevel" stays "BelMevel", and a null brand does not throw.
        private static string FallbackEmail_Subject(
            string templateCode,
            string brand,
            JObject templateData)
        {
            // The "Subject" key is looked up ignoring case. When it is absent, the subject is
            // built from brand and code. For example, brand "belmevel" and code "PasswordReset"
            // give "belmevel PasswordReset". A null brand adds nothing to the interpolation, so
            // the result would be " PasswordReset".
            var subject = GetStringValue(
                              templateData,
                              "Subject")
                          ?? $"{brand} {templateCode}";
            // Never null: either the looked-up text or the interpolated default is returned.
            return subject;
        }

        // Lists every top-level property of templateData as a name/value pair in an HTML
        // definition list, sorted by name with the default culture-aware string comparer, so
        // "alpha" sorts before "Zeta". Names and values are both HTML-encoded, so {"b": 1, "a":
        // "x<y"} gives "a" with "x&lt;y", then "b" with "1". Nested objects appear as encoded JSON
        // text. A null templateData stops the ?. chain at null, which the interpolation renders as
        // nothing, leaving an empty list. The pairs are combined by the imported Join helper.
        private static string FallbackEmail_Content(
            JObject templateData)
        {
            // Just render the data
            return $@"
                <dl>
                  {
                      templateData?
                          .Properties()
                          .EmptyIfNull()
                          .OrderBy(prop => prop.Name)
                          .Select(prop => $@"<dt>{WebUtility.HtmlEncode(prop.Name)}</dt><dd>{WebUtility.HtmlEncode(prop.Value?.ToString())}</dd>")
                          .Join()
                  }
              </dl>";
        }

        // Fixed invite subject for the "sage"/"valriria" group; the owner subject for that group
        // returns this same text through OwnerEmail_Subject_ValriRia.
        private static string InviteEmail_Subject_ValriRia()
        {
            return "Welcome to Brightfield Data Hub";
        }

        // Delegates instead of repeating the literal, so editing the invite subject above also
        // changes this owner subject.
        private static string OwnerEmail_Subject_ValriRia()
        {
            return InviteEmail_Subject_ValriRia();
        }

        // Returns a complete standalone HTML page with its own head and styles, built by
        // concatenating verbatim literals with the three arguments. Inside a verbatim literal a
        // doubled quote stands for one quote character, so href=""" + url + @""" produces an href
        // whose quoted value is the URL. applicationUrl goes on both header image links and
        // appears as visible text in the second step. loginUrl goes on the registration link and
        // applicationDesignUrl on the help link. Nothing is encoded here; the values arrive
        // encoded from InviteEmail_Content.
        private static string InviteEmail_Content_ValriRia(
            string loginUrl,
            string applicationUrl,
            string applicationDesignUrl)
        {
            // Content
            return @"<!DOCTYPE html PUBLIC ""-//W3C//DTD XHTML 1.0 Transitional//EN"" ""http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd"">
<html xmlns=""http://www.w3.org/1999/xhtml"" xmlns:v=""urn:schemas-microsoft-com:vml"" xmlns:o=""urn:schemas-microsoft-com:office:office"">
<head>
<meta http-equiv=""Content-Type"" content=""text/html; charset=utf-8"">
<title>Brightfield</title>
<!-- MASTER EMAIL TEMPLATE V5.2 -->

<link rel=""icon"" type=""image/x-icon"" href=""https://www.brightfield.example/favicon.ico"">
<link rel=""shortcut icon"" type=""image/x-icon"" href=""https://www.brightfield.example/favicon.ico"">

<!--[if gte mso 9]>
<xml>
  <o:OfficeDocumentSettings>
    <o:AllowPNG/>
    <o:PixelsPerInch>96</o:PixelsPerInch>
  </o:OfficeDocumentSettings>
</xml>
<style>
li {
    text-indent: -1em; /* Normalise space between bullets and text */
}
</style>
<![endif]-->



<style type=""text/css"">

        /* Client-specific styles */
        .ExternalClass {
          width: 100%;
        }
        .ExternalClass,
        .ExternalClass p,
        .ExternalClass span,
        .ExternalClass font,
        .ExternalClass td,
        .ExternalClass div {
          line-height: 100%;
        }
        body {
          background-image: none;
          background-repeat: repeat;
          background-position: top left;
          background-attachment: scroll;
          -ms-text-size-adjust: none;
          -webkit-text-size-adjust: none;
          -webkit-font-smoothing: antialiased;
          margin-top: 0;
          margin-bottom: 0;
          margin-right: 0;
          margin-left: 0;
          padding-top: 0;
          padding-bottom: 0;
          padding-right: 0;
          padding-left: 0;
        }
         a[href^=tel] {
         color: #FFFFFF;
         text-decoration: none;
        }
        img {
          display: block;
          border: none;
          outline: none;
          text-decoration: none;
          -ms-interpolation-mode: bicubic;
        }
        table td,  table th {
          border-collapse: collapse;
        }
        table {
          border-collapse: collapse;
          mso-table-lspace: 0pt;
          mso-table-rspace: 0pt;
          table-layout: fixed;
        }
        tr {
          font-size:0px;
          line-height:0px;
          border-collapse: collapse;
        }
        table table {
          table-layout: auto;
        }
        a,
        a:link {
          color: #4178be;
          text-decoration: underline;
        }
        a img {
          border: none;
        }
         @media print {
          body {
            -webkit-print-color-adjust: exact;
          }
        }
        body, table, td, a { -webkit-text-size-adjust: 100%; -ms-text-size-adjust: 100%; }
        img { -ms-interpolation-mode: bicubic; }

        /* Reset styles */

        img { border: 0 !important; height: auto; line-height: 100%; outline: none; text-decoration: none; }
        table td { border-collapse: collapse !important; }
        body { height: 100% !important; margin: 0 !important; padding: 0 !important; width: 100% !important; }

        /* iOS blue links */

        a[x-apple-data-detectors] {
            color: inherit !important;
            text-decoration: none !important;
            font-size: inherit !important;
            font-family: inherit !important;
            font-weight: inherit !important;
            line-height: inherit !important;
        }

      /* Global styles */

        body, table, td {font-family: Helvetica, Arial, sans-serif; font-size: 14px; font-weight: 300; line-height: 1.2; color: #2C2A29 }

        a:link { color: #2C2A29; text-decoration: none  }
        a:visited { color: #2C2A29; text-decoration: none }
        a:hover { color: #C8006E; text-decoration: underline}
        a:active { color: #F180D1; text-decoration: none  }

        a.red:link {color: #cf0058; text-decoration: none}
        a.red:visited {color: #cf0058; text-decoration: none}
        a.red:hover {color: #cf0058; text-decoration: underline !important}
        a.red:active {color: #cf0058; text-decoration: none}

        a.dark:link { color: #2C2A29; text-decoration: none  }
        a.dark:visited { color: #2C2A29; text-decoration: none }
        a.dark:hover { color: #cf0058; text-decoration: underline !important}
        a.dark:active { color: #2C2A29; text-decoration: none  }

       /* Button style */

       .sage-button {
            background-color:#cf0058;
            display:inline-block;
            cursor:pointer;
            color:#ffffff;
            text-decoration:none;
        }

        .sage-button-white {
            background-color:#ffffff;
            display:inline-block;
            cursor:pointer;
            color:#2C2A29;
            text-decoration:none;
            border-color: #2C2A29;
            border-style: solid;
            border-width: 1px;

        }

        .sage-button:active, .sage-button-white:active {
            position:relative;
            top:1px;
        }


         /* Media query: scale from 600px to 480px break point */

        @media screen and (max-width: 600px) {
          h1 {
            text-align: left !important;
          }

          .img-max {
            width: 100% !important;
            max-width: 100% !important;
            height: auto !important;
            min-width: 100px !important;
          }
          .img-max-center {
            width: 100% !important;
            max-width: 100% !important;
            height: auto !important;
            min-width: 100px !important;
            text-align: center !important;
            float: none !important;
            margin: 0 auto !important;
            padding: 0 !important;
          }

          .img-max-pad-top {
            width: 100% !important;
            max-width: 100% !important;
            height: auto !important;
            min-width: 100px !important;
            padding-top: 10px !important;
          }

          .container {
            width: 100% !important;
            max-width: 600px !important;
            height: auto !important;
            min-width: 0 !important;
          }
          .img-pad-top {
            padding-top: 10px;
          }

          .pad-bottom {
            padding-bottom: 20px;
          }

          .pad-bottom-center {
            padding-bottom: 20px;
            margin-left: auto !important;
            margin-right: auto !important;
          }

          .extra-marg-bottom {
            margin-bottom: 30px !important;
          }

          .no-pad-bottom {
            padding-bottom: 0px !important;
          }

          .no-pad-bottom-center {
            padding-bottom: 0px !important;
            margin-left: auto !important;
            margin-right: auto !important;
            float: none !important;
          }

          .text-center-right {
            text-align: center !important;
            padding-right: 20px !important;
            padding-left: 0px !important;
          }

          .text-center-right-pad {
            text-align: center !important;
            padding-left: 0px !important;
          }

          .center-table {
            text-align: center !important;
          }

          .text-center {
            text-align: center !important;
          }

          .text-center-75 {
            text-align: center !important;
            max-width: 75% !important;
          }

          .ul-style {
            padding-left: 20px !important;
          }

          .max-width {
            max-width: 100% !important;
            width: 100% !important;
            min-width: 335px !important;
          }

          .max-width-remove-height {
            max-width: 100% !important;
            width: 100% !important;
            min-width: 335px !important;
            height: auto !important;
          }

          .max-width-center {
            max-width: 100% !important;
            width: 100% !important;
            min-width: 335px !important;
            text-align: center !important;
            margin: 0 !important;
            padding: 0 !important;
          }

          .max-width-pad {
            max-width: 100% !important;
            width: 100% !important;
            min-width: 335px !important;
            margin-bottom: 12px !important;
          }

          .max-width-top-pad {
            max-width: 100% !important;
            width: 100% !important;
            min-width: 335px !important;
            margin-top: 20px !important;
          }


          .max-width-no-pad {
            max-width: 100% !important;
            width: 100% !important;
            min-width: 335px !important;
          }

          .max-width-center-pad {
            max-width: 100% !important;
            width: 100% !important;
            min-width: 335px !important;
            text-align: center !important;
            margin: 0 auto !important;
            margin-bottom: 30px !important;
          }

          .mobile-wrapper {
            width: 90% !important;
            max-width: 90% !important;
          }

          .mobile-padding {
            padding-left: 5% !important;
            padding-right: 5% !important;
          }

          .fix-margin {
            margin-top: 0px;
            padding-top: 0px;
          }

          .mobile-center {
            text-align: center !important;
            padding-bottom: 5px !important;
          }

          .mobile-stacked {
            padding-top: 12px !important;
            padding-bottom: 12px !important;
          }


          .remove-height {
            height: auto !important;
          }

          .remove-pad {
            padding: 0px !important;
          }

          .content {
            padding-left: 25px !important;
            padding-right: 25px !important;
          }

          .sage_logo {
            width: 100px !important;
            height: auto !important;
          }

          h1, h2 {text-align: center !important;}

          .desktop-masthead {
            width: 100% !important;
            height: auto !important;
          }
            .img-center {
              margin-left: auto !important;<old
              margin-right: auto !important;
          }

        }

        /* Media query for mobile viewport
         * Developer:  hero graphics should be 2 x width for HD rendering.
         */

        @media only screen and (max-width: 480px){
            table[class=max-width-pad] {
              max-width: 100% !important;
              width: 100% !important;
              min-width: 335px !important;
              padding-top: 15px !important;
              height: auto !important;
            }
            table[class=max-width] {
              max-width: 100% !important;
              width: 100% !important;
              min-width: 335px !important;
              height: auto !important;
            }
            table[class=container] {
              width: 401px !important;
              margin: 0 auto !important;
            }
            .desktop-masthead {
              display: none !important;
            }
            *[class].hidden. *[class=desktop-masthead] {
             display: none !important;
            }
            *[class].elastic {
              width: 100% !important;
              height: auto !important;
            }
            *[class].centered {
              text-align: center !important;
            }
            *[class].fluid, [class=fluid-mob] {
              width: 100% !important;
            }
            [class=fluid-mob] {
              position: relative;
            }
            .mobile-show {
              display: table-cell !important;
              width: auto !important;
              height: auto !important;
              max-height: none !important;
              overflow: visible !important;
              visibility: visible !important;
              position: relative !important;
              text-align: center !important;
            }
            .show-mob {
              display: block !important;
              max-height: none !important;
              width: auto !important;
              visibility: visible !important;
            }
            *[class].mob-masthead {
              width: 100% !important;
              display: block !important;
              height: auto !important;
              max-height: none !important;
              padding: 0 !important;
            }
            *[class].mob-masthead-img {
              position: absolute !important;
              top: 0px !important;
              display: block !important;
              height: auto !important;
              max-height: none !important;
              padding: 0 !important;
              width: auto !important;
            }
            [class=fluid-mob] {
              display: table-cell !important;
              width: auto !important;
              height: auto !important;
              max-height: none !important;
              overflow: visible !important;
              visibility: visible !important;
              position: relative !important;
              text-align: center !important;
            }




        }

</style>
</head>

<body bgcolor=""#dddddb"" style=""margin: 0 auto !important; padding: 0 !important; background-color: #dddddb; font-family: Helvetica, Arial, sans-serif; font-weight: 300; color:#2C2A29; font-size: 14px"">

<!-- Start: Hidden preheader text -->

<div style=""display: none; font-size: 1px; color: #fefefe; line-height: 1px; font-family: Helvetica, Arial, sans-serif; max-height: 0px; max-width: 0px; opacity: 0; overflow: hidden;"" class=""ab_section"" data-description=""Hidden preheader""><span class=""ab_editable"" data-description=""Hidden Preheader Message""> </span>
</div>

<!-- End: Hidden preheader text -->

<table class=""ab_section"" data-description=""Body"" border=""0"" bgcolor=""#dddddb"" cellpadding=""0"" cellspacing=""0"" width=""100%"" style=""padding-top:0;padding-right:0px;padding-bottom:0px;padding-left:0px; mso-cellspacing: 0px; mso-padding-alt: 0px 0px 0px 0px; border-collapse:collapse; mso-table-lspace:0pt;mso-table-rspace:0pt; background-color: #dddddb"">
<tr>
<td align=""center"" style=""text-align: center"">
<table bgcolor=""#ffffff"" border=""0"" cellpadding=""0"" cellspacing=""0"" align=""center"" width=""600"" style=""display: table; width: 600px; background-color: #ffffff; margin: 0 auto !important; padding: 0px; mso-table-lspace: 0pt; mso-table-rspace: 0pt; border-collapse:collapse; border-style: solid; border-width: 1px; border-color: #cccccc"" class=""container"">



  <!-- Start: Top logo -->

  <tr class=""ab_cloneable"" data-description=""Top Logo"">
        <td align=""center"" valign=""top"" style=""padding: 30px 30px 20px 30px"">
          <table cellspacing=""0"" cellspacing=""0"" border=""0"" align=""center"" style=""padding: 0; margin: 0; padding-top:0;padding-right:0px;padding-bottom:0px;padding-left:0px; mso-cellspacing: 0px; mso-padding-alt: 0px 0px 0px 0px; border-collapse:collapse; mso-table-lspace:0pt;mso-table-rspace:0"">
            <tr>
              <td align=""center"" valign=""top""><a class=""ab_editable"" href=""https://www.brightfield.example"" data-description=""Brightfield Logo Link""><img src=""https://files.vendor.example/Apps/ValririaPrivate/brightfield-logo.png"" class=""ab_editable sage_logo"" data-description=""Brightfield Logo Image"" width=""100"" height=""39"" border=""0"" alt=""Brightfield"" style=""width: 100px; margin-left: auto !important; margin-right: auto !important""></a></td>
            </tr>
        </table>
        </td>
    </tr>

    <!-- End: Top logo -->



    <!-- Start: Hero banner image 1 1200px (2 x 600px for HD); breakpoint at 480px; use 'banner1' @media query and update 400px entry -->

    <tr>
        <td align=""center"" valign=""top"" class=""ab_cloneable"" data-description=""Hero banner image 1"" style=""margin:0;padding-top:0;padding-right:0px;padding-bottom:0px;padding-left:0px; mso-cellspacing: 0px; mso-padding-alt: 0px 0px 0px 0px; border-collapse:collapse; mso-table-lspace:0pt;mso-table-rspace:0pt"">

            <!-- Mobile email header -->
            <!--[if !mso]><!-->
           <table cellpadding=""0"" cellspacing=""0"" border=""0"" class=""fluid"" style=""display:table; padding-top:0;padding-right:0px;padding-bottom:0px;padding-left:0px; mso-cellspacing: 0px; mso-padding-alt: 0px 0px 0px 0px; border-collapse:collapse; mso-table-lspace:0pt;mso-table-rspace:0pt"">
              <tbody>
                <tr>
                  <td style=""margin:0;padding-top:0;padding-right:0px;padding-bottom:0px;padding-left:0px; mso-cellspacing: 0px; mso-padding-alt: 0px 0px 0px 0px; border-collapse:collapse; mso-table-lspace:0pt;mso-table-rspace:0pt"">
                    <div class=""show-mob"" style=""font-size: 0; max-height: 0; overflow: hidden; display: none; line-height:0; visibility:hidden;"">
                      <table width=""100%"" cellpadding=""0"" cellspacing=""0"" border=""0"">
                        <tr>
                          <th width=""600"" align=""center"" valign=""top"" bgcolor=""#51534a"" class=""fluid"" style=""width:600px; padding-top:0;padding-right:0px;padding-bottom:0px;padding-left:0px; mso-cellspacing: 0px; mso-padding-alt: 0px 0px 0px 0px; border-collapse:collapse; mso-table-lspace:0pt;mso-table-rspace:0pt;""> <table width=""100%"" cellpadding=""0"" cellspacing=""0"" border=""0"" bgcolor=""#51534A"" class=""fluid-mob"" style=""mso-cellspacing: 0px; mso-padding-alt: 0px 0px 0px 0px; border-collapse:collapse; mso-table-lspace:0pt;mso-table-rspace:0pt; font-size: 0; max-height: 0; overflow: hidden; display: none; line-height:0; visibility:hidden;"">
                              <tr>
                                <td align=""left"" bgcolor=""#51534A"" class=""mobile-show"" style=""font-size: 0; max-height: 0; overflow: hidden; display: none; line-height:0; visibility:hidden;"">
                                    <table width=""100%"" border=""0"" cellpadding=""0"" cellspacing=""0"">
                                    <tr>
                                      <td align=""center"" class=""mobile-show"">

                                      <a class=""ab_editable"" href=""" + applicationUrl + @"""><img src=""https://files.vendor.example/Apps/ValririaPrivate/262133_EDM_header-mobile_02.jpg"" width=""400"" height=""280"" alt="""" style=""display:none;max-height:0px;width:0px; height:0px;z-index:1;"" class=""mob-masthead ab_editable"" border=""0""></a>

                                      </td>
                                    </tr>
                                  </table>
                                </td>
                              </tr>
                            </table>
                          </th>
                        </tr>
                      </table>
                    </div>
                  </td>
                </tr>
              </tbody>
            </table>
            <!--<![endif]-->
            <!-- End Mobile email header -->

            <!-- Desktop email header -->
            <table width=""100%"" cellpadding=""0"" cellspacing=""0"" border=""0"" class=""fluid"" style=""margin: 0;padding-top:0;padding-right:0px;padding-bottom:0px;padding-left:0px; mso-cellspacing: 0px; mso-padding-alt: 0px 0px 0px 0px; border-collapse:collapse; mso-table-lspace:0pt;mso-table-rspace:0pt"">
              <tr>
                <td style=""margin: 0;padding-top:0;padding-right:0px;padding-bottom:0px;padding-left:0px; mso-cellspacing: 0px; mso-padding-alt: 0px 0px 0px 0px; border-collapse:collapse; mso-table-lspace:0pt;mso-table-rspace:0pt""><a class=""ab_editable"" href=""" + applicationUrl + @""" class=""ab_editable""><img src=""https://files.vendor.example/Apps/ValririaPrivate/262133_EDM_header_02.jpg"" width=""600"" alt="""" style=""width: 600px; height: auto; display: block"" class=""desktop-masthead ab_editable"" border=""0""></a></td>
              </tr>
            </table>
        </td>
    </tr>

    <!--End: Hero banner image 1 -->



    <!-- Start: Single column copy -->

    <tr class=""ab_cloneable"" data-description=""Single column copy"">
        <td align=""center"" valign=""top"" style=""padding: 20px 30px 30px 30px; mso-table-lspace: 0pt; mso-table-rspace: 0pt; border-collapse:collapse"" class=""content"">

            <table align=""left"" border=""0"" cellpadding=""0"" cellspacing=""0"" width=""100%"" style=""mso-cellspacing: 0px; mso-padding-alt: 0px; border-collapse:collapse"">
                <tr>
                    <td valign=""top"" align=""left"" style=""font-family: Helvetica, Arial, sans-serif; font-weight: 300; color: #2C2A29; font-size: 14px; line-height: 1.2; color: #2C2A29"" class="""">

                      <span class=""ab_editable"" data-rawhtml=""true"">
                        Welcome to Brightfield Data Hub! You have been nominated as a user by the administrator of your organisation.
                        <br>
                        <br>
                        Brightfield Data Hub empowers high performing, integrated and data driven business insights, and a way for you to more effectively manage your business and support your clients like never before.
                        <br>
                        <br>
                        To start using Brightfield Data Hub, please complete the following steps:
                        <br>
                        <br>
                        <ol>
                        <li>Click <a href=""" + loginUrl + @""" style=""color: #28a3da;"">here</a> to register and sign up for access by following these <a href=""https://docs.brightfield.example/Docs/SDH+-+User+sign+up.pdf"" style=""color: #28a3da;"">steps</a>.</li>
                        <li>After registering, add the following URL to your Favourites for easy access: " + applicationUrl + @"</li>
                        </ol>
                        <br>
                        For information about how to use Brightfield Data Hub click <a href=""" + applicationDesignUrl + @""" style=""color: #28a3da;"">here</a>.
                        <br>
                        <br>
                        Need help? Contact your Brightfield Data Hub internal system administrator or contact us at:
                        <br>
                        <br>
                        <strong>Functional Support:</strong> <a href=""mailto:support@brightfield.example"" style=""color: #28a3da;"">support@brightfield.example</a>
                        <br>
                        <strong>Connectivity Support:</strong> <a href=""mailto:connectivity@brightfield.example"" style=""color: #28a3da;"">connectivity@brightfield.example</a>
                        <br>
                        &nbsp;
                      </span>

                        <!--<table width=""160"" border=""0"" cellspacing=""0"" cellpadding=""0"" style=""mso-cellspacing: 0px; mso-padding-alt: 0px; width: 160px; height: 36px; text-align: center; -webkit-text-size-adjust:none"" class=""no-pad-bottom-center"">
                            <tr>
                              <td bgcolor=""#cf0058"" style=""padding: 12px 30px 12px 30px; -webkit-border-radius:3px; border-radius:3px"" align=""center"" class=""sage-button""><a class=""ab_editable"" href=""" + applicationUrl + @""" target=""_blank"" style=""font-size: 13px; font-family: Helvetica, Arial, sans-serif; font-weight: 500 !important; color: #ffffff; text-decoration: none; display: inline-block"">Find out more</a></td>
                            </tr>
                         </table>-->

                        &nbsp;
                        <br>
                        <span class=""ab_editable"">Regards,<br><br></span>
                        <span class=""ab_editable""><strong>The Brightfield Data Hub team</strong></span>

                    </td>
                </tr>
            </table>

        </td>
    </tr>

    <!-- End: Single column copy -->






    <!--Start: Footer -->

    <tr class=""ab_cloneable"" data-description=""Footer"">
        <td align=""center"" valign=""top"" style=""padding: 40px 30px; background-color: #ffffff; border-top:1px solid #DCDDDB "">



                <a class=""ab_editable"" href=""https://www.brightfield.example"" data-description=""Brightfield Logo Link""><img src=""https://files.vendor.example/Apps/ValririaPrivate/brightfield-logo.png"" class=""ab_editable sage_logo"" data-description=""Brightfield Logo Image"" width=""100"" height=""39"" border=""0"" alt=""Brightfield"" style=""width: 100px""></a>


                             <table width=""160"" class=""social"" cellpadding=""5"" cellspacing=""5"" border=""0"">
                                <tbody><tr>
                                    <td align=""center"" valign=""middle"" style=""height: 50px"">
                                    <a class=""ab_editable"" href=""https://www.facebook.com/BrightfieldSoftware"" target=""_blank""><img src=""https://files.vendor.example/Apps/ValririaPrivate/social-facebook.png"" width=""30"" height=""30"" alt=""Facebook"" border=""0""></a></td>
                                    <td align=""center"" valign=""middle"" style=""height: 50px""><a class=""ab_editable"" href=""https://twitter.com/Brightfield"" target=""_blank""><img src=""https://files.vendor.example/Apps/ValririaPrivate/social-twitter.png"" width=""30"" height=""30"" alt=""Twitter"" border=""0""></a></td>
                                    <td align=""center"" valign=""middle"" style=""height: 50px""><a class=""ab_editable"" href=""https://www.linkedin.com/company/brightfield-software"" target=""_blank""><img src=""https://files.vendor.example/Apps/ValririaPrivate/brightfield_linkedin.png"" width=""30"" height=""30"" alt=""LinkedIn"" border=""0""></a></td>
                                    <td align=""center"" valign=""middle"" style=""height: 50px""><a class=""ab_editable"" href=""https://www.youtube.com/user/Brightfield"" target=""_blank""><img src=""https://files.vendor.example/Apps/ValririaPrivate/YouTube-social-circle_red_48px.png"" width=""30"" height=""30"" alt=""YouTube"" border=""0""></a></td>
                                    <td align=""center"" valign=""middle"" style=""height: 50px""><a class=""ab_editable"" href=""https://www.instagram.com/brightfield/"" target=""_blank""><img src=""https://files.vendor.example/Apps/ValririaPrivate/instagram-brown.png"" width=""30"" height=""30"" alt=""Instagram"" border=""0""></a></td>

                                </tr>
                            </tbody></table>


        </td>
    </tr>

    <!--End: Footer -->



</table>

</td>
</tr>
</table>




<br><br>

</body>
</html>";
        }

        // Owner counterpart of the invite page above, with the same head, styles, header layout
        // and footer, so a style or footer change has to be made in both literals. loginUrl goes
        // on the first step's registration link, and applicationUrl on both header image links and
        // in the bookmark step; there is no design-help link. As with the invite page, the values
        // are expected to be encoded already, which OwnerEmail_Content does.
        private static string OwnerEmail_Content_ValriRia(
            string loginUrl,
            string applicationUrl)
        {
            // Content
            return @"<!DOCTYPE html PUBLIC ""-//W3C//DTD XHTML 1.0 Transitional//EN"" ""http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd"">
<html xmlns=""http://www.w3.org/1999/xhtml"" xmlns:v=""urn:schemas-microsoft-com:vml"" xmlns:o=""urn:schemas-microsoft-com:office:office"">
<head>
<meta http-equiv=""Content-Type"" content=""text/html; charset=utf-8"">
<title>Brightfield</title>
<!-- MASTER EMAIL TEMPLATE V5.2 -->

<link rel=""icon"" type=""image/x-icon"" href=""https://www.brightfield.example/favicon.ico"">
<link rel=""shortcut icon"" type=""image/x-icon"" href=""https://www.brightfield.example/favicon.ico"">

<!--[if gte mso 9]>
<xml>
  <o:OfficeDocumentSettings>
    <o:AllowPNG/>
    <o:PixelsPerInch>96</o:PixelsPerInch>
  </o:OfficeDocumentSettings>
</xml>
<style>
li {
    text-indent: -1em; /* Normalise space between bullets and text */
}
</style>
<![endif]-->



<style type=""text/css"">

        /* Client-specific styles */
        .ExternalClass {
          width: 100%;
        }
        .ExternalClass,
        .ExternalClass p,
        .ExternalClass span,
        .ExternalClass font,
        .ExternalClass td,
        .ExternalClass div {
          line-height: 100%;
        }
        body {
          background-image: none;
          background-repeat: repeat;
          background-position: top left;
          background-attachment: scroll;
          -ms-text-size-adjust: none;
          -webkit-text-size-adjust: none;
          -webkit-font-smoothing: antialiased;
          margin-top: 0;
          margin-bottom: 0;
          margin-right: 0;
          margin-left: 0;
          padding-top: 0;
          padding-bottom: 0;
          padding-right: 0;
          padding-left: 0;
        }
         a[href^=tel] {
         color: #FFFFFF;
         text-decoration: none;
        }
        img {
          display: block;
          border: none;
          outline: none;
          text-decoration: none;
          -ms-interpolation-mode: bicubic;
        }
        table td,  table th {
          border-collapse: collapse;
        }
        table {
          border-collapse: collapse;
          mso-table-lspace: 0pt;
          mso-table-rspace: 0pt;
          table-layout: fixed;
        }
        tr {
          font-size:0px;
          line-height:0px;
          border-collapse: collapse;
        }
        table table {
          table-layout: auto;
        }
        a,
        a:link {
          color: #4178be;
          text-decoration: underline;
        }
        a img {
          border: none;
        }
         @media print {
          body {
            -webkit-print-color-adjust: exact;
          }
        }
        body, table, td, a { -webkit-text-size-adjust: 100%; -ms-text-size-adjust: 100%; }
        img { -ms-interpolation-mode: bicubic; }

        /* Reset styles */

        img { border: 0 !important; height: auto; line-height: 100%; outline: none; text-decoration: none; }
        table td { border-collapse: collapse !important; }
        body { height: 100% !important; margin: 0 !important; padding: 0 !important; width: 100% !important; }

        /* iOS blue links */

        a[x-apple-data-detectors] {
            color: inherit !important;
            text-decoration: none !important;
            font-size: inherit !important;
            font-family: inherit !important;
            font-weight: inherit !important;
            line-height: inherit !important;
        }

      /* Global styles */

        body, table, td {font-family: Helvetica, Arial, sans-serif; font-size: 14px; font-weight: 300; line-height: 1.2; color: #2C2A29 }

        a:link { color: #2C2A29; text-decoration: none  }
        a:visited { color: #2C2A29; text-decoration: none }
        a:hover { color: #C8006E; text-decoration: underline}
        a:active { color: #F180D1; text-decoration: none  }

        a.red:link {color: #cf0058; text-decoration: none}
        a.red:visited {color: #cf0058; text-decoration: none}
        a.red:hover {color: #cf0058; text-decoration: underline !important}
        a.red:active {color: #cf0058; text-decoration: none}

        a.dark:link { color: #2C2A29; text-decoration: none  }
        a.dark:visited { color: #2C2A29; text-decoration: none }
        a.dark:hover { color: #cf0058; text-decoration: underline !important}
        a.dark:active { color: #2C2A29; text-decoration: none  }

       /* Button style */

       .sage-button {
            background-color:#cf0058;
            display:inline-block;
            cursor:pointer;
            color:#ffffff;
            text-decoration:none;
        }

        .sage-button-white {
            background-color:#ffffff;
            display:inline-block;
            cursor:pointer;
            color:#2C2A29;
            text-decoration:none;
            border-color: #2C2A29;
            border-style: solid;
            border-width: 1px;

        }

        .sage-button:active, .sage-button-white:active {
            position:relative;
            top:1px;
        }


         /* Media query: scale from 600px to 480px break point */

        @media screen and (max-width: 600px) {
          h1 {
            text-align: left !important;
          }

          .img-max {
            width: 100% !important;
            max-width: 100% !important;
            height: auto !important;
            min-width: 100px !important;
          }
          .img-max-center {
            width: 100% !important;
            max-width: 100% !important;
            height: auto !important;
            min-width: 100px !important;
            text-align: center !important;
            float: none !important;
            margin: 0 auto !important;
            padding: 0 !important;
          }

          .img-max-pad-top {
            width: 100% !important;
            max-width: 100% !important;
            height: auto !important;
            min-width: 100px !important;
            padding-top: 10px !important;
          }

          .container {
            width: 100% !important;
            max-width: 600px !important;
            height: auto !important;
            min-width: 0 !important;
          }
          .img-pad-top {
            padding-top: 10px;
          }

          .pad-bottom {
            padding-bottom: 20px;
          }

          .pad-bottom-center {
            padding-bottom: 20px;
            margin-left: auto !important;
            margin-right: auto !important;
          }

          .extra-marg-bottom {
            margin-bottom: 30px !important;
          }

          .no-pad-bottom {
            padding-bottom: 0px !important;
          }

          .no-pad-bottom-center {
            padding-bottom: 0px !important;
            margin-left: auto !important;
            margin-right: auto !important;
            float: none !important;
          }

          .text-center-right {
            text-align: center !important;
            padding-right: 20px !important;
            padding-left: 0px !important;
          }

          .text-center-right-pad {
            text-align: center !important;
            padding-left: 0px !important;
          }

          .center-table {
            text-align: center !important;
          }

          .text-center {
            text-align: center !important;
          }

          .text-center-75 {
            text-align: center !important;
            max-width: 75% !important;
          }

          .ul-style {
            padding-left: 20px !important;
          }

          .max-width {
            max-width: 100% !important;
            width: 100% !important;
            min-width: 335px !important;
          }

          .max-width-remove-height {
            max-width: 100% !important;
            width: 100% !important;
            min-width: 335px !important;
            height: auto !important;
          }

          .max-width-center {
            max-width: 100% !important;
            width: 100% !important;
            min-width: 335px !important;
            text-align: center !important;
            margin: 0 !important;
            padding: 0 !important;
          }

          .max-width-pad {
            max-width: 100% !important;
            width: 100% !important;
            min-width: 335px !important;
            margin-bottom: 12px !important;
          }

          .max-width-top-pad {
            max-width: 100% !important;
            width: 100% !important;
            min-width: 335px !important;
            margin-top: 20px !important;
          }


          .max-width-no-pad {
            max-width: 100% !important;
            width: 100% !important;
            min-width: 335px !important;
          }

          .max-width-center-pad {
            max-width: 100% !important;
            width: 100% !important;
            min-width: 335px !important;
            text-align: center !important;
            margin: 0 auto !important;
            margin-bottom: 30px !important;
          }

          .mobile-wrapper {
            width: 90% !important;
            max-width: 90% !important;
          }

          .mobile-padding {
            padding-left: 5% !important;
            padding-right: 5% !important;
          }

          .fix-margin {
            margin-top: 0px;
            padding-top: 0px;
          }

          .mobile-center {
            text-align: center !important;
            padding-bottom: 5px !important;
          }

          .mobile-stacked {
            padding-top: 12px !important;
            padding-bottom: 12px !important;
          }


          .remove-height {
            height: auto !important;
          }

          .remove-pad {
            padding: 0px !important;
          }

          .content {
            padding-left: 25px !important;
            padding-right: 25px !important;
          }

          .sage_logo {
            width: 100px !important;
            height: auto !important;
          }

          h1, h2 {text-align: center !important;}

          .desktop-masthead {
            width: 100% !important;
            height: auto !important;
          }
            .img-center {
              margin-left: auto !important;
              margin-right: auto !important;
          }

        }

        /* Media query for mobile viewport
         * Developer:  hero graphics should be 2 x width for HD rendering.
         */

        @media only screen and (max-width: 480px){
            table[class=max-width-pad] {
              max-width: 100% !important;
              width: 100% !important;
              min-width: 335px !important;
              padding-top: 15px !important;
              height: auto !important;
            }
            table[class=max-width] {
              max-width: 100% !important;
              width: 100% !important;
              min-width: 335px !important;
              height: auto !important;
            }
            table[class=container] {
              width: 401px !important;
              margin: 0 auto !important;
            }
            .desktop-masthead {
              display: none !important;
            }
            *[class].hidden. *[class=desktop-masthead] {
             display: none !important;
            }
            *[class].elastic {
              width: 100% !important;
              height: auto !important;
            }
            *[class].centered {
              text-align: center !important;
            }
            *[class].fluid, [class=fluid-mob] {
              width: 100% !important;
            }
            [class=fluid-mob] {
              position: relative;
            }
            .mobile-show {
              display: table-cell !important;
              width: auto !important;
              height: auto !important;
              max-height: none !important;
              overflow: visible !important;
              visibility: visible !important;
              position: relative !important;
              text-align: center !important;
            }
            .show-mob {
              display: block !important;
              max-height: none !important;
              width: auto !important;
              visibility: visible !important;
            }
            *[class].mob-masthead {
              width: 100% !important;
              display: block !important;
              height: auto !important;
              max-height: none !important;
              padding: 0 !important;
            }
            *[class].mob-masthead-img {
              position: absolute !important;
              top: 0px !important;
              display: block !important;
              height: auto !important;
              max-height: none !important;
              padding: 0 !important;
              width: auto !important;
            }
            [class=fluid-mob] {
              display: table-cell !important;
              width: auto !important;
              height: auto !important;
              max-height: none !important;
              overflow: visible !important;
              visibility: visible !important;
              position: relative !important;
              text-align: center !important;
            }




        }

</style>
</head>

<body bgcolor=""#dddddb"" style=""margin: 0 auto !important; padding: 0 !important; background-color: #dddddb; font-family: Helvetica, Arial, sans-serif; font-weight: 300; color:#2C2A29; font-size: 14px"">

<!-- Start: Hidden preheader text -->

<div style=""display: none; font-size: 1px; color: #fefefe; line-height: 1px; font-family: Helvetica, Arial, sans-serif; max-height: 0px; max-width: 0px; opacity: 0; overflow: hidden;"" class=""ab_section"" data-description=""Hidden preheader""><span class=""ab_editable"" data-description=""Hidden Preheader Message""> </span>
</div>

<!-- End: Hidden preheader text -->

<table class=""ab_section"" data-description=""Body"" border=""0"" bgcolor=""#dddddb"" cellpadding=""0"" cellspacing=""0"" width=""100%"" style=""padding-top:0;padding-right:0px;padding-bottom:0px;padding-left:0px; mso-cellspacing: 0px; mso-padding-alt: 0px 0px 0px 0px; border-collapse:collapse; mso-table-lspace:0pt;mso-table-rspace:0pt; background-color: #dddddb"">
<tr>
<td align=""center"" style=""text-align: center"">
<table bgcolor=""#ffffff"" border=""0"" cellpadding=""0"" cellspacing=""0"" align=""center"" width=""600"" style=""display: table; width: 600px; background-color: #ffffff; margin: 0 auto !important; padding: 0px; mso-table-lspace: 0pt; mso-table-rspace: 0pt; border-collapse:collapse; border-style: solid; border-width: 1px; border-color: #cccccc"" class=""container"">



  <!-- Start: Top logo -->

  <tr class=""ab_cloneable"" data-description=""Top Logo"">
        <td align=""center"" valign=""top"" style=""padding: 30px 30px 20px 30px"">
          <table cellspacing=""0"" cellspacing=""0"" border=""0"" align=""center"" style=""padding: 0; margin: 0; padding-top:0;padding-right:0px;padding-bottom:0px;padding-left:0px; mso-cellspacing: 0px; mso-padding-alt: 0px 0px 0px 0px; border-collapse:collapse; mso-table-lspace:0pt;mso-table-rspace:0"">
            <tr>
              <td align=""center"" valign=""top""><a class=""ab_editable"" href=""https://www.brightfield.example"" data-description=""Brightfield Logo Link""><img src=""https://files.vendor.example/Apps/ValririaPrivate/brightfield-logo.png"" class=""ab_editable sage_logo"" data-description=""Brightfield Logo Image"" width=""100"" height=""39"" border=""0"" alt=""Brightfield"" style=""width: 100px; margin-left: auto !important; margin-right: auto !important""></a></td>
            </tr>
        </table>
        </td>
    </tr>

    <!-- End: Top logo -->



    <!-- Start: Hero banner image 1 1200px (2 x 600px for HD); breakpoint at 480px; use 'banner1' @media query and update 400px entry -->

    <tr>
        <td align=""center"" valign=""top"" class=""ab_cloneable"" data-description=""Hero banner image 1"" style=""margin:0;padding-top:0;padding-right:0px;padding-bottom:0px;padding-left:0px; mso-cellspacing: 0px; mso-padding-alt: 0px 0px 0px 0px; border-collapse:collapse; mso-table-lspace:0pt;mso-table-rspace:0pt"">

            <!-- Mobile email header -->
            <!--[if !mso]><!-->
           <table cellpadding=""0"" cellspacing=""0"" border=""0"" class=""fluid"" style=""display:table; padding-top:0;padding-right:0px;padding-bottom:0px;padding-left:0px; mso-cellspacing: 0px; mso-padding-alt: 0px 0px 0px 0px; border-collapse:collapse; mso-table-lspace:0pt;mso-table-rspace:0pt"">
              <tbody>
                <tr>
                  <td style=""margin:0;padding-top:0;padding-right:0px;padding-bottom:0px;padding-left:0px; mso-cellspacing: 0px; mso-padding-alt: 0px 0px 0px 0px; border-collapse:collapse; mso-table-lspace:0pt;mso-table-rspace:0pt"">
                    <div class=""show-mob"" style=""font-size: 0; max-height: 0; overflow: hidden; display: none; line-height:0; visibility:hidden;"">
                      <table width=""100%"" cellpadding=""0"" cellspacing=""0"" border=""0"">
                        <tr>
                          <th width=""600"" align=""center"" valign=""top"" bgcolor=""#51534a"" class=""fluid"" style=""width:600px; padding-top:0;padding-right:0px;padding-bottom:0px;padding-left:0px; mso-cellspacing: 0px; mso-padding-alt: 0px 0px 0px 0px; border-collapse:collapse; mso-table-lspace:0pt;mso-table-rspace:0pt;""> <table width=""100%"" cellpadding=""0"" cellspacing=""0"" border=""0"" bgcolor=""#51534A"" class=""fluid-mob"" style=""mso-cellspacing: 0px; mso-padding-alt: 0px 0px 0px 0px; border-collapse:collapse; mso-table-lspace:0pt;mso-table-rspace:0pt; font-size: 0; max-height: 0; overflow: hidden; display: none; line-height:0; visibility:hidden;"">
                              <tr>
                                <td align=""left"" bgcolor=""#51534A"" class=""mobile-show"" style=""font-size: 0; max-height: 0; overflow: hidden; display: none; line-height:0; visibility:hidden;"">
                                    <table width=""100%"" border=""0"" cellpadding=""0"" cellspacing=""0"">
                                    <tr>
                                      <td align=""center"" class=""mobile-show"">

                                      <a class=""ab_editable"" href=""" + applicationUrl + @"""><img src=""https://files.vendor.example/Apps/ValririaPrivate/262133_EDM_header-mobile_01.jpg"" width=""400"" height=""280"" alt="""" style=""display:none;max-height:0px;width:0px; height:0px;z-index:1;"" class=""mob-masthead ab_editable"" border=""0""></a>

                                      </td>
                                    </tr>
                                  </table>
                                </td>
                              </tr>
                            </table>
                          </th>
                        </tr>
                      </table>
                    </div>
                  </td>
                </tr>
              </tbody>
            </table>
            <!--<![endif]-->
            <!-- End Mobile email header -->

            <!-- Desktop email header -->
            <table width=""100%"" cellpadding=""0"" cellspacing=""0"" border=""0"" class=""fluid"" style=""margin: 0;padding-top:0;padding-right:0px;padding-bottom:0px;padding-left:0px; mso-cellspacing: 0px; mso-padding-alt: 0px 0px 0px 0px; border-collapse:collapse; mso-table-lspace:0pt;mso-table-rspace:0pt"">
              <tr>
                <td style=""margin: 0;padding-top:0;padding-right:0px;padding-bottom:0px;padding-left:0px; mso-cellspacing: 0px; mso-padding-alt: 0px 0px 0px 0px; border-collapse:collapse; mso-table-lspace:0pt;mso-table-rspace:0pt""><a class=""ab_editable"" href=""" + applicationUrl + @""" class=""ab_editable""><img src=""https://files.vendor.example/Apps/ValririaPrivate/262133_EDM_header_01.jpg"" width=""600"" alt="""" style=""width: 600px; height: auto; display: block"" class=""desktop-masthead ab_editable"" border=""0""></a></td>
              </tr>
            </table>
        </td>
    </tr>

    <!--End: Hero banner image 1 -->



    <!-- Start: Single column copy -->

    <tr class=""ab_cloneable"" data-description=""Single column copy"">
        <td align=""center"" valign=""top"" style=""padding: 20px 30px 30px 30px; mso-table-lspace: 0pt; mso-table-rspace: 0pt; border-collapse:collapse"" class=""content"">

            <table align=""left"" border=""0"" cellpadding=""0"" cellspacing=""0"" width=""100%"" style=""mso-cellspacing: 0px; mso-padding-alt: 0px; border-collapse:collapse"">
                <tr>
                    <td valign=""top"" align=""left"" style=""font-family: Helvetica, Arial, sans-serif; font-weight: 300; color: #2C2A29; font-size: 14px; line-height: 1.2; color: #2C2A29"" class="""">

                      <span class=""ab_editable"" data-rawhtml=""true"">
                        Thank you for choosing Brightfield Data Hub.
                        <br>
                        <br>
                        Brightfield Data Hub empowers high performing, integrated and data driven business insights, and a way for you to more effectively manage your business and support your clients like never before.
                        <br>
                        <br>
                        You are receiving this email as you have been nominated as the Brightfield Data Hub system administrator for your organisation.
                        <br>
                        <br>
                        To enable Brightfield Data Hub, please complete the following steps:
                        <br>
                        <br>
                        <ol>
                        <li>From your Server, click <a href=""" + loginUrl + @""" style=""color: #28a3da;"">here</a> to register and sign up for administration access and connect your data to Brightfield Data Hub by following these <a href=""https://docs.brightfield.example/Docs/SDH+-+Data+model+set+up.pdf"" style=""color: #28a3da;"">instructions</a>.
                            <i>(Please note: this step is not required if you have arranged for the installation to be done by Brightfield Professional Services).</i>
                        </li>
                        <li>After registering, add the following URL to your Favourites for easy access: " + applicationUrl + @"</li>
                        <li>Invite other users in your organisation by following these <a href=""https://docs.brightfield.example/Docs/SDH+-+Inviting+users.pdf"" style=""color: #28a3da;"">instructions</a>.</li>
                        <li>For information about how to use Brightfield Data Hub, review the links on the Start page of the Designer page.</li>
                        </ol>
                        <br>
                        If you would prefer for our Professional Services team to do your install and train your users, please click on the link below to request this service.
                        <br>
                      </span>
                      <table width=""260"" border=""0"" cellspacing=""0"" cellpadding=""0"" style=""mso-cellspacing: 0px; mso-padding-alt: 0px; width: 260px; height: 36px; text-align: center; -webkit-text-size-adjust:none"" class=""no-pad-bottom-center"">
                        <tr>
                          <td bgcolor=""#cf0058"" style=""padding: 12px 30px 12px 30px; -webkit-border-radius:3px; border-radius:3px"" align=""center"" class=""sage-button""><a class=""ab_editable"" href=""mailto:sales@brightfield.example"" target=""_blank"" style=""font-size: 13px; font-family: Helvetica, Arial, sans-serif; font-weight: 500 !important; color: #ffffff; text-decoration: none; display: inline-block"">Request Getting Started Package</a></td>
                        </tr>
                      </table>
                      <span>
                        <br>
                        If you require any support, please contact us at:
                        <br>
                        <br>
                        <strong>Functional Support:</strong> <a href=""mailto:support@brightfield.example"" style=""color: #28a3da;"">support@brightfield.example</a>
                        <br>
                        <strong>Connectivity Support:</strong> <a href=""mailto:connectivity@brightfield.example"" style=""color: #28a3da;"">connectivity@brightfield.example</a>
                        <br>
                        &nbsp;
                      </span>

                        &nbsp;
                        <br>
                        <span class=""ab_editable"">Regards,<br><br></span>
                        <span class=""ab_editable""><strong>The Brightfield Data Hub team</strong></span>

                    </td>
                </tr>
            </table>

        </td>
    </tr>

    <!-- End: Single column copy -->






    <!--Start: Footer -->

    <tr class=""ab_cloneable"" data-description=""Footer"">
        <td align=""center"" valign=""top"" style=""padding: 40px 30px; background-color: #ffffff; border-top:1px solid #DCDDDB "">



                <a class=""ab_editable"" href=""https://www.brightfield.example"" data-description=""Brightfield Logo Link""><img src=""https://files.vendor.example/Apps/ValririaPrivate/brightfield-logo.png"" class=""ab_editable sage_logo"" data-description=""Brightfield Logo Image"" width=""100"" height=""39"" border=""0"" alt=""Brightfield"" style=""width: 100px""></a>


                             <table width=""160"" class=""social"" cellpadding=""5"" cellspacing=""5"" border=""0"">
                                <tbody><tr>
                                    <td align=""center"" valign=""middle"" style=""height: 50px"">
                                    <a class=""ab_editable"" href=""https://www.facebook.com/BrightfieldSoftware"" target=""_blank""><img src=""https://files.vendor.example/Apps/ValririaPrivate/social-facebook.png"" width=""30"" height=""30"" alt=""Facebook"" border=""0""></a></td>
                                    <td align=""center"" valign=""middle"" style=""height: 50px""><a class=""ab_editable"" href=""https://twitter.com/Brightfield"" target=""_blank""><img src=""https://files.vendor.example/Apps/ValririaPrivate/social-twitter.png"" width=""30"" height=""30"" alt=""Twitter"" border=""0""></a></td>
                                    <td align=""center"" valign=""middle"" style=""height: 50px""><a class=""ab_editable"" href=""https://www.linkedin.com/company/brightfield-software"" target=""_blank""><img src=""https://files.vendor.example/Apps/ValririaPrivate/brightfield_linkedin.png"" width=""30"" height=""30"" alt=""LinkedIn"" border=""0""></a></td>
                                    <td align=""center"" valign=""middle"" style=""height: 50px""><a class=""ab_editable"" href=""https://www.youtube.com/user/Brightfield"" target=""_blank""><img src=""https://files.vendor.example/Apps/ValririaPrivate/YouTube-social-circle_red_48px.png"" width=""30"" height=""30"" alt=""YouTube"" border=""0""></a></td>
                                    <td align=""center"" valign=""middle"" style=""height: 50px""><a class=""ab_editable"" href=""https://www.instagram.com/brightfield/"" target=""_blank""><img src=""https://files.vendor.example/Apps/ValririaPrivate/instagram-brown.png"" width=""30"" height=""30"" alt=""Instagram"" border=""0""></a></td>

                                </tr>
                            </tbody></table>


        </td>
    </tr>

    <!--End: Footer -->



</table>

</td>
</tr>
</table>




<br><br>

</body>
</html>";
        }

        // Fixed invite subject for the "belmevel" branch; the Belmevel owner subject returns this
        // text too.
        private static string InviteEmail_Subject_Belmevel()
        {
            return "Welcome to BELMEVEL Data Hub";
        }

        // Delegates so the owner and invite subjects for this brand stay identical.
        private static string OwnerEmail_Subject_Belmevel()
        {
            return InviteEmail_Subject_Belmevel();
        }

        // Returns a short HTML fragment rather than a full page: a styled span with a greeting,
        // one sign-up link and a sign-off. loginUrl is the only dynamic part and is expected to be
        // encoded by the caller.
        private static string InviteEmail_Content_Belmevel(
            string loginUrl)
        {
            // The doubled quotes around the concatenation become the quotes of the href attribute,
            // so loginUrl sits between them as the link target.
            return @"<span style=""font-family: ""Open Sans"", ""Segoe UI"", Helvetica, Tahoma, sans-serif;color: #3B3B3B"">
                    Welcome!
                    <br><br>
                    Click <a href=""" + loginUrl + @""">here</a> to sign up and start using BELMEVEL Data Hub.
                    <br><br>
                    Regards, <br>
                    The BELMEVEL Data Hub team
                </span>";
        }

        // Same fragment shape as the Belmevel invite, with wording for the administrator sign-up;
        // loginUrl is again the only value taken from the data.
        private static string OwnerEmail_Content_Belmevel(
            string loginUrl)
        {
            // Only the sentence next to the link differs from the invite fragment, so the two
            // mails look alike apart from that line.
            return @"<span style=""font-family: ""Open Sans"", ""Segoe UI"", Helvetica, Tahoma, sans-serif;color: #3B3B3B"">
                    Welcome!
                    <br><br>
                    Click <a href=""" + loginUrl + @""">here</a> to sign up as the BELMEVEL Data Hub administrator.
                    <br><br>
                    Regards, <br>
                    The BELMEVEL Data Hub team
                </span>";
        }

        // title and content are spliced into the page as raw HTML. Any data inside them must
        // already be encoded, as loginUrl is by the callers above. Both the invite and owner
        // Pelvazo bodies share this frame, so a change here affects both mails.
        private static string PelvazoBaseEmailTemplate(string title, string content)
        {
            // The frame is one verbatim literal cut in two places. title goes into the large
            // heading cell near the top, and content into the body cell under the short accent
            // bar. Everything around them, including the logo header and the social footer, is
            // fixed text, so the frame looks the same for every mail that uses it.
            return @"<!DOCTYPE html PUBLIC ""-//W3C//DTD XHTML 1.0 Transitional//EN"" ""http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd"">
<html xmlns=""http://www.w3.org/1999/xhtml"">
<head>
<meta http-equiv=""Content-Type"" content=""text/html; charset=utf-8"" />
<meta name=""format-detection"" content=""telephone=no"" />
<meta name=""viewport"" content=""width=device-width, initial-scale=1.0"" />
<title>Pelvazo</title>
<style type=""text/css"">
body {
  margin: 0 !important;
  padding: 0 !important;
  -webkit-text-size-adjust: 100% !important;
  -ms-text-size-adjust: 100% !important;
  -webkit-font-smoothing: antialiased !important;
  background-color: #ffffff
}
img {
  border: 0 !important;
  outline: none !important;
  display: block !important;
}
table {
  border: 0;
  border-collapse: collapse;
  mso-table-lspace: 0;
  mso-table-rspace: 0;
  text-align: center;
}
td {
  border-collapse: collapse;
  mso-line-height-rule: exactly;
  vertical-align: top;
}
td,tr {
  padding: 0;
}
a, span { mso-line-height-rule: exactly; }
.ExternalClass * { line-height: 100%; }
.em_white a { color: #ffffff; text-decoration: none; }
.em_white1 a { color: #e6e7e8; text-decoration: none; }
.em_white2 a { color: #f1f4f5; text-decoration: none; }
.em_black a { color: #333333; text-decoration: none; }
.em_black3 a { color: #333333; text-decoration: none; }
.em_black2 a { color: #282828; text-decoration: none; }
.em_red a { color: #00ab98; text-decoration: none; }
.em_grey a { color: #00ab98; text-decoration: none; }

.em_wrapper { width: 650px; }
.em_fix_height { height: 36px; }

 @media only screen and (min-width:481px) and (max-width:649px) {
  .em_wrapper { width: 100% !important; }
  .em_main_table { width: 100% !important; }
  .em_pad_side { padding-left: 14px !important; padding-right: 14px !important; }
  .em_hide { display: none !important; }
  .em_full_img { width: 100% !important; height: auto !important; }
  .em_text, .em_black, .em_black2, .em_red, .em_white, .em_white1, .em_white2, .em_grey { text-align: center !important; }
  .em_pad_bottom { padding-bottom: 20px !important; }
  .em_pad_top { padding-top: 20px !important; }
  .em_fix_height { height: 20px !important; }
  .em_white1 { height: auto !important; }
  .em_display { display:none !important; }
}
 @media only screen and (max-width:480px) {
  .em_wrapper { width: 100% !important; }
  .em_main_table { width: 100% !important; }
  .em_pad_side { padding-left: 14px !important; padding-right: 14px !important; }
  .em_hide { display: none !important; }
  .em_full_img { width: 100% !important; height: auto !important; }
  .em_text, .em_black, .em_black2, .em_red, .em_white, .em_white1, .em_white2, .em_grey { text-align: center !important; }
  .em_pad_bottom { padding-bottom: 20px !important; }
  .em_pad_top { padding-top: 20px !important; }
  .em_fix_height { height: 20px !important; }
  .em_white1 { height: auto !important; }
  .em_display { display:none !important; }
}
</style>
</head>
<body>

<table style=""background-color: #eeeeee; width: 100%;""><tbody>
<tr><td align=""center"">
  <table class=""em_wrapper"" style=""table-layout: fixed;""><tbody>
  <tr><td>
    <table class=""em_wrapper"" style=""border-bottom: 5px solid #00ab98; background-color:#222222;""><tbody>
    <tr><td class=""em_fix_height""></td></tr>
    <tr>
      <td class=""em_pad_side"">
        <table class=""em_wrapper""><tbody>
        <tr>
          <td class=""em_hide"" style=""width: 30px;""></td>
          <td style=""text-align: left"">
            <a href=""https://www.vendor.example"" target=""_blank"" style=""text-decoration:none;""><img src=""https://www.vendor.example/wp-content/uploads/2016/08/PELVAZO-Logo-without-Tagline.png"" alt=""PELVAZO logo"" style=""display:block; max-width:229px;"" height=""47"" width=""120"" /></a>
          </td>
          <td class=""em_hide"" style=""width: 30px;""></td>
        </tr>
        </tbody></table>
      </td>
    </tr>
    <tr><td class=""em_fix_height""></td></tr>
    </tbody></table>
  </td></tr>
  <tr><td>
    <table class=""em_wrapper"" style=""border-bottom: 5px solid #00ab98; background-color: #ffffff;""><tbody>
    <tr>
      <td class=""em_hide"" style=""width: 30px""></td>
      <td class=""em_pad_side"">
        <table style=""width: 100%;""><tbody>
        <tr><td style=""height: 45px;""></td></tr>    
        <tr><td class=""em_black"" style=""font-family:Helvetica, Arial, sans-serif; font-size:24px; line-height:27px; color: #333333;"">
	      " + title + @"
	    </td></tr>
        <tr><td style=""height: 13px;""></td></tr>
        <tr><td>
          <table style=""width: 50px;"" align=""center""><tbody>
          <tr><td style=""height: 4px; background-color: #00ab98;""></td></tr>
          </tbody></table>
        </td></tr>
        <tr><td style=""height: 10px;""></td></tr>
        <tr><td class=""em_grey"" style=""font-family: Helvetica, Arial, sans-serif; font-size: 15px; line-height: 22px; color: #808080; text-align: left"">
          " + content + @"
        </td></tr>
        <tr><td style=""height: 30px;""></td></tr>
        </tbody></table>
      </td>
      <td class=""em_hide"" style=""width: 30px""></td>
    </tr>
    </tbody></table>
  </td></tr>
  <tr><td>
    <table class=""em_wrapper"" style=""border-bottom: 5px solid #00ab98; background-color: #222222;""><tbody>
    <tr><td style=""height: 15px;""></td></tr>
    <tr><td class=""em_pad_side"">
      <table style=""width: 126px;"" align=""center""><tbody>
      <tr>
        <td style=""width: 24px"">
          <a href=""https://www.facebook.com/VendorData"" target=""_blank"" style=""text-decoration:none;""><img src=""https://files.vendor.example/branding-resources/Pelvazo/social-facebook.png"" alt=""Facebook"" class=""social_icon"" width=""24"" height=""24"" /></a>
        </td>
        <td style=""width: 10px""></td>
        <td style=""width: 24px"">
          <a href=""https://twitter.com/Vendor_Data"" target=""_blank"" style=""text-decoration:none;""><img src=""https://files.vendor.example/branding-resources/Pelvazo/social-twitter.png"" alt=""Twitter"" class=""social_icon"" width=""24"" height=""24"" /></a>
        </td>
        <td style=""width: 10px""></td>
        <td style=""width: 24px"">
          <a href=""https://www.linkedin.com/company/vendor-data"" target=""_blank"" style=""text-decoration:none;""><img src=""https://files.vendor.example/branding-resources/Pelvazo/social-linkedin.png"" alt=""LinkedIn"" class=""social_icon"" width=""24"" height=""24"" /></a>
        </td>
        <td style=""width: 10px""></td>
        <td style=""width: 24px"">
          <a href=""https://www.youtube.com/user/VendorTechnology"" target=""_blank"" style=""text-decoration:none;""><img src=""https://files.vendor.example/branding-resources/Pelvazo/social-youtube.png"" alt=""YouTube"" class=""social_icon"" width=""24"" height=""24"" /></a>
        </td>
      </tr>
      </tbody></table>
    </td></tr>
    <tr><td style=""height: 16px;""></td></tr>
    <tr><td class=""em_pad_side"">
      <table style=""width: 100%;""><tbody>
      <tr><td class=""em_white"" style=""width: 100%; font-family: Helvetica, Arial, sans-serif; text-decoration: underline; text-align:center; color:white""><a href=""https://www.vendor.example"" target=""_blank"" style=""text-decoration: none; text-align: center; color: #ffffff;"">What is Pelvazo Data Hub?</a></td></tr>
      </tbody></table>
    </td></tr>
    <tr><td style=""height: 30px;""></td></tr>
    </tbody></table>
  </td></tr>
</td></tr></tbody></table>
</body>
</html>";
        }

        // Fixed subject for the explicit "pelvazo" label and for every unlisted or empty brand.
        // Both the invite subject switch and, through OwnerEmail_Subject_Pelvazo, the owner
        // subject switch end up here.
        private static string InviteEmail_Subject_Pelvazo()
        {
            return "Welcome to Pelvazo Data Hub";
        }

        // Delegates to the invite subject, which also makes this the owner subject for unlisted
        // brands.
        private static string OwnerEmail_Subject_Pelvazo()
        {
            return InviteEmail_Subject_Pelvazo();
        }

        // Wraps the invite wording in the shared Pelvazo frame. loginUrl is concatenated into the
        // content literal on the Join link without further encoding, so it must arrive encoded, as
        // InviteEmail_Content provides.
        private static string InviteEmail_Content_Pelvazo(string loginUrl)
        {
            // The Pelvazo invite and owner bodies differ only in wording. Both use the title
            // "WELCOME" and place loginUrl on the Join link.
            return PelvazoBaseEmailTemplate(
                "WELCOME",
                @"Hi there,
<br><br>
You are receiving this email as an administrator of your organization's Data Hub has invited you.
<br>
<ol>
  <li>To log in to Pelvazo Data Hub, please click this <a href=""" + loginUrl + @""">Join</a> link.
  <ul>
    <li>If you already have a Pelvazo login for this e-mail address then you only have to sign-in.</li>
    <li>If you don't have a Pelvazo login, then you'll need to register by clicking the Sign up now link. An e-mail will be sent to you to verify your account.</li>
  </ul></li>
  <li>Once you're in, you'll be redirected to the Pelvazo Designer view, where you can browse Getting Started assets on the Home page. Note that depending on your user role and permissions, you may primarily use the Pelvazo Consumer View.</li>
  <li>Bookmark the Pelvazo Data Hub URL and be sure to give Pelvazo a good spin. If you get stuck at any stage of your data journey, you can:
  <ul>
    <li>Contact your organization's Data Hub administrator</li>
    <li>Check our <a href=""https://docs.vendor.example"">Online Help</a> portal for information about features</li>
    <li>Log in and review our courses, tips &amp; tricks and various other videos on the <a href=""https://www.vendor.example/services/education/"">Pelvazo Education</a> portal</li>
    <li>Log in to <a href=""https://www.vendor.example/services/support/"">Pelvazo HelpDesk</a> to review knowledge base articles, browse our community forums and contact Pelvazo Support</li>
  </ul></li>
</ol>
We always want to hear from you - if you have any questions or feedback, please contact our friendly <a href=""mailto:customersuccess@vendor.example"">Customer Success Team</a>.
<br><br>
Happy modeling,
<br><br>
The Pelvazo Team");
        }

        // Owner version of the Pelvazo body. Its list adds a final step about inviting further
        // users and leaves out the bullet about contacting the organisation's Data Hub
        // administrator.
        private static string OwnerEmail_Content_Pelvazo(string loginUrl)
        {
            // loginUrl is the only value spliced in here; no other template data reaches the owner
            // body for these brands.
            return PelvazoBaseEmailTemplate(
                    "WELCOME",
                    @"Thanks for choosing Pelvazo!
<br><br>
You are receiving this email as you have been nominated as a system administrator of your organization's Data Hub.
<br>
<ol>
  <li>To log in to Pelvazo Data Hub, please click this <a href=""" + loginUrl + @""">Join</a> link.
  <ul>
    <li>If you already have a Pelvazo login for this e-mail address then you only have to sign-in.</li>
    <li>If you don't have a Pelvazo login, then you'll need to register by clicking the Sign up now link. An e-mail will be sent to you to verify your account.</li>
  </ul></li>
  <li>Once you're in, you'll be redirected to the Pelvazo Designer view, where you can browse Getting Started assets on the Home page.</li>
  <li>Be sure to give Pelvazo a good spin. If you get stuck at any stage of your data journey you can:
  <ul>
    <li>Check our <a href=""https://docs.vendor.example"">Online Help</a> portal for information about features</li>
    <li>Log in and review our courses, tips &amp; tricks and various other videos on the <a href=""https://www.vendor.example/services/education/"">Pelvazo Education</a> portal</li>
    <li>Log in to <a href=""https://www.vendor.example/services/support/"">Pelvazo HelpDesk</a> to review knowledge base articles, browse our community forums and contact PELVAZO Support</li>
  </ul></li>
  <li>When you're ready, you can invite other users in your organization to join in by following these <a href=""http://docs.vendor.example/en/invites.html"">instructions</a></li>
</ol>
We always want to hear from you - if you have any questions, please contact our friendly <a href=""mailto:customersuccess@vendor.example"">Customer Success Team</a>.
<br><br>
Happy modeling,
<br><br>
The Pelvazo Team");
        }

        // Shared reader for every templateData lookup in this class. It returns null when
        // templateData is null or the property is absent, and each caller picks its own default:
        // an empty string for URLs and messages, or a brand-and-code subject in the fallback. Name
        // matching ignores case, so "loginurl" finds "LoginUrl", and Json.NET tries an exact-case
        // match first when names differ only in case.
        private static string GetStringValue(
            JObject templateData,
            string propertyName)
        {
            // A string value comes back as its text without JSON quotes, a number such as 5 as
            // "5", and an object or array as its JSON text. Each ?. stops the chain at the first
            // null, so neither null data nor a missing property throws.
            return templateData
                ?.GetValue(propertyName, StringComparison.OrdinalIgnoreCase)
                ?.ToString();
        }
    }
}
