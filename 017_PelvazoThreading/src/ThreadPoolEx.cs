/*
 * Queues actions to the thread pool after letting subscribers to QueueUserWorkCustomWrapper
 * replace each action. The generic overloads bind their arguments into a closure and take the same
 * path.
 */
using System;
using System.Threading;

namespace Pelvazo.Threading;

public static class ThreadPoolEx {
    public static event QueueUserWorkCustomWrapper? QueueUserWorkCustomWrapper;
        
    public static bool QueueUserWorkItem(this Action workItem) {
        // Handlers receive workItem by reference, so whatever action they leave in it is the one
        // that gets queued.
        QueueUserWorkCustomWrapper?.Invoke(ref workItem);
        return ThreadPool.QueueUserWorkItem(_ => workItem());
    }        
        
    public static bool QueueUserWorkItem<T>(this Action<T> workItem, T arg) {
        return QueueUserWorkItem(() => workItem(arg));
    }     
        
    public static bool QueueUserWorkItem<T1, T2>(this Action<T1, T2> workItem, T1 arg1, T2 arg2) {
        return QueueUserWorkItem(() => workItem(arg1, arg2));
    }

}
