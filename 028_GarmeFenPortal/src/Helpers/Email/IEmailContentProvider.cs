/*
 * Builds an email subject and content from a template code, a brand and JObject data.
 */
using Newtonsoft.Json.Linq;

namespace GarmeFen.Portal.Helpers.Email;

public interface IEmailContentProvider
{
    string Subject(string templateCode, string brand, JObject templateData);

    string Content(string templateCode, string brand, JObject templateData);
}
