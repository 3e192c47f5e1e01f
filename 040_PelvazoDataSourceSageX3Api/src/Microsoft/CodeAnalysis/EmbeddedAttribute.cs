namespace Microsoft.CodeAnalysis;

// https://learn.microsoft.com/en-us/dotnet/csharp/language-reference/compiler-messages/cs8956#workarounds-for
// detail: Attribute is created automatically, but not given exposed.
//         When you put other C# libraries, it raises possible an error in compiler time.
//         So create this here to avoid problems.
//
// Add an attribute to the project to suppress the build error, like this:
internal sealed class EmbeddedAttribute : System.Attribute
{
    /// <summary>
    /// The compiler needs this attribute to exist in the project; declaring it here avoids the
    /// build error.
    /// </summary>
    public EmbeddedAttribute() { }
}
