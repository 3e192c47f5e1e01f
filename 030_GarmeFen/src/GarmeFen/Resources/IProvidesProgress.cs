/*
 * Reports the implementer's current progress as a Progress value.
 */
namespace GarmeFen.Resources
{
    public interface IProvidesProgress
    {
        Progress CurrentProgress { get; }
    }
}
