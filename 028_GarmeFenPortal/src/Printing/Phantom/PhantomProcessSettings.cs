/*
 * Exposes the phantom process settings: the run limit, the process priority converted to a
 * ProcessPriorityClass, and the executable path.
 */
using System.Diagnostics;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using Pelvazo.Phantom;

namespace GarmeFen.Portal.Printing.Phantom
{
    [SingleInstance(As = new[] { typeof(IPhantomProcessSettings) })]
    public class PhantomProcessSettings : IPhantomProcessSettings
    {
        private readonly PhantomProcessPriority _phantomProcessPriority;
        private readonly MaxPhantomRuns _maxPhantomRuns;

        public PhantomProcessSettings(PhantomProcessPriority phantomProcessPriority, MaxPhantomRuns maxPhantomRuns, IPhantomExecutablePath executablePath)
        {
            _phantomProcessPriority = phantomProcessPriority;
            _maxPhantomRuns = maxPhantomRuns;
            ExecutablePath = executablePath;
        }

        // These getters read the setting's Value on every access instead of caching it at
        // construction.
        public int RunLimit => _maxPhantomRuns.Value;

        public ProcessPriorityClass Priority => _phantomProcessPriority.Value.AsPriorityClass();

        public IPhantomExecutablePath ExecutablePath { get; }
    }
}
