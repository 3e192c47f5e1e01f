/*
 * Base control contract: a settable Id, a read-only client id, and state pocket setup and
 * clearing.
 */
using System.Web.UI;
using Pelvazo.Utilities;

namespace GarmeFen.Portal.Controls
{
  public interface IBaseControl
  {
    void ClearStatePocket();

    void InitializeStatePocket(string statePocketKey);

    string Id { get; set; }

    string ClientId { get; }
  }
}
