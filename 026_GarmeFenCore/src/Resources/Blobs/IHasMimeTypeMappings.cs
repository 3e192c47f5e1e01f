/*
 * Contract for a source that yields a sequence of MimeTypeMapping values.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.Resources.Blobs
{
	public interface IHasMimeTypeMappings
	{
		IEnumerable<MimeTypeMapping> GetMappings();
	}
}
