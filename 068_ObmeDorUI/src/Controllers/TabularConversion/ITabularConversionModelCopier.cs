/*
 * Declares a model copier whose nullable Guid result leaves room for no copy being made.
 */
using System;

namespace ObmeDor.UI.Controllers.TabularConversion;

public interface ITabularConversionModelCopier
{
    Guid? CreateModelCopy(Guid modelId);
}
