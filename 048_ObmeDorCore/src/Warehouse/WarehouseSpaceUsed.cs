using GarmeFen.Core;

namespace ObmeDor.Core.Warehouse
{
    /// <summary>
    /// Space a warehouse table takes (reserved, used, data and index sizes), as the warehouse reports
    /// it per table; sums add up each size, and None is the empty usage.
    /// </summary>
    public record WarehouseSpaceUsed
    {
        public WarehouseSpaceUsed(SizeInKilobytes reserved, SizeInKilobytes used, SizeInKilobytes data, SizeInKilobytes indexSize)
        {
            Reserved = reserved;
            Used = used;
            Data = data;
            Indexes = indexSize;
        }

        public static WarehouseSpaceUsed None { get; } = new WarehouseSpaceUsed(
            new SizeInKilobytes(0), new SizeInKilobytes(0), new SizeInKilobytes(0), new SizeInKilobytes(0));

        public SizeInKilobytes Reserved { get; }
        public SizeInKilobytes Used { get; }
        public SizeInKilobytes Data { get; }
        public SizeInKilobytes Indexes { get; }

        public static WarehouseSpaceUsed operator +(WarehouseSpaceUsed a, WarehouseSpaceUsed b)
            => new WarehouseSpaceUsed(
                new SizeInKilobytes(checked(a.Reserved.Value + b.Reserved.Value)),
                new SizeInKilobytes(checked(a.Used.Value + b.Used.Value)),
                new SizeInKilobytes(checked(a.Data.Value + b.Data.Value)),
                new SizeInKilobytes(checked(a.Indexes.Value + b.Indexes.Value)));
    }
}
