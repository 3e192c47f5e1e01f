/*
 * Runs async operations through a Polly circuit breaker chosen by a string key, so repeated
 * failures under one key stop calls for that key only. Each policy is created on first use of its
 * key and kept for the life of this single instance.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Polly;
using Polly.CircuitBreaker;

namespace ObmeDor.UI.NuGet
{
    [SingleInstance(As = new[] { typeof(IKeyedCircuitBreaker) })]
    public class KeyedCircuitBreaker : IKeyedCircuitBreaker
    {
        private readonly ConcurrentDictionary<string, AsyncCircuitBreakerPolicy> _breakerPolicies =
            new ConcurrentDictionary<string, AsyncCircuitBreakerPolicy>();

        public Task<T> ExecuteAsync<T>(string key, Func<CancellationToken, Task<T>> func, CancellationToken cancellationToken)
        {
            // Under a race, the factory may run twice for a new key, but ConcurrentDictionary
            // keeps one policy, so every caller shares its failure count.
            var policy = _breakerPolicies.GetOrAdd(key, CircuitBreakerFactory);
            return policy.ExecuteAsync(func, cancellationToken);
        }

        // Every exception counts. After 3 consecutive failures the circuit opens for one minute,
        // and calls in that window throw without invoking the function.
        private static AsyncCircuitBreakerPolicy CircuitBreakerFactory(string key) =>
            Policy.Handle<Exception>(e => true).CircuitBreakerAsync(exceptionsAllowedBeforeBreaking: 3, durationOfBreak: TimeSpan.FromMinutes(1));
    }
}
