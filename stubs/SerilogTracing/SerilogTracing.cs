// Stand-in for SerilogTracing (not served), written from the callers: logger.StartActivity(...) starts a
// System.Diagnostics activity and, when it completes, writes one log event for the span (its message template and
// properties, SpanStartTimestamp, ParentSpanId, the activity's trace and span ids, the exception it failed with);
// ActivityListenerConfiguration listens to the process's activities and diagnostic listeners, hands their events to
// the instrumentors, and writes the spans of other libraries' activities to a logger.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Serilog;
using Serilog.Events;
using SerilogTracing.Instrumentation;

namespace SerilogTracing.Instrumentation
{
    /// <summary>
    /// What an instrumentor sets on an activity for the span event the listener writes when it stops: a message
    /// template in place of the display name, and log event properties besides the tags.
    /// </summary>
    public static class ActivityInstrumentation
    {
        private const string TemplateKey = "SerilogTracing.MessageTemplateOverride";
        private const string PropertiesKey = "SerilogTracing.LogEventProperties";

        public static void SetMessageTemplateOverride(this Activity activity, MessageTemplate messageTemplate)
            => activity.SetCustomProperty(TemplateKey, messageTemplate);

        public static void SetLogEventProperty(this Activity activity, LogEventProperty property)
            => activity.SetLogEventProperties(property);

        public static void SetLogEventProperties(this Activity activity, params LogEventProperty[] properties)
        {
            var all = LogEventProperties(activity);
            foreach (var property in properties)
                all[property.Name] = property;
            activity.SetCustomProperty(PropertiesKey, all);
        }

        internal static MessageTemplate MessageTemplateOverride(Activity activity) => activity.GetCustomProperty(TemplateKey) as MessageTemplate;

        internal static Dictionary<string, LogEventProperty> LogEventProperties(Activity activity)
            => activity.GetCustomProperty(PropertiesKey) as Dictionary<string, LogEventProperty> ?? new Dictionary<string, LogEventProperty>();
    }

    /// <summary>Adds to the activities of the diagnostic listeners it subscribes to.</summary>
    public interface IActivityInstrumentor
    {
        bool ShouldSubscribeTo(string diagnosticListenerName);
        void InstrumentActivity(Activity activity, string eventName, object eventArgs);
    }

    /// <summary>An instrumentor that sees the diagnostic events themselves.</summary>
    public interface IInstrumentationEventObserver
    {
        void OnNext(string eventName, object eventArgs);
    }
}

namespace SerilogTracing
{
    public static class LoggerTracingExtensions
    {
        // The name is a constant: a listener asked about this source while it is being created (inside this type's
        // initializer) must not read Source.
        internal const string SourceName = "Serilog";
        internal static readonly ActivitySource Source = new ActivitySource(SourceName);

        public static LoggerActivity StartActivity(this ILogger logger, string messageTemplate, params object[] propertyValues)
            => logger.StartActivity(LogEventLevel.Information, messageTemplate, propertyValues);

        public static LoggerActivity StartActivity(this ILogger logger, LogEventLevel level, string messageTemplate, params object[] propertyValues)
        {
            if (!logger.IsEnabled(level) || !logger.BindMessageTemplate(messageTemplate, propertyValues, out var template, out var properties))
                return LoggerActivity.None;

            var activity = Source.StartActivity(messageTemplate) ?? new Activity(messageTemplate).Start();
            return new LoggerActivity(logger, level, activity, template, properties);
        }
    }

    /// <summary>A started span; Complete (or Dispose) ends it and writes its event.</summary>
    public sealed class LoggerActivity : IDisposable
    {
        public static readonly LoggerActivity None = new LoggerActivity(null, LogEventLevel.Verbose, null, null, null);

        private readonly ILogger _logger;
        private readonly LogEventLevel _level;
        private readonly MessageTemplate _template;
        private readonly List<LogEventProperty> _properties;
        private bool _completed;

        internal LoggerActivity(ILogger logger, LogEventLevel level, Activity activity, MessageTemplate template, IEnumerable<LogEventProperty> properties)
        {
            _logger = logger;
            _level = level;
            Activity = activity;
            _template = template;
            _properties = properties?.ToList() ?? new List<LogEventProperty>();
        }

        public Activity Activity { get; }

        public void AddProperty(string propertyName, object value, bool destructureObjects = false)
        {
            if (_logger == null) return;
            if (_logger.BindProperty(propertyName, value, destructureObjects, out var property))
            {
                _properties.RemoveAll(p => p.Name == propertyName);
                _properties.Add(property);
            }
        }

        public void Complete(LogEventLevel? level = null, Exception exception = null)
        {
            if (_completed || _logger == null) return;
            _completed = true;
            Activity.Stop();
            if (exception != null) Activity.SetStatus(ActivityStatusCode.Error, exception.Message);

            var properties = new List<LogEventProperty>(_properties)
            {
                new LogEventProperty("SpanStartTimestamp", new ScalarValue(new DateTimeOffset(Activity.StartTimeUtc))),
            };
            if (Activity.ParentSpanId != default)
                properties.Add(new LogEventProperty("ParentSpanId", new ScalarValue(Activity.ParentSpanId)));
            var end = new DateTimeOffset(Activity.StartTimeUtc + Activity.Duration);
            _logger.Write(new LogEvent(end, level ?? _level, exception, _template, properties, Activity.TraceId, Activity.SpanId));
        }

        public void Dispose() => Complete();
    }

