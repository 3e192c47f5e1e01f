namespace System.Runtime.CompilerServices
{
    // The fields the constructors in NullableAttributes.cs fill; the compiler reads them
    // back under these names.
    sealed partial class NullableAttribute
    {
        public readonly byte[] NullableFlags;
    }

    sealed partial class NullableContextAttribute
    {
        public readonly byte Flag;
    }

    sealed partial class RefSafetyRulesAttribute
    {
        public readonly int Version;
    }
}
