/*
 * Renames a module of a model resource, then renames every tag matching the old name. Module
 * lookups and tag matches ignore case. If another module already has the new name, the old module
 * is dropped and the existing one is kept under the new name; otherwise the old module, if found,
 * is renamed. Revert does nothing.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources;
using Pelvazo.Text;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
    public class RenameModelModuleInfoCommand : ICommand
    {
        private readonly ModelResource _modelResource;
        private readonly ITagsInfoProvider _tagsInfoProvider;
        private readonly ITagsModifier _tagsModifier;

        public RenameModelModuleInfoCommand(ModelResource modelResource, ITagsInfoProvider tagsInfoProvider,
            ITagsModifier tagsModifier)
        {
            _modelResource = modelResource;
            _tagsInfoProvider = tagsInfoProvider;
            _tagsModifier = tagsModifier;
        }

        public required string OldModuleName { get; set; }
        public required string NewModuleName { get; set; }

        public void Execute()
        {
            RenameModule();
            RenameTags();
        }

        public void Revert()
        {
        }

        private void RenameModule()
        {
            ModelModuleInfo newModule = GetModuleWithName(NewModuleName);
            // Renaming "A" to "B" when "B" exists removes "A" and sets the existing module's name
            // to exactly "B". Renaming "Sales" to "sales" finds "Sales" as newModule, but the
            // names match ignoring case, so the else branch just changes its casing.
            if (newModule != null && !NewModuleName.EqualsIgnoreCase(OldModuleName))
            {
                _modelResource.RemoveModule(OldModuleName);
                newModule.Name = NewModuleName;
            }
            else
            {
                ModelModuleInfo oldModule = GetModuleWithName(OldModuleName);
                if (oldModule != null)
                {
                    oldModule.Name = NewModuleName;
                }
            }
        }

        private void RenameTags()
        {
            foreach (string tag in GetTagsToRename())
            {
                _tagsModifier.RenameTag(tag, NewModuleName, _modelResource);
            }
        }

        private IEnumerable<string> GetTagsToRename()
        {
            // Only tags equal to the old module name, ignoring case, are selected; each is handed
            // to the modifier with the new name.
            return _tagsInfoProvider.AvailableTags(_modelResource.Properties)
                .Where(tag => tag.EqualsIgnoreCase(OldModuleName));
        }

        private ModelModuleInfo GetModuleWithName(string name)
        {
            // Returns null when no module matches, which both branches of RenameModule check for.
            return _modelResource.Modules.FirstOrDefault(m => m.Name.EqualsIgnoreCase(name));
        }
    }
}
