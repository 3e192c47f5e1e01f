using System;
using System.Data.Linq;

namespace GarmeFen.Core.Persistence;

public interface IDataContextProvider : IDisposable
{
    /// <summary>
    /// Note that this context might be a singleton DataContext or a scoped DataContext.
    /// This will not produce a new DataContext if one doesn't exist, or if multiple scopes within persistence nest.
    /// </summary>
    DataContext Context { get; }
}
