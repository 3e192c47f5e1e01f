/*
 * Exception thrown by TimeoutExtensions when a task does not finish within its time limit.
 */
using System;

namespace Pelvazo.Threading;

public class TaskTimedOutException : Exception {
    public TaskTimedOutException() {}
}
