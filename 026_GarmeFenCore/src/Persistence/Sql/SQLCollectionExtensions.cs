/*
 * Turns a sequence into a LINQ to SQL EntitySet. The two-type overload first projects each element
 * through the transform, then reuses the one-type overload.
 */
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;

namespace GarmeFen.Core.Persistence.Sql
{
	public static class SqlCollectionExtensions
	{
		public static EntitySet<TEntity> ToEntitySet<TEntity>(this IEnumerable<TEntity> source) where TEntity : class
		{
			var entitySet = new EntitySet<TEntity>();
			entitySet.SetSource(source);
			return entitySet;
		}

		public static EntitySet<TEntity> ToEntitySet<TSource, TEntity>(this IEnumerable<TSource> source, System.Func<TSource, TEntity> transform) where TEntity : class
		{
			return source.Select(transform).ToEntitySet();
		}
	}
}
