/*
 * Holds an update-member statement that pairs cube and member names, kept as plain strings, with a
 * member expression and a properties node. The parameterless constructor leaves everything null.
 * Otherwise every value comes from the four-argument constructor, and AcceptVisitor dispatches to
 * the UpdateMemberStatement overload.
 */
namespace Pelvazo.Mdx.MdxClass
{
	public class UpdateMemberStatement : IMdxObject
	{
		string _cubeName;
		string _memberName;
		IMdxObject _memberExpression = null;
        IMdxObject _properties = null;

		public UpdateMemberStatement()
		{
		}

        public UpdateMemberStatement(string newCubeName, string newMemberName, IMdxObject newMemberExpression, IMdxObject newProperties)
        {
            _cubeName = newCubeName;
            _memberName = newMemberName;
            _memberExpression = newMemberExpression;
            _properties = newProperties;
        }

		#region properties


        public string CubeName
        {
            get { return _cubeName; }
        }

        public string MemberName
        {
            get { return _memberName; }
        }

        public IMdxObject MemberExpression
        {
            get { return _memberExpression; }
        }

        /// <summary>
        /// Returns the properties node as given, with no conversion to a list type.
        /// </summary>
        public IMdxObject Properties
        {
            get { return this._properties; }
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
