/*
 * Tree node holding six IMdxObject children (name, flag list, visibility qualifier, as-name, from
 * clause and content definition) plus an expression collection; the children come only from the
 * constructor and the node dispatches itself to a visitor.
 */
namespace Pelvazo.Mdx.MdxClass
{
	using System.Collections.ObjectModel;
	
	public class DimensionStatement : IMdxObject
	{
		#region Private members
		
		IMdxObject _dimensionName;
		IMdxObject _dimensionFlagList;
		IMdxObject _visibilityQualifier;
		IMdxObject _asDimensionName;
		IMdxObject _fromClause;
		IMdxObject _contentDefinition;
		
		/// <summary>
		/// Starts empty and nothing in this class adds to it; callers fill it through the
		/// collection ExpressionList returns.
		/// </summary>
		Collection<IMdxObject> _expressionList = new Collection<IMdxObject>();
		
		#endregion
		
		#region Constructors
		
		// constructors
		public DimensionStatement()
		{
			// intentionally blank
		}
		
		/// <summary>
		/// The six same-typed parameters map positionally to the six properties; a swap compiles
		/// silently.
		/// </summary>
		public DimensionStatement(	IMdxObject newDimensionName,
									IMdxObject newDimensionFlagList,
									IMdxObject newVisibilityQualifier,
									IMdxObject newAsDimensionName,
									IMdxObject newFromClause,
									IMdxObject newContentDefinition)
		{
			_dimensionName = newDimensionName;
			_dimensionFlagList = newDimensionFlagList;
			_visibilityQualifier = newVisibilityQualifier;
			_asDimensionName = newAsDimensionName;
			_fromClause = newFromClause;
			_contentDefinition = newContentDefinition;
		}
		
		#endregion
		
		#region IMdxObject implementation
		
		public IMdxObject DimensionName {
			get {
				return _dimensionName;
			}
		}
		
		public IMdxObject DimensionFlagList {
			get {
				return _dimensionFlagList;
			}
		}
		
		/// <summary>
		/// Property name differs from its field, _visibilityQualifier.
		/// </summary>
		public IMdxObject Visibility {
			get {
				return _visibilityQualifier;
			}
		}
		
		public IMdxObject AsDimensionName {
			get {
				return _asDimensionName;
			}
		}
		
		public IMdxObject FromClause {
			get {
				return _fromClause;
			}
		}
		
		public IMdxObject ContentDefinition {
			get {
				return _contentDefinition;
			}
		}
		
		public Collection<IMdxObject> ExpressionList {
			get {
				return _expressionList;
			}
		}
		
		public void AcceptVisitor(IMdxVisitor visitor) {
			visitor.Visit(this);
		}
		
		#endregion
		
	}
}
