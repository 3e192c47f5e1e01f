/*
 * Exposes the model's project name as a settable string. Reads unwrap the current options, while
 * writes replace the whole TableauOptions object with one built from the new name.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Tableau;
using ObmeDor.Tableau.Server;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Models
{
    [UsedInTypeScript]
    public class TableauViewModel
    {
        private readonly ModelResource modelResource;

        public TableauViewModel(ModelResource modelResource)
        {
            this.modelResource = modelResource;
        }

        public string TableauProjectName
        {
            get => (string)Model.TableauOptions.ProjectName;
            set => Model.TableauOptions = new TableauOptions(new ProjectName(value));
        }

        private IModelState Model => modelResource.Data;
    }
}
