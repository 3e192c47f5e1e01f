namespace GarmeFen.Portal.Models;

/// <summary>
/// A view model for rich text objects.
/// </summary>
public class RichTextViewModel : ResourceViewModel
{
    /// <summary>
    /// Rich text content sent to the client as HTML.
    /// </summary>
    public string Html;

    public RichTextViewModel(string viewStateKey) : base(viewStateKey)
    {
    }
}
