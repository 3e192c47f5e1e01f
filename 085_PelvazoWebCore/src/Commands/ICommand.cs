/*
 * A synchronous command with an Execute and a matching Revert.
 */
namespace Pelvazo.Web.Core.Commands 
{
    public interface ICommand : ICommandBase
    {
        void Execute();
        void Revert();
    }
}
