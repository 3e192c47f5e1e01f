/*
 * A dotted path key such as "A.B.C", kept as both the joined string and its segments. Equality and
 * hashing use the joined string. IsParentOf, IsSubsetOf and GetRelativeKey compare segment
 * prefixes. ParseExpression builds a key from a property-access lambda such as x => x.A.B.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Linq.Expressions;
using Pelvazo.Text;

namespace GarmeFen.Presentation.PivotTables.Styling
{
	public class QualifiedNameKey
	{
		private readonly string _value;
		private readonly string[] _members;
		private const string NotPropertyExpression = "Expression '{0}' do not refers to properties.";

		public QualifiedNameKey(string key)
		{
			_members = key.Split('.').ToArray();
			_value = key;
		}

		public QualifiedNameKey(string[] members)
		{
			_members = members;
			_value = string.Join(".", members);
		}

		public string Value
		{
			get { return _value; }
		}

		public IEnumerable<string> Members
		{
			get { return _members; }
		}

		public bool IsParentOf(QualifiedNameKey key)
		{
			// This is a strict segment prefix: "A" is a parent of "A.B" but not of "A" or "AB.C".
			return key._members.Length > _members.Length && _members.SequenceEqual(key._members.Take(_members.Length));
		}

		public bool IsSubsetOf(QualifiedNameKey key)
		{
			return key.IsParentOf(this);
		}

		public override int GetHashCode()
		{
			return Value.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			var key = obj as QualifiedNameKey;
			return key != null && key.Value.Equals(Value);
		}

		public override string ToString()
		{
			return Value;
		}

		public QualifiedNameKey GetRelativeKey(QualifiedNameKey parentKey)
		{
			if (IsSubsetOf(parentKey))
			{
				// Drops the parent's segments. For example, "A.B.C" relative to "A" gives "B.C",
				// and a key that is not a descendant gets null.
				return new QualifiedNameKey(_members.Skip(parentKey._members.Length).ToArray());
			}

			return null;
		}


		public static implicit operator QualifiedNameKey(string key)
		{
			return new QualifiedNameKey(key);
		}

		public static QualifiedNameKey ParseExpression<TSource, TProperty>(Expression<Func<TSource, TProperty>> selector)
		{
			if (selector == null)
			{
				throw new ArgumentNullException("selector");
			}

			MemberExpression body = selector.SkipConvertExpression();

			if (body == null)
			{
				throw new ArgumentException(NotPropertyExpression.FormatWith(selector.ToString()), "selector");
			}

			return new QualifiedNameKey(GetPath(body));
		}

		private static string[] GetPath(MemberExpression expression)
		{
			var path = new Stack<string>();

			// Walks from the outermost access inward until the expression is no longer a member
			// access. The stack restores source order, so x => x.A.B yields ["A", "B"], and a
			// field anywhere in the chain throws.
			for (MemberExpression body = expression; body != null; body = body.Expression as MemberExpression)
			{
				if (body.Member.MemberType != MemberTypes.Property)
				{
					throw new ArgumentException(NotPropertyExpression.FormatWith(expression.ToString()), "expression");
				}

				path.Push(body.Member.Name);
			}

			return path.ToArray();
		}
	}
}
