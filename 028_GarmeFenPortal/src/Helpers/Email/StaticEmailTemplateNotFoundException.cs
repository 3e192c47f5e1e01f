using System;

namespace GarmeFen.Portal.Helpers.Email
{
    /// <summary>
    /// Thrown when a stored template cannot be found for a template code.
    /// </summary>
    public class StaticEmailTemplateNotFoundException : Exception
    {
        public string TemplateCode { get; }
    }
}
