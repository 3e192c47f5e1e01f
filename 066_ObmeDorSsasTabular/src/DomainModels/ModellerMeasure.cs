namespace ObmeDor.Ssas.Tabular.DomainModels
{
    /// <summary>
    /// A measure as the modeller defines it for a tabular table: a DAX expression with its format.
    /// </summary>
    public class ModellerMeasure
    {
        public ModellerMeasure(string name, string expression, string formatString, bool isHidden, string modellerId, string description)
        {
            Name = name;
            Expression = expression;
            FormatString = formatString;
            IsHidden = isHidden;
            ModellerId = modellerId;
            Description = description;
        }

        public string Name { get; }
        public string Expression { get; }
        public string FormatString { get; }
        public bool IsHidden { get; }
        public string ModellerId { get; }
        public string Description { get; }
    }
}
