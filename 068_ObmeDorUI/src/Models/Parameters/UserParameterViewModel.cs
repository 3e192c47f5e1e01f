/*
 * Wraps a user parameter for editing. The wrapped domain object is the backing store, so reads and
 * writes of Value, Description, DataType and Name go straight to it, and only Id is copied.
 * DataType converts between the domain type and the view data type in both directions.
 */
using ObmeDor.UI.Models.DataSource;
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.UI.Models.Shared;

namespace ObmeDor.UI.Models.Parameters
{
    [UsedInTypeScript]
    public class UserParameterViewModel : IParameterViewModel
    {
        /// <summary>
        /// The setters modify this same instance, so edits are visible to anything else that holds
        /// the parameter.
        /// </summary>
        private readonly UserParameter _userParameter;

        public UserParameterViewModel(UserParameter userParameter)
        {
            _userParameter = userParameter;
            Value = userParameter.Value;
            Description = userParameter.Description;
            DataType = userParameter.DataType.ToViewDataType();
            Name = userParameter.Name;
            Id = userParameter.Id;
        }

        public string Value
        {
            get => _userParameter.Value;
            set => _userParameter.Value = value;
        }

        public string Description
        {
            get => _userParameter.Description;
            set => _userParameter.Description = value;
        }

        public DataType DataType
        {
            get => _userParameter.DataType.ToViewDataType();
            // Only the type kind survives: when the kind changes, a default domain type is created
            // for it, so any extra detail of the previous type is replaced.
            set
            {
                if (!Equals(_userParameter.DataType.ToViewDataType(), value))
                    _userParameter.DataType = GetDomainDataTypeFromDataType(value);
            }
        }

        public string Name
        {
            get => _userParameter.Name;
            // The string is wrapped in a new ParameterName before it is stored on the domain
            // parameter.
            set => _userParameter.Name = new ParameterName(value);
        }

        public Guid Id { get; }
        public bool IsSystemParameter => false;

        /// <summary>
        /// Delegates to DataTypeViewModelConverter.CreateDefaultForDataType, so the new domain type
        /// carries only that converter's defaults.
        /// </summary>
        private static ObmeDor.Core.Relational.DataType GetDomainDataTypeFromDataType(DataType dataType)
        {
            return DataTypeViewModelConverter.CreateDefaultForDataType(dataType);
        }
    }
}
