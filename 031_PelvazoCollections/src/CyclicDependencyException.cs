using System;

namespace Pelvazo.Collections
{
    /// <summary>
    /// Thrown when items that must be ordered by their dependencies depend on each other in a cycle.
    /// </summary>
    public class CyclicDependencyException : Exception
    {
        public CyclicDependencyException()
            : base("A cyclic dependency was found.")
        {
        }
    }
}
