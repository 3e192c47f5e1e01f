/*
 * Wraps a Guid in the TypedGuid base as a GlobalGenerationId; New draws a random Guid.
 */
using System;
using Pelvazo.Primitives;

namespace ObmeDor.Core.Source
{
	public class GlobalGenerationId : TypedGuid
    {
		public static GlobalGenerationId New()
        {
            return new GlobalGenerationId(Guid.NewGuid());
        }

        public GlobalGenerationId(Guid value) : base(value)
        {
        }
    }
}
