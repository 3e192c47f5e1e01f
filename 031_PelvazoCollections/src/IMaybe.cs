/*
 * Lets code check and read a maybe's value without knowing its type argument.
 */
using System;

namespace Pelvazo.Collections
{
    internal interface IMaybe
    {
        bool HasValue { get; }
        object? Value { get; }
        Type T { get;  }
    }
}
