/*
 * Left outer join for IQueryable built from expression trees: GroupJoin pairs each outer item with
 * its matching inner items, and SelectMany over DefaultIfEmpty emits one row per match, or one row
 * with default TInner when none match. For example, outer A matching x and y gives (A,x) and
 * (A,y), and an unmatched B gives (B,default).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace GarmeFen.Core.Persistence.Sql
{
	public static class QueryableExtensions
	{
		private class GroupJoin<TOuter,TInner>
		{
			public TOuter Outer { get; set; } = default!;
			public IEnumerable<TInner> Inner { get; set; } = default!;
		}

		public static IQueryable<TResult> LeftOuterJoin<TOuter, TInner, TKey, TResult>(
			this IQueryable<TOuter> outerQuery,
			IQueryable<TInner> innerQuery,
			Expression<Func<TOuter, TKey>> outerKeySelector,
			Expression<Func<TInner, TKey>> innerKeySelector,
			Expression<Func<TOuter, TInner, TResult>> resultSelector)
		{
			var oParam = Expression.Parameter (typeof (GroupJoin<TOuter,TInner>));
			var iParam = Expression.Parameter (typeof (TInner));
			var groupOProp = Expression.Property (oParam, "Outer");
			// Rewraps resultSelector to take the GroupJoin holder and read its Outer property,
			// since SelectMany passes the holder, not the outer item, to the selector.
			var resultsSelector = Expression.Lambda<Func<GroupJoin<TOuter,TInner>, TInner, TResult>>(
				Expression.Invoke (resultSelector, groupOProp, iParam), 
					oParam, iParam);
			var outerParam = Expression.Parameter(typeof(TOuter), "outer");
			var innerParam = Expression.Parameter(typeof(IEnumerable<TInner>), "inner");
			return outerQuery.GroupJoin(innerQuery,
					outerKeySelector,
					innerKeySelector,
					Expression.Lambda<Func<TOuter, IEnumerable<TInner>, GroupJoin<TOuter,TInner>>>(
						Expression.MemberInit(Expression.New(typeof (GroupJoin<TOuter, TInner>)), 
							Expression.Bind(typeof (GroupJoin<TOuter, TInner>).GetMethod ("set_Outer", new [] {typeof (TOuter)}), outerParam), 
							Expression.Bind(typeof (GroupJoin<TOuter, TInner>).GetMethod ("set_Inner", new [] {typeof (IEnumerable<TInner>)}), innerParam)), 
							outerParam, innerParam))
				.SelectMany(r => r.Inner.DefaultIfEmpty(), resultsSelector);
		}
	}
}
