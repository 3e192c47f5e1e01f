/*
 * Describes the JSON reply of a phantom script: the result, the echoed coherence id, messages, and
 * errors with their traces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace GarmeFen.Portal.Printing.Phantom
{
    public record PhantomOutput<T>
    {
        [JsonProperty("result")]
        public T Result { get; set; }

        /// <summary>
        /// This property has no JsonProperty attribute. Newtonsoft's default name matching ignores
        /// case, so a coherenceId key still binds to it.
        /// </summary>
        public Guid CoherenceId { get; set; }

        [JsonProperty("messages")]
        public IEnumerable<string> Messages { get; set; } = Enumerable.Empty<string>();

        [JsonProperty("errors")]
        public IEnumerable<PhantomError> Errors { get; set; } = Enumerable.Empty<PhantomError>();
    }

    public record PhantomError
    {
        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("trace")]
        public IEnumerable<PhantomTrace> Trace { get; set; } = Enumerable.Empty<PhantomTrace>();
    }

    public record PhantomTrace
    {
        [JsonProperty("line")]
        public int Line { get; set; }

        [JsonProperty("function")]
        public string Function { get; set; }
    }
}
