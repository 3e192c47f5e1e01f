namespace GarmeFen.Core;

/// <summary>
/// Makes a new random token.
/// </summary>
public interface ISecureTokenGenerator
{
    string NewToken();
}
