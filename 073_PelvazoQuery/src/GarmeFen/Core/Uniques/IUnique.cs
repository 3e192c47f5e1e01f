namespace GarmeFen.Core.Uniques
{
    /// <summary>
    /// Something identified by a Guid that a copy or import may give a new one.
    /// </summary>
    public interface IUnique
    {
        Guid Id { get; set; }
    }
}
