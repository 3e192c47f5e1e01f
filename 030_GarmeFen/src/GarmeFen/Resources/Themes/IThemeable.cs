/*
 * Marks a type that carries its own local Theme.
 */
namespace GarmeFen.Resources.Themes
{
  public interface IThemeable
  {
		Theme LocalTheme { get; }
		
	}
}
