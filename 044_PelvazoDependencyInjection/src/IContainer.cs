namespace Pelvazo.DependencyInjection
{
    /// <summary>
    /// The root scope Build returns; disposing it disposes the whole container.
    /// </summary>
    public interface IContainer : ILifetimeScope
    {
    }
}
