/*
 * Supplies the execution timeout as a TimeSpan.
 */
using System;

namespace Pelvazo.Web.Core
{
    public interface IRequestTimeoutProvider
    {
        TimeSpan ExecutionTimeout();
    }
}
