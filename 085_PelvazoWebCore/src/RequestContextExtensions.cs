/*
 * Typed reads and lazy creation of entries in the per-request Items store.
 */
namespace Pelvazo.Web.Core {
	public static class RequestContextExtensions {
		public static T GetItem<T>(this IRequestContext context, string key) where T : class =>
			context.Items.Contains(key) ? context.Items[key] as T : null;

		public static T GetOrAddItem<T>(this IRequestContext context, string key, System.Func<T> createItem) {
			// An entry of another type, or a null entry, is replaced by a newly created item.
			if (context.Items.Contains(key) && context.Items[key] is T result)
				return result;

			var item = createItem();
			context.Items[key] = item;
			return item;
		}
	}
}
