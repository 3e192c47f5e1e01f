/*
 * Exceptions for bad or expired tokens, plus a payload carrying its expiry.
 */
using System;

namespace GarmeFen.Core;

public class InvalidTokenException : Exception;
public class TokenExpiredException : Exception;

[Serializable]
class EncryptedToken<T>
{
    public required DateTime Expires { get; set; }
    public required T Data { get; set; }
}
