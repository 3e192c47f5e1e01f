/*
 * Expression node holding an ordered string list and a fixed ReturnType of "memberExpression",
 * filled by the constructors or Add.
 */
namespace Pelvazo.Mdx.MdxClass
{
	using System.Collections.ObjectModel;

	public class ExpressionMember : IExpression, IMdxObject
	{
		#region Private members
		
		string _returnType = "memberExpression";
		Collection<string> _stringList = new Collection<string>();
		
		#endregion
		
		#region Constructors
		
		public ExpressionMember()
		{
		}

		public ExpressionMember(	string item)
		{
			_stringList.Add(item);
		}
		
		/// <summary>
		/// Keeps the caller's collection itself, so later Add calls also change it, and a null
		/// argument leaves StringList null.
		/// </summary>
		public ExpressionMember(Collection<string> newList)
		{
			_stringList = newList;
		}
		
		#endregion
		
		#region instance methods
		
		public void Add(string newExpression) {
			_stringList.Add(newExpression);
		}
		
		#endregion
		
		#region IExpression implementation
		
		public Collection<string> StringList {
			get {
				return _stringList;
			}
		}

		public string ReturnType {
			get {
				return _returnType;
			}
		}

		public void AcceptVisitor(IMdxVisitor visitor) {
			// The cast makes the compiler bind the Visit overload accepting IMdxObject.
			visitor.Visit((IMdxObject)this);
		}
		
		#endregion
	}
}
