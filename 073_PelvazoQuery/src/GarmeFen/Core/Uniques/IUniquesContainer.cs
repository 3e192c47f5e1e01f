using System.Collections.Generic;

namespace GarmeFen.Core.Uniques
{
    /// <summary>
    /// Holds uniques whose ids are renewed when the holder is copied.
    /// </summary>
    public interface IUniquesContainer
    {
        IEnumerable<IUnique> Uniques { get; }
    }
}
