/*
 * Session authentication kinds, mapped to the strings "none" and "token" for WampSharp.
 */
namespace Pelvazo.Wamp.Authentication
{
  public enum AuthenticationMethod
  {
    None,
    Token
  }
}
