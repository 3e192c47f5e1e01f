using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using Pelvazo.Cryptography.Bouncy;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.Resources
{
    /// <summary>
    /// Model import or paste handler.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IResourceImportOrPasteHandler<ModelResource>) })]
    public class ModelImportOrPasteHandler : IResourceImportOrPasteHandler<ModelResource>
    {
        private IPasswordGenerator _passwordGenerator;

        /// <summary>
        /// Initializes a new instance of the <see cref="ModelImportOrPasteHandler"/> class
        /// </summary>
        public ModelImportOrPasteHandler(IPasswordGenerator passwordGenerator)
        {
            _passwordGenerator = passwordGenerator;
        }

        /// <inheritdoc />
        public void OnPreImportOrPaste(ModelResource resource, PasteSource source, Resource destinationRoot)
        {
            // Every import or paste has a source here (PasteSource has no empty value), so the
            // model is always altered.
            // A pasted copy must not start processing on its own schedule alongside the source
            // model.
            resource.Data.ProcessConfigurations.ForEach(c => c.UseSchedule = false);
            resource.DisableScheduledProcessingOverride = null;
            // A fresh id stops the copy colliding with the model it came from.
            resource.Data.RegenerateId();
            // New credentials are generated so the copy does not share its OData login with the
            // source.
            resource.Data.ODataUserCredentials = ODataUserCredentials.Create(_passwordGenerator);
        }

        /// <inheritdoc />
        public bool OnPostImportOrPaste(ModelResource resource, PasteSource source, ConflictResolution conflictResolution)
        {
            // Returning false reports that no post-paste work was done.
            return false;
        }
    }
}
