namespace GarmeFen.Core.Resources
{
	/// <summary>
	/// Says where the referenced resource lives: persisted, embedded, in memory, or system.
	/// </summary>
	public enum ResourceReferenceType
	{
		Persisted,
		Embedded,
		Memory,
		System,
		Null,
		Local,
		// Named by 030's ThemeReference (a theme taken from the parent folder); appended so the
		// numbers above stay.
		InheritFromParentFolder,
		// Named by 068's ModelResourceCubeConnectionInfo (the model read through the reference); appended.
		ForRead,
		// Named by 028's ResourceValidator (a plain reference: no open-permission check); appended, nothing sets it yet.
		Reference,
		// Named by 068's ModelResource (a calculation it references without depending on it):
		// held by id like a persisted reference, but not counted among the persisted references.
		Weak,
		// Named by 068's ResourceQueryPartProvider (a saved named set loaded to be used on the cube
		// connection it was matched to): holds the loaded instance; appended.
		ToConnectionTarget
	}
}
