/*
 * Bus event type broadcast when theming changes, consumed by the theming cache.
 */
using Pelvazo.ServiceBus.Api;

namespace GarmeFen.Portal.Helpers;

public interface IThemingChangedEvent : IBusEvent;

internal class ThemingChangedEvent : IThemingChangedEvent;
