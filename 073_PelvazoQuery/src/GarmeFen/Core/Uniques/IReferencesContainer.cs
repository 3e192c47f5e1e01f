using System.Collections.Generic;

namespace GarmeFen.Core.Uniques
{
    /// <summary>
    /// Holds references to uniques, remapped when their targets get new ids.
    /// </summary>
    public interface IReferencesContainer
    {
        IEnumerable<IRemappableReference> RemappableReferences { get; }
    }
}
