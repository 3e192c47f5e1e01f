/*
 * Exposes DateSettings through a getter only; no setter is declared.
 */
using ObmeDor.Core.Date;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IDateSettingsProvider
{
    DateSettings DateSettings { get; }
}
