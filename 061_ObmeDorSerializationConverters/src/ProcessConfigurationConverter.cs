/*
 * Converts a process configuration to and from its serialized form. Id, name, schedule flag and
 * last-modified value are copied as they are, options and schedule go through injected converters,
 * and the email trigger is converted between the two enums with EnumTypeHelper.ConvertByName.
 */
namespace ObmeDor.Serialization.Converters;

using Autofac.AttributeExtensions;

using ObmeDor.Core.DomainModel;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

[SingleInstance (As = new [] {typeof (IProcessConfigurationConverter)})]
public class ProcessConfigurationConverter : ReferenceTypeConverter<ProcessConfiguration, SProcessConfiguration>, IProcessConfigurationConverter {
    public ProcessConfigurationConverter (IScheduledProcessOptionsConverter scheduledProcessOptionsConverter, IProcessScheduleConverter processScheduleConverter) {
        _scheduledProcessOptionsConverter = scheduledProcessOptionsConverter;
        _processScheduleConverter = processScheduleConverter;
    }

    private readonly IScheduledProcessOptionsConverter _scheduledProcessOptionsConverter;
    private readonly IProcessScheduleConverter _processScheduleConverter;

    protected override SProcessConfiguration ToSerializationModelWhenNotNull (ProcessConfiguration domainModel) {
        // The schedule is converted whether or not UseSchedule is set, so both values are stored
        // side by side.
        return new SProcessConfiguration {
            Id = domainModel.Id,
            Name = domainModel.Name,
            Options = _scheduledProcessOptionsConverter.ToSerializationModel (domainModel.Options),
            UseSchedule = domainModel.UseSchedule,
            Schedule = _processScheduleConverter.ToSerializationModel (domainModel.Schedule),
            SendEmail = EnumTypeHelper.ConvertByName<SProcessEmailTrigger> (domainModel.SendEmail),
            LastModified = domainModel.LastModified
        };
    }

    protected override ProcessConfiguration ToDomainModelWhenNotNull (SProcessConfiguration serializationModel) {
        // Constructor arguments are positional in the order id, name, options, schedule flag,
        // schedule, email trigger, last modified; that order must match the constructor's
        // parameters or values land in the wrong fields.
        return new ProcessConfiguration (
            serializationModel.Id, 
            serializationModel.Name, 
            _scheduledProcessOptionsConverter.ToDomainModel (serializationModel.Options), 
            serializationModel.UseSchedule, 
            _processScheduleConverter.ToDomainModel (serializationModel.Schedule), 
            EnumTypeHelper.ConvertByName<ProcessEmailTrigger>  (serializationModel.SendEmail),
            serializationModel.LastModified
        );
    }
}
