namespace GarmeFen.Portal.Printing.Phantom
{
    /// <summary>
    /// Defines services for creating a type implementing <see cref="IPhantomApp"/>.
    /// </summary>
    public interface IPhantomAppFactory<out T>
        where T : IPhantomApp
    {
        /// <summary>
        /// Creates and returns a new type implementing <see cref="IPhantomApp"/>.
        /// </summary>
        T Create();
    }
}
