/*
 * Internal contract with a single parameterless Tick call, visible only inside this assembly.
 */
namespace GarmeFen.Resources.Events
{
    internal interface IBenchmarkTest
    {
        void Tick();
    }
}
