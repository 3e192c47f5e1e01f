/*
 * Placeholder service operations. Tab click, tab drop and bin drop each take TabDropInfo and
 * return an ActionCollection. Applying and cancelling tab user input identify the target by state
 * pocket key, placeholder id, tab id and input name.
 */
namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders
{
  public interface IPlaceholderWebService
  {
    Presentation.ActionCollection TabClick(TabDropInfo data);
    Presentation.ActionCollection TabDrop(TabDropInfo data);
    Presentation.ActionCollection BinDrop(TabDropInfo data);
    Presentation.ActionCollection ApplyTabUserInput(
      string statePocketKey,
      System.Guid placeholderId,
      System.Guid tabId,
      string inputName,
      string newValue);
    Presentation.ActionCollection CancelTabUserInput(
      string statePocketKey,
      System.Guid placeholderId,
      System.Guid tabId,
      string inputName);
    /// <summary>
    /// The only operation that returns nothing, so a resize sends no ActionCollection back.
    /// </summary>
    void ResizePlaceholder(string statePocketKey, System.Guid placeholderId, bool compressed);
  }
}
