using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;


namespace ObmeDor.DataSource.SageX3.Smart
{
    /// <summary>
    /// What IsSageX3TrainingSourceJudge offers its callers (written from it).
    /// </summary>
    public interface IIsSageX3TrainingSourceJudge
    {
        bool IsTrainingSource();
    }
}
