/*
 * Validation error carrying two messages. The technical log message puts the setting key in the
 * first placeholder. The user-facing message names the setting by caption when it is visible and
 * by key otherwise. Extra parameters fill the later placeholders.
 */
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace GarmeFen.Core.Settings.New
{
    public class SettingValidationException : LocalizedException
    {
        public SettingValidationException(string logMessageTemplate, string advancedErrorMessageTemplate, ISetting setting, params object[] extraParameters) :
            base(FormatTechnical(logMessageTemplate, setting, extraParameters),
                Format(advancedErrorMessageTemplate, setting, extraParameters))
        {
        }

        private static string Format(string template, ISetting setting, object[] extraParameters)
        {
            // For a setting that is not an IVisibleSetting, the ?? fallback formats the message
            // with the key.
            return setting.IfIs<IVisibleSetting, string>(vs => FormatLocal(template, vs, extraParameters)) ??
                FormatTechnical(template, setting, extraParameters);
        }

        private static string FormatTechnical(string template, ISetting setting, object[] parameters)
        {
            // Example: the key ErrorReportAgeDays with the extra parameter -1 turns "{0} must be
            // greater than {1}" into "ErrorReportAgeDays must be greater than -1".
            return template.FormatWith(setting.Key.ToEnumerable().Concat(parameters).ToArray());
        }

        private static string FormatLocal(string template, IVisibleSetting setting, object[] extraParameters)
        {
            return template.FormatWith(setting.Caption.ToEnumerable().Concat(extraParameters).ToArray());
        }
    }
}
