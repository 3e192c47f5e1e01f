using Pelvazo.Attributes;
using ObmeDor.UI.Models.Step;

namespace ObmeDor.UI.Models.Pipeline.Summary;

[UsedInTypeScript]
public class PipelineColumnViewModel : ColumnViewModel
{
    /// <summary>
    /// Has no public setter, so it only gets a value through serialization or reflection.
    /// </summary>
    public bool IsKey { get; private set; }
}
