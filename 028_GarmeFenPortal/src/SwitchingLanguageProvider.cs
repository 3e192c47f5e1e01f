/*
 * Chooses where language data comes from based on startup progress. Until initialization reports
 * Complete, only the languages embedded in the Language type's assembly are used. After that, the
 * persisted language is preferred, and the embedded one is used when persistence returns null.
 */
using GarmeFen.Core.Localization;

namespace GarmeFen.Portal
{
	public class SwitchingLanguageProvider : ILanguageProvider
	{
		private readonly PersistenceLanguageProvider persistenceLanguageProvider;
		private readonly AppStartupStatus startupStatus;

		public SwitchingLanguageProvider(PersistenceLanguageProvider persistenceLanguageProvider, AppStartupStatus startupStatus)
		{
			this.persistenceLanguageProvider = persistenceLanguageProvider;
			this.startupStatus = startupStatus;
		}

		public Language GetLanguage(string locale)
		{
			// A new assembly provider is built on every call, including calls where the persisted
			// language is found and this provider goes unused.
			AssemblyLanguageProvider assemblyLanguageProvider = new AssemblyLanguageProvider(typeof(Language).Assembly);
			if (!this.IsDatabaseReady)
				return assemblyLanguageProvider.GetLanguage(locale);
			else
				return this.persistenceLanguageProvider.GetLanguage(locale) ?? assemblyLanguageProvider.GetLanguage(locale);
		}

		private bool IsDatabaseReady
		{
			get
			{
				return this.startupStatus.Status == Core.Initialization.InitializationStatus.Complete;
			}
		}
	}
}
