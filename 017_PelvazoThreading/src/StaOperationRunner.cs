using System;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Pelvazo.Threading;

/// <summary>
/// Runs an operation on a new single-threaded-apartment thread (what XAML/WPF objects need; request
/// threads are MTA) and waits for it; an exception the operation throws is rethrown on the caller's
/// thread.
/// </summary>
public class StaOperationRunner
{
    public void RunInSta(Action operation)
    {
        ExceptionDispatchInfo failure = null;
        var thread = new Thread(() =>
        {
            try
            {
                operation();
            }
            catch (Exception e)
            {
                failure = ExceptionDispatchInfo.Capture(e);
            }
        });
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        thread.Join();
        failure?.Throw();
    }
}
