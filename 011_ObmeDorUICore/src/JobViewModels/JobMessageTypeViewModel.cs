/*
 * Kinds of job message shown in the view, including an error that carries HTML.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UICore.JobViewModels;

[JavaScriptEnum("ObmeDor.UI")]
public enum JobMessageTypeViewModel
{
    Error,
    Warning,
    Information,
    ErrorWithHtml
}
