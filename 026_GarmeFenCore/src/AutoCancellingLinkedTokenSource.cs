/*
 * Wraps a token source linked to a caller's token, so Token is cancelled when either the outer
 * token or this object cancels.
 */
using System;
using System.Threading;

namespace GarmeFen.Core
{
    public class AutoCancellingLinkedTokenSource : IDisposable
    {
        private readonly CancellationTokenSource _linkedTokenSource;

        public AutoCancellingLinkedTokenSource(CancellationToken cancellationToken)
        {
            _linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        }

        public CancellationToken Token
        {
            get { return _linkedTokenSource.Token; }
        }

        public void Cancel()
        {
            _linkedTokenSource.Cancel();
        }

        public void Dispose()
        {
            // Cancelling before disposal signals every listener on Token when the scope ends,
            // while the outer token itself stays uncancelled.
            Cancel();
            _linkedTokenSource.Dispose();
        }
    }
}
