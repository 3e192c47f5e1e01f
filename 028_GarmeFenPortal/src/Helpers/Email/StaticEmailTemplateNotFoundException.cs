/*
 * Exception thrown for a template code with no matching e-mail template, keeping the code in
 * TemplateCode.
 */
using System;

namespace GarmeFen.Portal.Helpers.Email
{
    public class StaticEmailTemplateNotFoundException : Exception
    {
        public StaticEmailTemplateNotFoundException(string templateCode)
            : base($"No e-mail template with the code '{templateCode}'")
        {
            TemplateCode = templateCode;
        }

        public string TemplateCode { get; }
    }
}
