using OneOf;

namespace ObmeDor.UI.Controllers.Helper.PipelineStepSqlPreview
{
    /// <summary>
    /// Helpers that build either side of SearchResult without spelling out the concrete type.
    /// </summary>
    public static class SearchResult
    {
        public static SearchResult<T> Found<T>(T result)
        {
            return new Found<T>(result);
        }

        public static SearchResult<T> NotFound<T>()
        {
            return new NotFound<T>();
        }
    }

    /// <summary>
    /// The only cases are Found and NotFound, so Match over it needs exactly two handlers.
    /// </summary>
    public abstract class SearchResult<T> : OneOfBase<Found<T>, NotFound<T>>
    {
        // OneOf 3 takes the case as a value passed to its constructor, which a case class can't pass
        // (itself); as with OneOf 2's parameterless constructor, the case is the runtime type (as 048's ActualLoadType).
        protected SearchResult() : base(default(OneOf<Found<T>, NotFound<T>>))
        {
        }

        public new TResult Match<TResult>(System.Func<Found<T>, TResult> f0, System.Func<NotFound<T>, TResult> f1) =>
            this switch { Found<T> v => f0(v), NotFound<T> v => f1(v), _ => throw new System.InvalidOperationException() };
    }

    public class Found<T> : SearchResult<T>
    {
        public Found(T value)
        {
            Value = value;
        }

        public T Value { get; }
    }

    public class NotFound<T> : SearchResult<T>
    {
    }
}
