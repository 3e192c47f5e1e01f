namespace Pelvazo.Pooling
{
  using Serilog;

  using System;
  using System.Collections.Concurrent;
  using System.Threading;
  using System.Threading.Tasks;

  using Pelvazo.Threading;
  using Pelvazo.Utilities;

  /// <summary>
  /// A pool of resources that are loaned to the user. This allows effecient use of creation and deletion.
  /// Note that best practice of usage is that a context should last as short a timespan as possible.
  /// It should be used for a single synchronous atomic operation only. 
  /// The mechanism for re-use requires disposal of the resource before a new resource
  /// context can be added to the queue, so that the context is available for other threads in the interim.
  /// </summary>
  public class ResourcePool<T> : IResourcePool<T>
  {
    /// <summary>
    /// Factory for new resources. If it throws during a loan, the reserved count is released and
    /// the exception reaches the caller of GetResourceContext.
    /// </summary>
    public delegate T ResourceCreationDelegate();
    /// <summary>
    /// Runs on every take from the idle collection and on every return. An exception from it counts
    /// as invalid and is logged.
    /// </summary>
    public delegate bool ResourceValidationDelegate(T resource);

    /// <summary>
    /// Holds only idle resources. Loaned resources are tracked only through _resourceCount.
    /// </summary>
    private readonly BlockingCollection<T> _pool = new BlockingCollection<T>();
    private readonly object _poolLock = new object();
    private readonly TimeSpan? _creationDelay;
    private readonly ResourceCreationDelegate _resourceCreationFactory;
    private readonly ResourceValidationDelegate _resourceValidator;
    private readonly IDisposalStrategy _disposalStrategy;
    private readonly IDelayer _delayer;

    private CancellationTokenSource? _idleCleanupCancellationTokenSource;

    private bool _isDisposed;
    /// <summary>
    /// Total of idle plus loaned resources. Every change to it happens under _poolLock.
    /// </summary>
    private int _resourceCount;

    private DateTime _lastCreationTime = DateTime.MinValue;

    /// <summary>
    /// The amount of time to allow a pooled resource to idle before cleaning it up. 
    /// If you provide a value, the Resource pool will periodically check for idle items 
    /// and clear them leaving only the minimum.
    /// Null or unavailable to disable idle cleanups.
    /// </summary>
    public TimeSpan? IdleCleanupDelay { get; set; }

    /// <summary>
    /// The minimum pool items desired before creation. These are always created at instantiation.
    /// Note that they will not be disposed via the DisposalStrategy
    /// </summary>
    public int MinPooledItems { get; private set; }

    /// <summary>
    /// The maximimum desired resource limit.
    /// Prevents unlimited creation.
    /// </summary>
    public int MaxPooledItems { get; private set; }

    /// <summary>
    /// The amount of resources created
    /// </summary>
    public int ResourceCount
    {
      get { return _resourceCount; }
    }

    internal ResourcePool(
      ResourceCreationDelegate resourceFactory,
      ResourceValidationDelegate validator,
      IDisposalStrategy disposalStrategy,
      int minPooledItems,
      int maxPooledItems,
      TimeSpan? creationDelay,
      TimeSpan? idleCleanupDelay,
      IDelayer delayer)
    {
      if (resourceFactory == null)
      {
        throw new ArgumentNullException(nameof(resourceFactory));
      }
      if (validator == null)
      {
        throw new ArgumentNullException(nameof(validator));
      }
      if (minPooledItems < 0)
      {
        throw new ArgumentOutOfRangeException(nameof(minPooledItems));
      }
      if (maxPooledItems < 1)
      {
        throw new ArgumentOutOfRangeException(nameof(maxPooledItems));
      }
      if (maxPooledItems < minPooledItems)
      {
        throw new ArgumentException(message: "max items must not be less than min items", paramName: nameof(maxPooledItems));
      }
      // A null delay passes, because a lifted comparison with null is false. The same holds for
      // the idle cleanup check below, where null disables cleanup.
      if (creationDelay > TimeSpan.FromMilliseconds(500))
      {
        throw new ArgumentException(
          "This algorithm needs a rethink before you do this. First in will be punished by a creation delay while second in will get a newly released resource. That is to say the current algorithm may return resources out of order with a large delay to one thread.");

      }
      if (idleCleanupDelay < TimeSpan.FromSeconds(0))
      {
        throw new ArgumentOutOfRangeException("idleCleanupDelay", "timeouts must be a positive number");
      }

      _resourceCreationFactory = resourceFactory;
      _resourceValidator = validator;

      _disposalStrategy = disposalStrategy;
      MinPooledItems = minPooledItems;
      MaxPooledItems = maxPooledItems;
      _creationDelay = creationDelay;
      IdleCleanupDelay = idleCleanupDelay;
      _delayer = delayer;
      // Each pre-created item reserves its count and goes straight into the idle collection. A
      // failed creation releases its reservation and is not retried.
      if (MinPooledItems > 1)
      {
        // Ensure we attempt to keep the min size resources populated
        AttemptCreateNewForPool(MinPooledItems);
      }
    }


    /// <summary>
    /// Get a resource context. This is what you actually grab to do the operation.
    /// Loans out the resource context, ensuring it's dispose. 
    /// Subsequent gets will validate and gather new connections until they
    /// reach the required minimum pool  level.
    /// NOTE! *For best results*, always return a connection promptly by using
    /// a using( ) statement.
    /// </summary>
    public IPooledResourceContext<T> GetResourceContext()
    {
      ThrowIfDisposed();
      T resource;
      var oldPriority = Thread.CurrentThread.Priority;
      var exitLoop = false;
      while (!exitLoop)
      {
        // Creates instead of waiting whenever nothing is idle or fewer than MinPooledItems exist.
        // Creation is refused only at MaxPooledItems, and then the loop sleeps and tries again.
        if (NoIdleResources() || BelowMinimum())
        {
          exitLoop = AttemptCreateNewForLoan(out resource);
          if (exitLoop)
          {
            return new PooledResourceContext<T>(resource, ReturnToPool, DisposeResource);
          }
        }
        else
        {
          // for custom implementations, take could throw. We pass that back to the user
          if (_pool.TryTake(out resource, 0))
          {
            // An invalid idle resource gives up its count and is disposed, so a later pass may
            // create a replacement.
            if (ValidResource(resource))
            {
              Thread.CurrentThread.Priority = oldPriority;
              return new PooledResourceContext<T>(resource, ReturnToPool, DisposeResource);
            }
            else
            {
              // remove from pool, dispose 
              // create new connection
              DropLoanedResourceFromPool(resource);
            }
          }
        }

        // busy? 
        Thread.Sleep(millisecondsTimeout: 100);
      }

      // if we get to here, we could not create any new connections and somehow the conn queue was empty? 
      // this would occur if the last time we required the new connection, the first one surpassed us and took it,
      // and we can't create a new one because we've reached the max.
      return new PooledResourceContext<T>(_resourceCreationFactory(), ReturnToPool, DisposeResource);
    }

    private void ThrowIfDisposed()
    {
      if (_isDisposed)
      {
        throw new ObjectDisposedException(nameof(ResourcePool<T>));
      }
    }

    /// <summary>
    /// Returns a loaned resource to the pool. Do not call this directly. Use a using statement with the loan or call Dispose on the lease.
    /// Once the pool is disposed it throws ObjectDisposedException, on which the lease disposes the resource instead.
    /// </summary>
    private void ReturnToPool(T resource)
    {
      ThrowIfDisposed();
      // The lock keeps validation and Add from interleaving with the idle cleanup trimming the
      // collection.
      using (PelvazoLock.Lock(_poolLock))
      {
        if (_resourceCount > MaxPooledItems)
        {
          Log.Warning("Overflow in ResourcePool<{Type}>", typeof(T).Name);
        }
        // A returned resource is validated again. An invalid one frees its slot instead of going
        // back to the idle collection.
        if (ValidResource(resource))
        {
          _pool.Add(resource); //add to the bag before the semaphore      
          // Every accepted return restarts the idle cleanup timer.
          SignalItemAddedToPool();
        }
        else
        {
          DropLoanedResourceFromPool(resource);
        }
      }
    }


    ~ResourcePool()
    {
      // Passes false, so the finalizer only sets the flag and never disposes idle resources.
      Dispose(false);
    }

    public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }

    /// <summary>
    /// Dispose the pool AND all active objects. Be careful it will throw unhanded exceptions from resources for which you don't catch a LoanResourceDisposed exception.
    /// Automatically called from finalizer.
    /// </summary>
    /// <param name="disposeManagedResources"></param>
    protected virtual void Dispose(bool disposeManagedResources)
    {
      if (!_isDisposed)
      {
        if (disposeManagedResources)
        {
          _idleCleanupCancellationTokenSource?.Dispose();
          // This could conceivably remain a resource leak:
          // TryTake could theoretically get called during how this executes, but probably this is the last
          // thing that'd be called, so its not likely to need to handle all of those rare situations.
          try
          {
            // Only idle resources are reachable here. Exceptions while draining are swallowed so
            // Dispose completes.
            while (_pool.TryTake(out var resource))
            {
              DisposeResource(resource);
            }
          }
          catch (Exception)
          {
          }
        }

        _isDisposed = true;
      }
    }


    /// <summary>
    /// After the delay, trims idle resources down to MinPooledItems and lowers _resourceCount for
    /// each one. Example: with min 2 and 5 idle, 3 are disposed and the count drops by 3.
    /// </summary>
    private async Task CreateIdleCleanupTask(CancellationToken cancellationToken, TimeSpan idleCleanupDelay)
    {
      // trigger after delay
      await _delayer.Delay(idleCleanupDelay, cancellationToken).ConfigureAwait(false);

      using (PelvazoLock.Lock(_poolLock))
      {
        // note, re-evaluating count on each loop, as we are in a thread-safe lock
        while (_pool.Count > MinPooledItems)
        {
          // A newer timer start cancels this token, which stops the trim partway and keeps the
          // remaining items.
          cancellationToken.ThrowIfCancellationRequested();
          if (_pool.TryTake(out var resource))
          {
            Interlocked.Decrement(ref _resourceCount);
            DisposeResource(resource);
          }
        }
      }
    }

    private void StartIdleCleanupTask()
    {
      if (!IdleCleanupDelay.HasValue)
      {
        return;
      }
      // Cancelling the previous source resets the timer, so a trim happens only after
      // IdleCleanupDelay passes without a return.
      _idleCleanupCancellationTokenSource?.Cancel();
      _idleCleanupCancellationTokenSource = new CancellationTokenSource();
      var cancellationToken = _idleCleanupCancellationTokenSource.Token;
      Task.Run(() => CreateIdleCleanupTask(cancellationToken, IdleCleanupDelay.Value), cancellationToken);
    }

    private void SignalItemAddedToPool()
    {
      using (PelvazoLock.Lock(_poolLock))
      {
        // basically if someone has added a connection and we've enabled cleanups, let's trigger one.
        // Only start it in the first place if there's already items in the pool, and they've 
        // just added something new. Basically this will start the timer and only then
        // after the idle timeout, it will start to ready for cleanup.
        StartIdleCleanupTask();
      }
    }

    /// <summary>
    /// The count can be stale once the lock is released. GetResourceContext tolerates this by using
    /// a zero-timeout TryTake and retrying.
    /// </summary>
    private bool NoIdleResources()
    {
      using (PelvazoLock.Lock(_poolLock))
      {
        if (_pool.Count == 0)
        {
          return true;
        }
      }

      return false;
    }

    private bool BelowMinimum()
    {
      using (PelvazoLock.Lock(_poolLock))
      {
        return _resourceCount < MinPooledItems;
      }
    }

    /// <summary>
    /// Called only from the constructor, where MinPooledItems &lt;= MaxPooledItems lets each
    /// reservation succeed.
    /// </summary>
    private void AttemptCreateNewForPool(int number)
    {
      var i = 0;
      while (i < number)
      {
        if (ReserveCreationSpot())
        {
          Interlocked.Increment(ref i);
          try
          {
            _pool.Add(_resourceCreationFactory()); //add to the bag before the semaphore            
          }
          catch
          {
            UnreserveCreationSpot();
          }
        }
      }
    }

    /// <summary>
    /// On success the count is already reserved. The resource goes to the caller, not to the idle
    /// collection.
    /// </summary>
    private bool AttemptCreateNewForLoan(out T resource)
    {
      resource = default!;
      if (ReserveCreationSpot())
      {
        try
        {
          resource = _resourceCreationFactory();
        }
        catch
        {
          UnreserveCreationSpot();
          throw;
        }

        return true;
      }

      return false;
    }

    /// <summary>
    /// The check and the increment share one lock, so concurrent callers never push _resourceCount
    /// past MaxPooledItems.
    /// </summary>
    private bool ReserveCreationSpot()
    {
      using (PelvazoLock.Lock(_poolLock))
      {
        if (_resourceCount < MaxPooledItems)
        {
          EnsureCreationDelayTimeExpired();
          _lastCreationTime = DateTime.Now;
          Interlocked.Increment(ref _resourceCount);
          return true;
        }
      }

      return false;
    }

    private void EnsureCreationDelayTimeExpired()
    {
      var timeSinceLastCreation = DateTime.Now - _lastCreationTime;
      if (_creationDelay.HasValue)
      {
        if (timeSinceLastCreation < _creationDelay)
        {
          _delayer.Delay(_creationDelay.Value - timeSinceLastCreation, CancellationToken.None).Wait();
        }
      }
    }

    private void UnreserveCreationSpot()
    {
      // release the count previously reserved
      using (PelvazoLock.Lock(_poolLock))
      {
        Interlocked.Decrement(ref _resourceCount);
      }
    }

    /// <summary>
    /// Only for resources already counted: it releases the count, then disposes.
    /// </summary>
    private void DropLoanedResourceFromPool(T resource)
    {
      UnreserveCreationSpot();
      DisposeResource(resource);
    }

    private bool ValidResource(T resource)
    {
      try
      {
        if (_resourceValidator(resource))
        {
          return true;
        }
      }
      catch (Exception exc)
      {
        Log.Warning(exc, "Error validating {ResourceType} pool resource", typeof(T).Name);
        // just swallow it, we asked the user to do this. 
      }

      return false;
    }

    /// <summary>
    /// IDisposable wins when a resource implements both interfaces. Async disposal is
    /// fire-and-forget, so its failures are not observed here. Other types are left as they are.
    /// </summary>
    internal void DisposeResource(T resource)
    {
      switch (resource)
      {
        case IDisposable disposable:
          _disposalStrategy.DisposeResource(disposable);
          break;
        case IAsyncDisposable asyncDisposable:
          _ = Task.Run(async () => await asyncDisposable.DisposeAsync().ConfigureAwait(false));
          break;
      }
    }
  }
}
