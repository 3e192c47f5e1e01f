/*
 * Extension methods let a producer inside an AsyncEnumerator yield every item of another sequence,
 * async or synchronous, in order, throwing OperationCanceledException once the enumerator's
 * cancellation token is signaled.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dasync.Collections;

namespace Pelvazo.Async
{
   public static class AsyncYieldExtensions
   {
      public static async Task ReturnManyAsync<T>( this AsyncEnumerator<T>.Yield @yield, IAsyncEnumerable<T> asyncEnumerable )
      {
         // The same token is passed to ForEachAsync, so fetching the next source item also stops
         // on cancellation, not only the yielding step.
         await asyncEnumerable.ForEachAsync(
            async item =>
            {
               @yield.CancellationToken.ThrowIfCancellationRequested();
               await @yield.ReturnAsync( item ).ConfigureAwait( continueOnCapturedContext: false );
            },
            cancellationToken: @yield.CancellationToken
            ).ConfigureAwait( continueOnCapturedContext: false );
      }

      public static async Task ReturnManyAsync<T>( this AsyncEnumerator<T>.Yield @yield, IEnumerable<T> asyncEnumerable )
      {
         foreach( var item in asyncEnumerable )
         {
            // Checked before each item, so a cancellation raised while the previous item was being
            // consumed stops the loop before another ReturnAsync.
            @yield.CancellationToken.ThrowIfCancellationRequested();
            await @yield.ReturnAsync( item ).ConfigureAwait( continueOnCapturedContext: false );
         }
      }
   }
}
