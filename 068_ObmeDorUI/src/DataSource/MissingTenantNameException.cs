/*
 * Exception type with no message or inner exception, created only through its parameterless
 * constructor.
 */
namespace ObmeDor.UI.DataSource;

public class MissingTenantNameException : Exception
{
	public MissingTenantNameException()
		: base() { }
}
