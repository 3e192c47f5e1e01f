using Pelvazo.Text;

namespace Pelvazo.Web.Core.Api;

/// <summary>
/// Specifies form data for a web API.
/// </summary>
/// <param name="name">Name of the form data boundary.</param>
/// <param name="type">Type of the form data: <c>byte[]</c> or <c>System.String</c>.</param>
/// <param name="description">Description of the form data.</param>
/// <param name="required">An optional value indicating whether the form data is required.</param>
[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
public class PelvazoApiFormDataAttribute(string name, Type type, string description, bool required = true): Attribute
{
    /// <summary>
    /// The name is Pascal-cased on first read and then cached, so declarations may give it in any
    /// casing. Any type other than byte[] counts as non-file data.
    /// </summary>
    string? _name;

    /// <summary>
    /// Gets the name of the form data boundary.
    /// </summary>
    public string Name => _name ??= name.ToPascalCase();

    /// <summary>
    /// Gets the type of the form data.
    /// </summary>
    /// <remarks>
    /// Valid values are <c>byte[]</c> and <c>System.String</c>.
    /// </remarks>
    public Type Type => type;

    /// <summary>
    /// Gets the description of the form data.
    /// </summary>
    public string Description => description;

    /// <summary>
    /// Gets a value indicating whether the form data is required.
    /// </summary>
    public bool Required => required;

    /// <summary>
    /// Gets a value indicating whether the form data is a file.
    /// </summary>
    public bool IsFile => Type == typeof(byte[]);
}
