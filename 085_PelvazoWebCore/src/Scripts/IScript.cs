/*
 * Describes a script with an id, its content, the names of its dependencies and a hash.
 */
using System.Collections.Generic;

namespace Pelvazo.Web.Core.Scripts
{
    public interface IScript
    {
        string Id { get; }
        string Content { get; }
        IEnumerable<string> Dependencies { get; }

        string Hash();
    }
}
