/*
 * Converts a BigInteger to big-endian bytes.
 */
using System.Numerics;
using Microsoft.FSharp.Collections;

namespace ObmeDor.Tableau.Extensions
{
    internal static class bigint
    {
        internal static byte[] toBigEndian(BigInteger i)
        {
            byte[] arr = ArrayModule.Reverse(i.ToByteArray());
            // Drops one leading zero sign byte: 128 gives [0x80, 0x00], which reverses to [0x00,
            // 0x80] and is returned as [0x80]; zero yields an empty array.
            if (arr.Length > 0 && arr[0] == 0)
            {
                return ArrayModule.Skip(1, arr);
            }
            return arr;
        }
    }
}
