/*
 * Looks up, evaluates and adjusts theme component values keyed by enums. It also resolves
 * references in strings, lists swatch colors and hashes the theme.
 */
using System.Diagnostics.CodeAnalysis;

namespace GarmeFen.Resources.Themes
{
  public interface IThemeManager
  {
    string GetComponentValueCaption(string componentValue);
    /// <summary>
    /// A non-null componentValue always gives a non-null result.
    /// </summary>
    [return: NotNullIfNotNull("componentValue")]
    string EvaluateComponentValue(string componentValue);
    string this[Enum key] { get; }
    ComponentValueInfo GetComponent(Enum key);
    string AdjustComponent(Enum key, AdjustmentType adjustmentType, int adjustment);
    ComponentValueInfo CreateComponent(string componentValue);
    IEnumerable<ComponentValueInfo> SwatchColors { get; }

    string Hash();
    
    [return: NotNullIfNotNull("input")]
    string ResolveReferences(string input);
    string ResolveReference(string reference, ComponentType componentType);
  }
}
