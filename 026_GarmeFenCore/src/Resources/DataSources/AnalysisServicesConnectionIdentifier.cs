/*
 * Plain field-only holders that pair a Guid id with a short name and a full name.
 */
using System;

namespace GarmeFen.Core.Resources.DataSources
{
    public class ModelServerIdentifier
    {
        public Guid Id;
        public string Name;
        public string FullName;
    }

    public class AnalysisServicesConnectionIdentifier
    {
        public Guid Id;
        public string Name;
        public string FullName;
    }
}
