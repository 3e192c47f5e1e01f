/*
 * Exception for a cube deploy that is not supported, carrying a KbId beside its message.
 */
using System;

namespace ObmeDor.Core.Cube;

public class DeployToCubeNotSupportedException : Exception
{
    public DeployToCubeNotSupportedException(string message, string kbId) : base(message)
    {
        KbId = kbId;
    }

    public string KbId { get; }
}
