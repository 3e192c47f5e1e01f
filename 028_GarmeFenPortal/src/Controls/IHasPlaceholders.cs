/*
 * States whether placeholders may be toggled. IExpressionTemplateEditor extends this interface.
 */
namespace GarmeFen.Portal.Controls
{
  public interface IHasPlaceholders
  {
    bool AllowTogglePlaceholders { get; }
  }
}
