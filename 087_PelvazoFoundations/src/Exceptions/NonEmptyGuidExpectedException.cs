using System;

namespace Pelvazo.Exceptions
{
    /// <summary>Thrown where a Guid must not be <see cref="Guid.Empty"/> and is.</summary>
    [Serializable]
    public class NonEmptyGuidExpectedException : Exception
    {
        public NonEmptyGuidExpectedException()
            : base("A non-empty Guid was expected.")
        {
        }
    }
}
