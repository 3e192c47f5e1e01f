/*
 * Run state of a job as shown in the view.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UICore.JobViewModels;

[JavaScriptEnum("ObmeDor.UI")]
public enum JobStateViewModel
{
    Finished,
    Running,
    Pending,
    Waiting
}
