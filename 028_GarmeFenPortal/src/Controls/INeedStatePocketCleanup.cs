/*
 * Marks a control whose state pocket is cleaned up when CleanUp is called.
 */
using System.Web;

namespace GarmeFen.Portal.Controls
{
  public interface INeedStatePocketCleanup
  {
    void CleanUp();
  }
}
