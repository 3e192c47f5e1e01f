namespace ObmeDor.UI.Resources.Serialization
{
    /// <summary>
    /// The stored type names of the serialization-model classes (062, assembly ObmeDor.SerializationModel) the
    /// upgraders look for and write: the same "Namespace.Type, Assembly" text the other upgraders spell out.
    /// </summary>
    public static class ClassNameProvider
    {
        public static class NonUiSerializationModel
        {
            public static readonly SerializationModelTypeName SAnalysisServicesConnectionInfo = new SerializationModelTypeName("SAnalysisServicesConnectionInfo");
            public static readonly SerializationModelTypeName SAnalysisServicesServerDetails = new SerializationModelTypeName("SAnalysisServicesServerDetails");
            public static readonly SerializationModelTypeName SAzureAnalysisServicesState = new SerializationModelTypeName("SAzureAnalysisServicesState");
            public static readonly SerializationModelTypeName SCollation = new SerializationModelTypeName("SCollation");
            public static readonly SerializationModelTypeName SDictionarySort = new SerializationModelTypeName("SDictionarySort");
            public static readonly SerializationModelTypeName SLookup = new SerializationModelTypeName("SLookup");
            public static readonly SerializationModelTypeName SMicrosoftModelServer = new SerializationModelTypeName("SMicrosoftModelServer");
            public static readonly SerializationModelTypeName SModel = new SerializationModelTypeName("SModel");
            public static readonly SerializationModelTypeName SModelName = new SerializationModelTypeName("SModelName");
            public static readonly SerializationModelTypeName SModelServer = new SerializationModelTypeName("SModelServer");
            public static readonly SerializationModelTypeName SMsSqlWarehouseOnlyModelServer = new SerializationModelTypeName("SMsSqlWarehouseOnlyModelServer");
            public static readonly SerializationModelTypeName SODataUserCredentials = new SerializationModelTypeName("SODataUserCredentials");
            public static readonly SerializationModelTypeName SPipelineRelationship = new SerializationModelTypeName("SPipelineRelationship");
            public static readonly SerializationModelTypeName SProcessConfiguration = new SerializationModelTypeName("SProcessConfiguration");
            public static readonly SerializationModelTypeName SProvisionedAnalysisServicesCubeServer = new SerializationModelTypeName("SProvisionedAnalysisServicesCubeServer");
            public static readonly SerializationModelTypeName SProvisionedAnalysisServicesQueryOptions = new SerializationModelTypeName("SProvisionedAnalysisServicesQueryOptions");
        }
    }

    /// <summary>
    /// One serialization-model class: its qualified name (for CanUpgrade) and its JSON "$type" tag.
    /// </summary>
    public sealed class SerializationModelTypeName
    {
        private const string Namespace = "ObmeDor.SerializationModel";
        private const string AssemblyName = "ObmeDor.SerializationModel";

        public SerializationModelTypeName(string typeName)
        {
            QualifiedType = new SerializationModelQualifiedType(Namespace + "." + typeName, AssemblyName);
        }

        public SerializationModelQualifiedType QualifiedType { get; }

        /// <summary>The "$type" value Json.NET writes for the class.</summary>
        public string JsonType => QualifiedType.QualifiedTypeName;
    }

    public sealed class SerializationModelQualifiedType
    {
        private readonly string _fullName;
        private readonly string _assemblyName;

        public SerializationModelQualifiedType(string fullName, string assemblyName)
        {
            _fullName = fullName;
            _assemblyName = assemblyName;
        }

        /// <summary>"Namespace.Type, Assembly", without version.</summary>
        public string QualifiedTypeName => _fullName + ", " + _assemblyName;

        /// <summary>
        /// The name of a collection of the class, as stored for a document that is a list of it:
        /// "System.Collections.Generic.List`1[[Namespace.Type, Assembly]], mscorlib".
        /// </summary>
        public string MakeGenericTypeQualifiedName() =>
            "System.Collections.Generic.List`1[[" + QualifiedTypeName + "]], mscorlib";
    }
}
