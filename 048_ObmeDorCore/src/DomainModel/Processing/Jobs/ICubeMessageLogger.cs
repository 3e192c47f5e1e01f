/*
 * Declares recording a cube message together with its JobMessageType.
 */
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Processing.Jobs
{
    public interface ICubeMessageLogger
    {
        void AddMessage(string message, JobMessageType messageType);
    }
}
