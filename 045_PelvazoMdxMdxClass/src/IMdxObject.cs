namespace Pelvazo.Mdx.MdxClass
{
	/// <summary>
	/// Summary description for IMdxObject.
	/// </summary>
	public interface IMdxObject
	{
		/// <summary>
		/// Each node passes itself to the matching Visit overload, selecting the typed visitor
		/// method.
		/// </summary>
		void AcceptVisitor(IMdxVisitor visitor);
	}
}
