/*
 * Lists content by reflecting over the concrete type's public static ContentPath fields and
 * reading their values.
 */
using System.Collections.Generic;
using System.Linq;

namespace Pelvazo.Web.Core {
	public abstract class StaticContentListing : IContentListing {
		public IEnumerable<ContentPath> Content =>
			GetType().GetFields()
				.Where(f => f.IsStatic && f.FieldType == typeof(ContentPath))
				.Select(f => (ContentPath)f.GetValue(null));
	}
}
