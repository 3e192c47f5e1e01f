/*
 * Guid wrapper type; New makes a fresh random id, and the constructor wraps an existing value.
 */
using System;
using Pelvazo.Primitives;

namespace ObmeDor.Core.Source {
	
	public class TablesGenerationId : TypedGuid {
		
		public static TablesGenerationId New() => new(Guid.NewGuid());

		public TablesGenerationId(Guid value) : base(value) { }
		
	}
}
