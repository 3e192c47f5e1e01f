/*
 * Contract for objects that can recheck and report their connection state.
 */
namespace ObmeDor.Core.DomainModel
{
    public interface IConnectable
    {
        void RefreshConnectionStatus();

        bool WasLastConnectionAttemptSuccessful { get; }
        bool IsConnectionStatusFresh { get; }
    }
}
