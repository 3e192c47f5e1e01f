/*
 * Raised by the repository when a resource an operation needs cannot be found.
 */
using System;

namespace ObmeDor.UI.Resources.Repository
{
    public class ObjectDoesNotExistsException : InvalidOperationException
    {
    }
}
