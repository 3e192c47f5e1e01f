/*
 * Collects messages from any thread into one list, locking on that list both when adding and when
 * reading. Messages returns a copy taken under the lock, so callers can enumerate it while others
 * keep adding.
 */
using ObmeDor.Core.DomainModel.Processing.Jobs;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Processing.Loader
{
    internal class CubeMessageLogger: ICubeMessageLogger, ICubeMessageProvider
    {
        private readonly List<CubeMessage> _messages = new List<CubeMessage>();

        public IReadOnlyList<CubeMessage> Messages
        {
            get
            {
                lock (_messages)
                {
                    return _messages.ToList();
                }
            }
        }

        public void AddMessage(string message, JobMessageType jobMessageType)
        {
            lock (_messages)
            {
                _messages.Add(new CubeMessage(jobMessageType, message));
            }
        }
    }
}
