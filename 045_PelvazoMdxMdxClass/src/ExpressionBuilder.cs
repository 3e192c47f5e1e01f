namespace Pelvazo.Mdx.MdxClass
{
	using System;

	/// <summary>
	/// Builds a member expression step by step: plain elements extend a Member, and each
	/// MdxFunction wraps what came before.
	/// </summary>
	public class ExpressionBuilder
	{
		/// <summary>
		/// Starts as an empty Member so element adds work before any function is seen.
		/// </summary>
		IMdxObject currentObject = new Member();
		bool _workDone = false;
		
		public ExpressionBuilder()
		{
		}
		
		public void Add(IMdxObject visitor)
		{
			// if its an MdxFunction, and its the first one to be applied to this
			// expression, then assign an empty member pointing back to always have
			// something to stand against.
			if (visitor.GetType()	== typeof(Pelvazo.Mdx.MdxClass.MdxFunction)) {
				// The first function added gets no prefix, so the initial empty Member is dropped
				// rather than wrapped.
				if (_workDone) {
					((MdxFunction)visitor).PrefixExpression = currentObject;
				}
				// Each later function wraps the expression built so far: adding element a, then
				// function f, then function g gives g with prefix f, and f with prefix the Member
				// holding a.
				currentObject = visitor;
				_workDone = true;
				return;
			}
			
			// if we are here, the visitor is not an MdxFunction
			
			// if the current object is a property, not a member, assign the
			// visitor as the intrinsic member property
			if (currentObject.GetType() == typeof(Pelvazo.Mdx.MdxClass.MdxFunction)) {
				// After a function, only one non-function object is accepted, as its intrinsic
				// member property; a second one throws.
				if (((MdxFunction)currentObject).IntrinsicMemberProperties == null) {
					((MdxFunction)currentObject).IntrinsicMemberProperties = visitor;
					return;
				} else {
					throw new InvalidOperationException("only add one intrinsic property to a member");
				}
			}
			
			// its not a function that is being applied to the expression, it is just another member element
			((Member)currentObject).Add((IMemberElement)visitor);
			// The cast assumes currentObject is still a Member and visitor is an IMemberElement;
			// other types throw InvalidCastException.
			_workDone = true;
		}
		
		/// <summary>
		/// Returns the outermost node built so far, which is the empty Member if nothing was added.
		/// </summary>
		public IMdxObject Result	{
			get {
				return currentObject;
			}
		}
	}		
}
