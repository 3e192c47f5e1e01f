/*
 * Carries one SearchTokenGroups setting, set once through the constructor and read-only
 * afterwards; the container shares a single instance.
 */
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Security;
[SingleInstance]
public class ActiveDirectoryServiceOptions {
    public ActiveDirectoryServiceOptions(Settings.New.SearchTokenGroups searchTokenGroups) {
        SearchTokenGroups = searchTokenGroups;
    }
    public Settings.New.SearchTokenGroups SearchTokenGroups { get; }
}
