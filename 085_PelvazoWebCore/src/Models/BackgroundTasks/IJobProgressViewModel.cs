/*
 * Job progress view model marked as used in TypeScript, with an IsFull flag.
 */
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Models.BackgroundTasks
{
    [UsedInTypeScript]
    public interface IJobProgressViewModel
    {
        bool IsFull { get; }
    }
}
