/*
 * Returns a fake constructor, either for plain construction or for a state pocket named by key.
 */
namespace GarmeFen.Portal.Modules
{
    public interface IFakeInjector
    {
        IFakeConstructor Construct();
        IFakeConstructor LocateInStatePocket(string statePocketKey);
    }
}
