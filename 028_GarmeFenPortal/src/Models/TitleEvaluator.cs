using GarmeFen.Core.Resources;
using GarmeFen.Resources;
using GarmeFen.Resources.RichTextObjects;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Models;

/// <summary>
/// Evaluates the title of the <see cref="Resource"/> that is being viewed.
/// </summary>
public class TitleEvaluator : ITitleEvaluator
{
    private IRichTextEvaluatorFactory evaluatorFactory;
    private IResourceViewState resourceViewState;

    public TitleEvaluator
    (
        IRichTextEvaluatorFactory evaluatorFactory
        , IResourceViewState resourceViewState
    )
    {
        this.evaluatorFactory = evaluatorFactory;
        this.resourceViewState = resourceViewState;
    }

    /// <summary>
    /// Evaluates the title of the <see cref="Resource"/> that is the <see cref="IViewState.Resource"/>.
    /// </summary>
    public string EvaluateTitle(IHasTitle titledResource)
    {
        // The key comes from the view state given at construction, not from the titled resource,
        // so the title is evaluated in that view state's context.
        var key = (string)((IViewState)resourceViewState).ViewStateKey;
        // A null title gives an empty string, never null, and no evaluator is created for it.
        return titledResource.Title == null
            ? string.Empty
            : evaluatorFactory.CreateForViewState(key, titledResource).Evaluate();
    }
}
