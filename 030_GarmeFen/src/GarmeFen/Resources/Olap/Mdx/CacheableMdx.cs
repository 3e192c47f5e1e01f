/*
 * Base class for cacheable MDX queries that wraps the MDX in a GUID-normalized string. CommandText
 * is the normalized text, and FixNormalizedString maps normalized values in results back.
 * Subclasses supply lookup, insertion and execution against the shared IQueryCache, and may widen
 * CacheKey beyond the command text.
 */
using System;
using Pelvazo.Attributes;
using Pelvazo.Olap.Adomd;
using Pelvazo.Utilities;

namespace GarmeFen.Resources.Olap.Mdx
{
	public abstract class CacheableMdx<TResult> : ICacheableMdx<TResult> where TResult : class
	{
		private readonly GuidNormalizedString _guidNormalizedMdx;

		protected CacheableMdx(string mdx, IQueryCache cache) : this(new GuidNormalizedString(mdx), cache)
		{
		}
		
		/// <summary>
		/// Only the normalized string is checked for null. A null cache is accepted and fails only
		/// when a subclass uses Cache.
		/// </summary>
		protected CacheableMdx(GuidNormalizedString guidNormalizedMdx, IQueryCache cache)
		{
			if (guidNormalizedMdx == null) throw new ArgumentNullException(nameof(guidNormalizedMdx));

			Cache = cache;
			_guidNormalizedMdx = guidNormalizedMdx;
		}

		public string CommandText => _guidNormalizedMdx.ToString();
		/// <summary>
		/// Subclasses extend or replace this key, for example with a format suffix or with
		/// parameterized text.
		/// </summary>
		public virtual string CacheKey => CommandText;

		protected string FixNormalizedString(string value)
		{
			return _guidNormalizedMdx.RevertGuids(value);
		}

		public abstract TResult GetResult(IAdomdQueryRunner queryRunner, string caller);

		protected IQueryCache Cache;
		public abstract TResult GetResultFromCache();

		public abstract void InsertIntoCache(TResult result);

		/// <summary>
		/// Equality and the hash compare only the normalized CommandText. Two queries with the same
		/// text but different CacheKey values, such as KPI queries with different formats, are
		/// therefore equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj.IfIs((CacheableMdx<TResult> key) => key.CommandText == CommandText);
		}

		public override int GetHashCode()
		{
			return CommandText.GetHashCode();
		}
	}
}
