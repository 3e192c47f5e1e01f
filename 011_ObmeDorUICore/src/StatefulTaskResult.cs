/*
 * Final outcome of a job progress task run: success, error or canceled.
 */
namespace ObmeDor.UICore;

public enum StatefulTaskResult
{
    Success,
    Error,
    Canceled
}
