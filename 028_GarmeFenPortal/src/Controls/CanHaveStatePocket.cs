/*
 * ICanHasStatePocket extends IProvidesStatePocketKeys. A control whose state pocket is initialized
 * by key must therefore also supply and remove its children's pocket keys.
 */
using System.Web.UI;

namespace GarmeFen.Portal.Controls
{
  public interface ICanHasStatePocket : IProvidesStatePocketKeys
  {
    void InitializeStatePocket(
      string statePocketKey);
  }

  public interface IProvidesStatePocketKeys
  {
    string GetChildStatePocketKey(Control child);

    void RemoveChildStatePocket(string childId);
  }
}
