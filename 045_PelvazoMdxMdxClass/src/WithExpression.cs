/*
 * Represents a named WITH definition made of a member-path name, the defining expression, an
 * optional property list, and a kind limited to Set or Member. Both populating constructors go
 * through PopulateWithExpression, which turns the name into a Member. FormedName joins the element
 * names with dots. UpdateGuid does the same after giving the last element a guid if it has none.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelvazo.Mdx.MdxClass
{
	public enum ExpressionType
	{
		Member,
		CalculatedMember,
		Set,
		CellCalculation
	}

	public class WithExpression : INamedExpression, IMdxObject
	{
		private Member _statementName;
		private IMdxObject _representation;
		private ExpressionType _type;
		private List _properties;

		public WithExpression()
		{
		}

		public WithExpression(
			ExpressionType newExpressionType,
			IMdxObject statementName,
			IMdxObject representation)
		{
			PopulateWithExpression(newExpressionType, statementName, representation, null);
		}

		public WithExpression(
			ExpressionType newExpressionType,
			IMdxObject statementName,
			IMdxObject representation,
			IMdxObject propertyList)
		{
			PopulateWithExpression(
				newExpressionType, statementName, representation, propertyList);
		}

		private void PopulateWithExpression(
			ExpressionType newExpressionType,
			IMdxObject statementName,
			IMdxObject representation,
			IMdxObject PropertyList)
		{
			// A Member is kept as it is, and a lone MemberElement is wrapped in a new one-element
			// Member. Any other type leaves the name null, which makes FormedName and UpdateGuid
			// throw.
			if (statementName is Member)
			{
				_statementName = statementName as Member;
			}
			else if (statementName is MemberElement)
			{
				_statementName = new Member();
				_statementName.Add(statementName as MemberElement);
			}
			_representation = representation;
			// Only Set is kept; CalculatedMember and CellCalculation are stored as Member, so
			// ExpressionType never reports those two.
			if (newExpressionType == ExpressionType.Set)
			{
				_type = ExpressionType.Set;
			}
			else
			{
				_type = ExpressionType.Member;
			}
			// A property node that is not a List becomes null instead of causing an exception.
			_properties = (PropertyList as List);
		}

		#region properties

		public IMdxObject Name
		{
			get { return _statementName; }
		}

		public IMdxObject WithStatementQuery
		{
			get { return _representation; }
		}

		public List Properties
		{
			get { return this._properties; }
		}

		public ExpressionType ExpressionType
		{
			get { return this._type; }
		}

		public string UpdateGuid(string guid)
		{
			int elementCount = _statementName.ExpressionList.Count;
			List<string> elementNames = new List<string>();
			for (int i = 0; i < elementCount; i++)
			{
				MemberElement element = (MemberElement)_statementName.ExpressionList[i];
				// For example, with three elements only the third gets the guid, and only when its
				// Guid is null or empty.
				if (
						(i == (elementCount - 1))
						&&
						element.Guid.IsNullOrEmpty()
					)
				{
					element.Guid = guid;
				}
				elementNames.Add(element.ElementName);
			}

			return elementNames.Join(".");
		}

		public string FormedName()
		{
			List<string> list = new List<string>();
			foreach (MemberElement item in this._statementName.ExpressionList)
			{
				list.Add(item.ElementName);
			}

			return list.Join(".");
		}

		#endregion properties

		#region methods

		public void AcceptVisitor(IMdxVisitor visitor)
		{
			visitor.Visit(this);
		}

		#endregion methods
	}
}
