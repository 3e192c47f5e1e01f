/*
 * Creates rich text evaluators for a rich text object, using a resource as token context. Variants
 * add a state pocket or view state key, and one creates a stripping evaluator that takes no
 * inputs.
 */
using GarmeFen.Core.Resources;

namespace GarmeFen.Resources.RichTextObjects
{
  public interface IRichTextEvaluatorFactory
  {
    /// <summary>
    /// embedImages and maxImageWidth default to false and 0, and skipExecutedForTokenEvaluation
    /// defaults to false, so callers may omit all three.
    /// </summary>
    IRichTextEvaluator Create(RichTextObject resourceInstance, Resource tokenContext, bool embedImages = false, int maxImageWidth = 0, bool skipExecutedForTokenEvaluation = false);
    IRichTextEvaluator CreateStrippingEvaluator();
    IRichTextEvaluator CreateForStatePocket(string statePocketKey, RichTextObject resourceInstance, Resource tokenContext, bool embedImages = false, int maxImageWidth = 0, bool skipExecutedForTokenEvaluation = false);
    /// <summary>
    /// The IHasTitle overloads take a titled resource in place of a rich text object and token
    /// context.
    /// </summary>
    IRichTextEvaluator CreateForViewState(string viewStateKey, IHasTitle titledResource);
    IRichTextEvaluator CreateForViewState(string viewStateKey, IHasTitle titledResource, bool embedImages, int maxImageWidth);
    IRichTextEvaluator CreateForViewState(string viewStateKey, RichTextObject resourceInstance, Resource tokenContext);
    IRichTextEvaluator CreateForViewState(string viewStateKey, RichTextObject resourceInstance, Resource tokenContext, bool embedImages, int maxImageWidth);
  }
}
