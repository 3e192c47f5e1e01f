/*
 * Snapshots a system parameter for the client: the description, view data type, name, list flag
 * and setting key are copied once in the constructor and cannot be changed afterwards.
 */
using ObmeDor.UI.Models.DataSource;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.UI.Models.Shared;

namespace ObmeDor.UI.Models.Parameters
{
    [UsedInTypeScript]
    public class SystemParameterViewModel : IParameterViewModel
    {
        public SystemParameterViewModel(SystemParameter systemParameter)
        {
            Description = systemParameter.Description;
            DataType = systemParameter.DataType.ToViewDataType();
            Name = systemParameter.Name;
            IsList = systemParameter.IsList;
            SettingKey = systemParameter.SettingKey;
        }

        
        public string Description { get; }
        public DataType DataType { get; }
        public string Name { get; }
        /// <summary>
        /// Fixed to true, while UserParameterViewModel returns false, which lets consumers of
        /// IParameterViewModel tell the two apart.
        /// </summary>
        public bool IsSystemParameter => true;
        public bool IsList { get; }
        public string SettingKey { get; }
       

    }
}
