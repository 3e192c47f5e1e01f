using System;
using OneOf;

namespace ObmeDor.Core.IncrementalLoad;

public abstract class ActualLoadType
: OneOfBase<FullLoad, AddAndUpdate, AddOnly>, IEquatable<ActualLoadType>
{
    // OneOf 3 takes the case as a value passed to its constructor, which a case class can't pass
    // (itself); as with OneOf 2's parameterless constructor, the case here is the runtime type.
    protected ActualLoadType() : base(default(OneOf<FullLoad, AddAndUpdate, AddOnly>)) { }

    public new TResult Match<TResult>(Func<FullLoad, TResult> f0, Func<AddAndUpdate, TResult> f1, Func<AddOnly, TResult> f2) =>
        this switch { FullLoad v => f0(v), AddAndUpdate v => f1(v), AddOnly v => f2(v), _ => throw new InvalidOperationException() };

    public new void Switch(Action<FullLoad> f0, Action<AddAndUpdate> f1, Action<AddOnly> f2) =>
        Match<object?>(v => { f0(v); return null; }, v => { f1(v); return null; }, v => { f2(v); return null; });

    public static FullLoad FullLoad => new();
    public static AddAndUpdate AddAndUpdateFrom(Warehouse.WarehouseTimeStamp lastProcess) => new(lastProcess);
    public static AddOnly AddOnlyFrom(Warehouse.WarehouseTimeStamp lastProcess) => new(lastProcess);

    // The served OneOf (3.x) has no parameterless OneOfBase constructor for unions whose cases are
    // their own subclasses, so the case is told apart by this value's type.
    protected ActualLoadType() : base(default)
    {
    }

    public new TResult Match<TResult>(Func<FullLoad, TResult> fullLoad, Func<AddAndUpdate, TResult> addAndUpdate, Func<AddOnly, TResult> addOnly) =>
        this switch
        {
            FullLoad x => fullLoad(x),
            AddAndUpdate x => addAndUpdate(x),
            AddOnly x => addOnly(x),
            _ => throw new InvalidOperationException()
        };

    public new void Switch(Action<FullLoad> fullLoad, Action<AddAndUpdate> addAndUpdate, Action<AddOnly> addOnly) =>
        Match<object>(x => { fullLoad(x); return null; }, x => { addAndUpdate(x); return null; }, x => { addOnly(x); return null; });

    /// <summary>
    /// The base rule treats two values as equal when they are of the same runtime type. FullLoad
    /// relies on this, since it carries no data.
    /// </summary>
    public virtual bool Equals(ActualLoadType? other)
    =>
        other?.GetType() == GetType();

    public override bool Equals(object? obj)
    {
        if (obj is null)
            return false;

        if (ReferenceEquals(this, obj))
            return true;

        if (obj.GetType() != this.GetType())
            return false;

        return Equals((ActualLoadType)obj);
    }

    /// <summary>
    /// A constant hash keeps equal values in agreement across all subclasses, but it puts every
    /// FullLoad in the same bucket. Subclasses that carry data override it.
    /// </summary>
    public override int GetHashCode() => 0;
}

public sealed class FullLoad : ActualLoadType;

public sealed class AddAndUpdate(Warehouse.WarehouseTimeStamp lastProcessTime)
: ActualLoadType
{
    public Warehouse.WarehouseTimeStamp LastProcessTime { get; } = lastProcessTime;

    /// <summary>
    /// Equal only when the other value is also an AddAndUpdate with the same last process time. An
    /// AddOnly with the same time is never equal to it.
    /// </summary>
    public override bool Equals(ActualLoadType? other)
    =>
        other is AddAndUpdate o &&
        o.LastProcessTime.Equals(LastProcessTime);

    public override int GetHashCode() => LastProcessTime.GetHashCode();

}

public sealed class AddOnly(Warehouse.WarehouseTimeStamp lastProcessTime) 
: ActualLoadType
{
    public Warehouse.WarehouseTimeStamp LastProcessTime { get; } = lastProcessTime;

    public override bool Equals(ActualLoadType? other)
    =>
        other is AddOnly o && 
        o.LastProcessTime.Equals(LastProcessTime);

    public override int GetHashCode() => LastProcessTime.GetHashCode();

}
