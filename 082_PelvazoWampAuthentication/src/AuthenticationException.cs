/*
 * Exception for authentication failures; the router factory rethrows it as a WAMP error.
 */
using System;

namespace Pelvazo.Wamp.Authentication
{
  public class AuthenticationException : Exception
  {
    public AuthenticationException(string message) : base(message)
    {
    }
  }
}
