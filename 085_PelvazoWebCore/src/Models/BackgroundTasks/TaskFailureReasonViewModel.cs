/*
 * Describes why a task failed: a category, a link and a message text.
 */
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Models.BackgroundTasks
{
    [UsedInTypeScript]
    public class TaskFailureReasonViewModel
    {
        public string Category { get; set; }
        public string Link { get; set; }
        public string Message { get; set; }
    }
}
