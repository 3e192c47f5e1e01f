/*
 * Creates new resources of a given type. ResourceFactory applies the current organization
 * profile's defaults. StaticResourceFactory hands each request to a globally settable factory,
 * falling back to an EmptyResourceFactory that sets only the default new-resource name.
 */
namespace GarmeFen.Core.Resources
{
    public class ResourceFactory : IResourceFactory
    {
        public T Create<T>()
            where T : Resource, new()
        {
            var resource = new T();
            resource.ApplyDefaults(Security.OrganizationProfile.Current, null);
            return resource;
        }
    }

    public static class StaticResourceFactory
    {
        private static IResourceFactory _current;

        public static IResourceFactory Current
        {
            // While unset, each read yields a new fallback factory; assigning null restores that
            // fallback.
            get { return _current ?? new EmptyResourceFactory(); }
            set { _current = value; }
        }

        public static T Create<T>()
            where T : Resource, new()
        {
            return Current.Create<T>();
        }
    }

    public class EmptyResourceFactory : IResourceFactory
    {
        public T Create<T>()
            where T : Resource, new()
        {
            T resource = new T();
            resource.Name = new Localization.LocalizableString(CoreResourceText.NewResourceName);
            return resource;
        }
    }
}
