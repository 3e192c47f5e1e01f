using System;
using System.Text.RegularExpressions;
using Pelvazo.Query.Diagnosis;

namespace Pelvazo.Query.QueryParts
{
	/// <summary>
	/// Null Query type to represent a parameter on a Report
	/// Query Model. 
	/// Query Generators generate these IQueryParts by adding
	/// a '[' and ']' to the name of the Report Parameter. Query Generators 
	/// generating an MDX query may change the Dimensionality of these parts
	/// into a { dimension }.
	/// These queries can then be Compiled by a Query Model Compiler into an
	/// MDX query with the parameter literal values substituted.
	/// </summary>
	public class MdxParameter : QueryObjectBase, ICloneable
	{
		/// <summary>
		/// Paging parameters are shared singletons; the private constructor keeps every instance to
		/// these four, so reference identity identifies them.
		/// </summary>
		public static readonly MdxParameter ColumnStart = new MdxParameter("@ColumnStart");
		public static readonly MdxParameter ColumnCount = new MdxParameter("@ColumnCount");
		public static readonly MdxParameter RowStart = new MdxParameter("@RowStart");
		public static readonly MdxParameter RowCount = new MdxParameter("@RowCount");

		private MdxParameter(string id)
		{
			ParameterId = id;
		}

		/// <summary>
		/// A parameter belongs to no hierarchy, so a fresh empty list is returned on each read and
		/// additions to it are discarded.
		/// </summary>
		public override System.Collections.Generic.List<string> Dimensionality
		{
			get { return new System.Collections.Generic.List<string>(); }
		}

		public string ParameterId { get; private set; }

		public override T Accept<T>(IQueryPartVisitor<T> visitor)
		{
			return visitor.MdxParameter(this);
		}

		public Regex CreateReplaceRegex()
		{
			return new Regex(@"\[" + ParameterId + @"\]", RegexOptions.IgnoreCase | RegexOptions.Compiled);
		}

		/// <summary>
		/// Returns the same instance so clones keep reference identity with the shared parameter.
		/// </summary>
		public object Clone()
		{
			return this;
		}
	}
}
