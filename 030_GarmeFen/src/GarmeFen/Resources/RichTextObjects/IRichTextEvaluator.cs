/*
 * Evaluates a rich text object's HTML, with members to insert tokens or links, replace content,
 * and remove the insertion placeholder.
 */
using GarmeFen.Core.Resources;

namespace GarmeFen.Resources.RichTextObjects
{
  public interface IRichTextEvaluator
  {
    string Evaluate();
    RichTextObject ResourceInstance { get; }
    void InsertToken(string replacementHtml);
    void InsertLink(Guid resourceId);
    void UpdateContent(string html);
    void RemoveInsertionPlaceholder();
    string Evaluate(string html);

  }
}