    public class ActivityListenerConfiguration
    {
        private readonly List<IActivityInstrumentor> _instrumentors = new List<IActivityInstrumentor>();

        public ActivityListenerConfiguration()
        {
            Instrument = new ActivityListenerInstrumentationConfiguration(this);
            InitialLevel = new ActivityListenerInitialLevelConfiguration(this);
        }

        public ActivityListenerInstrumentationConfiguration Instrument { get; }
        public ActivityListenerInitialLevelConfiguration InitialLevel { get; }
        internal LogEventLevel Level { get; set; } = LogEventLevel.Information;
        internal void Add(IActivityInstrumentor instrumentor) => _instrumentors.Add(instrumentor);

        /// <summary>Listens until the returned handle is disposed; other sources' activities are written to <paramref name="logger"/>.</summary>
        public IDisposable TraceTo(ILogger logger)
        {
            var level = Level;
            var listener = new ActivityListener
            {
                ShouldListenTo = source => source.Name != LoggerTracingExtensions.SourceName,
                Sample = (ref ActivityCreationOptions<ActivityContext> _) => logger.IsEnabled(level) ? ActivitySamplingResult.AllDataAndRecorded : ActivitySamplingResult.PropagationData,
                ActivityStopped = activity =>
                {
                    if (!activity.Recorded || !logger.IsEnabled(level)) return;
                    var properties = activity.TagObjects.Select(t => new LogEventProperty(t.Key, new ScalarValue(t.Value))).ToList();
                    properties.AddRange(ActivityInstrumentation.LogEventProperties(activity).Values);
                    properties.Add(new LogEventProperty("SpanStartTimestamp", new ScalarValue(new DateTimeOffset(activity.StartTimeUtc))));
                    if (activity.ParentSpanId != default) properties.Add(new LogEventProperty("ParentSpanId", new ScalarValue(activity.ParentSpanId)));
                    var template = ActivityInstrumentation.MessageTemplateOverride(activity)
                                   ?? new Serilog.Parsing.MessageTemplateParser().Parse(activity.DisplayName ?? activity.OperationName);
                    logger.Write(new LogEvent(new DateTimeOffset(activity.StartTimeUtc + activity.Duration), level, null, template, properties, activity.TraceId, activity.SpanId));
                },
            };
            ActivitySource.AddActivityListener(listener);

            var subscriptions = new List<IDisposable> { listener };
            var instrumentors = _instrumentors.ToList();
            subscriptions.Add(DiagnosticListener.AllListeners.Subscribe(new Observer<DiagnosticListener>(diagnosticListener =>
            {
                foreach (var instrumentor in instrumentors.Where(i => i.ShouldSubscribeTo(diagnosticListener.Name)))
                {
                    lock (subscriptions)
                        subscriptions.Add(diagnosticListener.Subscribe(new Observer<KeyValuePair<string, object>>(e =>
                        {
                            if (instrumentor is IInstrumentationEventObserver observer)
                                observer.OnNext(e.Key, e.Value);
                            else if (Activity.Current is { } activity)
                                instrumentor.InstrumentActivity(activity, e.Key, e.Value);
                        })));
                }
            })));
            return new Subscriptions(subscriptions);
        }

        private sealed class Observer<T> : IObserver<T>
        {
            private readonly Action<T> _onNext;

            public Observer(Action<T> onNext) => _onNext = onNext;

            public void OnNext(T value) => _onNext(value);
            public void OnError(Exception error) { }
            public void OnCompleted() { }
        }

        private sealed class Subscriptions : IDisposable
        {
            private readonly List<IDisposable> _items;

            public Subscriptions(List<IDisposable> items) => _items = items;

            public void Dispose()
            {
                lock (_items)
                {
                    foreach (var item in Enumerable.Reverse(_items)) item.Dispose();
                    _items.Clear();
                }
            }
        }
    }

    public class ActivityListenerInstrumentationConfiguration
    {
        private readonly ActivityListenerConfiguration _configuration;

        internal ActivityListenerInstrumentationConfiguration(ActivityListenerConfiguration configuration) => _configuration = configuration;

        public ActivityListenerConfiguration With(params IActivityInstrumentor[] instrumentors)
        {
            foreach (var instrumentor in instrumentors) _configuration.Add(instrumentor);
            return _configuration;
        }
    }

    public class ActivityListenerInitialLevelConfiguration
    {
        private readonly ActivityListenerConfiguration _configuration;

        internal ActivityListenerInitialLevelConfiguration(ActivityListenerConfiguration configuration) => _configuration = configuration;

        public ActivityListenerConfiguration Is(LogEventLevel level)
        {
            _configuration.Level = level;
            return _configuration;
        }
    }
}

namespace SerilogTracing.Instrumentation
{
    /// <summary>Reads a named property of diagnostic event payloads (anonymous or internal types) by reflection.</summary>
    public sealed class PropertyAccessor<T>
    {
        private readonly string _propertyName;
        private readonly System.Collections.Concurrent.ConcurrentDictionary<Type, System.Reflection.PropertyInfo> _properties =
            new System.Collections.Concurrent.ConcurrentDictionary<Type, System.Reflection.PropertyInfo>();

        public PropertyAccessor(string propertyName) => _propertyName = propertyName;

        public bool TryGetValue(object receiver, out T value)
        {
            value = default;
            if (receiver == null) return false;
            var property = _properties.GetOrAdd(receiver.GetType(), t => t.GetProperty(_propertyName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic));
            if (property?.GetValue(receiver) is T typed)
            {
                value = typed;
                return true;
            }
            return false;
        }
    }
}
