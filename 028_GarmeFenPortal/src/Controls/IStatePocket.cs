/*
 * Keyed object store with its key, an untyped indexer, a Mutex object, a session presence check,
 * and removal of one key or of everything.
 */
using Pelvazo.Collections;

namespace GarmeFen.Portal.Controls
{
  public interface IStatePocket
  {
    string StatePocketKey { get; }

    object this[string key] { get; set; }

    object Mutex { get; }

    bool ExistsInSession();

    void Remove(string key);

    void Clear();
  }
}
