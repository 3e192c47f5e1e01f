/*
 * Checks whether a name is valid, and produces a valid name from the one given.
 */
namespace ObmeDor.Core.DomainModel.Validation;

public interface INameChecker
{
    bool IsNameValid( string name );
    string GetValidName( string name );
}
