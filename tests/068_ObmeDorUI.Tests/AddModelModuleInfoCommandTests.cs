/*
 * Runs the add and rename module commands against a ModelResource and reads its modules and tags
 * back. ResourceTypeInfoManager.Instance is static, so each test installs AnyTypes before building
 * a model. Both commands compare module names without regard to case: a duplicate add is skipped,
 * and a rename may change only the case of the letters.
 */
using GarmeFen.Core.Resources;
using Moq;
using ObmeDor.UI.Commands;
using ObmeDor.UI.Resources;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class AddModelModuleInfoCommandTests
    {
        // The command adds the named module to the model (tagging it) once; a second add differing only in case is skipped.
        [Fact]
        public void Adds_a_module_to_the_model_once_whatever_the_case()
        {
            // The static manager is set before the model is created, because creating the resource
            // reads it.
            ResourceTypeInfoManager.Instance = new AnyTypes();
            var model = new ModelResource();

            new AddModelModuleInfoCommand(model) { ModuleName = "Finance" }.Execute();
            new AddModelModuleInfoCommand(model) { ModuleName = "FINANCE" }.Execute();

            var module = Assert.Single(model.Modules);
            Assert.Equal("Finance", module.Name);
            // The add also puts the module name into the model's tag list, in the spelling of the
            // first add.
            Assert.Contains("Finance", model.Properties.TagList);
        }

        // Renaming a module to its own name in other letters keeps the module, under the new spelling.
        [Fact]
        public void Renaming_a_module_to_its_name_in_other_letters_keeps_the_module()
        {
            ResourceTypeInfoManager.Instance = new AnyTypes();
            var model = new ModelResource();
            new AddModelModuleInfoCommand(model) { ModuleName = "Finance" }.Execute();

            // The tag provider and modifier are bare mocks returning Moq defaults. Only the module
            // itself is checked.
            new RenameModelModuleInfoCommand(model, Mock.Of<ITagsInfoProvider>(), Mock.Of<ITagsModifier>()) { OldModuleName = "Finance", NewModuleName = "FINANCE" }.Execute();

            var module = Assert.Single(model.Modules);
            Assert.Equal("FINANCE", module.Name);
        }

        // Resource's constructor reads only the type's schema version.
        class AnyTypes : IResourceTypeInfoManager
        {
            /// <summary>
            /// Reports no resource types and maps every type to a NullResourceTypeInfo, which gives
            /// the constructor what it reads.
            /// </summary>
            public System.Collections.Generic.IEnumerable<System.Type> ResourceTypes => new System.Type[0];
            public ResourceTypeInfo GetTypeInfo(System.Type type) => new NullResourceTypeInfo();
            public System.Type GetType(string resourceTypeName) => null;
            public ResourceTypeInfo GetTypeInfo(string resourceTypeName) => new NullResourceTypeInfo();
            /// <summary>
            /// The CanBeChildOf and CanBeDescendantOf members throw NotSupportedException if
            /// called.
            /// </summary>
            public bool CanBeChildOf(Resource c, Resource p) => throw new System.NotSupportedException();
            public bool CanBeChildOf(ResourceProperties c, ResourceProperties p) => throw new System.NotSupportedException();
            public bool CanBeChildOf(ResourceProperties c, System.Collections.Generic.IEnumerable<ResourceProperties> p) => throw new System.NotSupportedException();
            public bool CanBeDescendantOf(string c, string p) => throw new System.NotSupportedException();
        }
    }
}
