using System;

namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// The client action info of <see cref="ClientAction.DisplayUnmappedQueryPartPromptAction"/>: a drop met a query
    /// part that is not mapped in a reviewable resource; the client prompts with the message for that resource.
    /// </summary>
    public class DisplayUnmappedQueryPartPromptInfo
    {
        public string Message { get; set; }

        public Guid ResourceId { get; set; }
    }
}
