/*
 * Gathers ResourcePool settings through chained calls and passes them all to the pool's internal
 * constructor in Build, which is where every value is checked. Defaults are 2 to 7 pooled items,
 * InstantDisposalStrategy, a new Delayer, and no creation or idle-cleanup delay.
 */
namespace Pelvazo.Pooling
{
  using System;

  using Pelvazo.Utilities;

  public static class ResourcePoolBuilder
  {
    public static ResourcePoolBuilder<T> ResourcePool<T>()
    {
      return new ResourcePoolBuilder<T>();
    }
  }

  public class ResourcePoolBuilder<T>
  {
    /// <summary>
    /// With a minimum of 2 the pool constructor creates two resources up front, since it only
    /// pre-fills when the minimum is above 1.
    /// </summary>
    private int _minPooledItems = 2;
    private int _maxPooledItems = 7;

    private IDisposalStrategy _disposalStrategy;
    private TimeSpan? _creationDelay;
    private TimeSpan? _idleCleanupDelay;
    private IDelayer _delayer;

    internal ResourcePoolBuilder()
    {
      _disposalStrategy = new InstantDisposalStrategy();
      _delayer = new Delayer();
    }

    public ResourcePoolBuilder<T> WithDisposalStrategy(IDisposalStrategy disposalStrategy)
    {
      _disposalStrategy = disposalStrategy;
      return this;
    }

    public ResourcePoolBuilder<T> WithMinimumPooledItems(int minimumPooledItems)
    {
      _minPooledItems = minimumPooledItems;
      return this;
    }

    public ResourcePoolBuilder<T> WithMaximumPooledItems(int maximumPooledItems)
    {
      _maxPooledItems = maximumPooledItems;
      return this;
    }

    /// <summary>
    /// Takes milliseconds. The pool constructor rejects any delay over 500 ms, so a value such as
    /// 600 fails only when Build runs.
    /// </summary>
    public ResourcePoolBuilder<T> WithCreationDelay(int creationDelayMilliseconds)
    {
      _creationDelay = TimeSpan.FromMilliseconds(creationDelayMilliseconds);
      return this;
    }
    public ResourcePoolBuilder<T> WithCreationDelay(TimeSpan creationDelay)
    {
      _creationDelay = creationDelay;
      return this;
    }

    /// <summary>
    /// Takes seconds, not milliseconds: 30 becomes a 30-second delay. Negative values fail in the
    /// pool constructor.
    /// </summary>
    public ResourcePoolBuilder<T> WithIdleCleanupDelay(int idleCleanupDelaySeconds)
    {
      _idleCleanupDelay = TimeSpan.FromSeconds(idleCleanupDelaySeconds);
      return this;
    }

    public ResourcePoolBuilder<T> WithIdleCleanupDelay(TimeSpan idleCleanupDelay)
    {
      _idleCleanupDelay = idleCleanupDelay;
      return this;
    }

    public ResourcePoolBuilder<T> UsingCustomDelayer(IDelayer delayer)
    {
      _delayer = delayer;
      return this;
    }

    public ResourcePool<T> Build(ResourcePool<T>.ResourceCreationDelegate resourceFactory,
      ResourcePool<T>.ResourceValidationDelegate validator)
    {
      return new(resourceFactory, validator, _disposalStrategy, _minPooledItems, _maxPooledItems, _creationDelay, _idleCleanupDelay, _delayer);
    }
  }
}
