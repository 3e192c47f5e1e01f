namespace ObmeDor.Serialization.Converters;

using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;
using Pelvazo.Primitives;

/// <summary>
/// Converts ICalculationTemplateSetting to and from its serialization model STemplateCalculationSetting; implemented by <see cref="CalculationTemplateSettingConverter"/>.
/// </summary>
public interface ICalculationTemplateSettingConverter : ISerializationConverter<ICalculationTemplateSetting, STemplateCalculationSetting>
{
}
