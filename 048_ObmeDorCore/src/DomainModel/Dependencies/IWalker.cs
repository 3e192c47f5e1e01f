/*
 * Walks a set of nodes with a caller-supplied action and also exposes those nodes as a read-only
 * list.
 */
using System;
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Dependencies;

public interface IWalker<out T> 
{
    void Iterate(Action<T> action);
    IReadOnlyList<T> Nodes { get; }
}
