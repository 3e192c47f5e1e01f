/*
 * Exception type that adds no members to those it inherits from Exception.
 */
using System;

namespace ObmeDor.Warehouse
{
    public class EmptyAliasNotPermittedException : Exception
    {
    }
}
