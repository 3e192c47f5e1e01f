/*
 * Bus event carrying a changed language name and its source machine.
 */
using Pelvazo.ServiceBus.Api;

namespace GarmeFen.Core.Persistence;

public interface ILanguageChangedEvent : IBusEvent
{
    string LanguageName { get; }
    string SourceMachine { get; }
}
