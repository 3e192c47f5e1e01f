namespace GarmeFen.Core.Uniques
{
    /// <summary>
    /// A reference to a unique by id; when the target is given a new id the reference is remapped to it.
    /// </summary>
    public interface IRemappableReference
    {
        Guid TargetId { get; }

        void Remap(Guid newId);
    }
}
