/*
 * Declares listing the tags in use within the model.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.Helper;

public interface IModelTagsProvider{
    IReadOnlyList<string> TagsInUseWithinModel();
}
