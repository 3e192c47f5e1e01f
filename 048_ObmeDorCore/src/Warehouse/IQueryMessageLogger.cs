/*
 * Accepts text messages one at a time through AddMessage.
 */
namespace ObmeDor.Core.Warehouse;

public interface IQueryMessageLogger
{
    void AddMessage(string message);
}
