using Microsoft.FSharp.Core;
using Pelvazo.Collections;

namespace ObmeDor.Tableau.Extensions
{
    public static class Option
    {
        /// <summary>
        /// None (null in C#) becomes an empty Maybe, Some its value.
        /// </summary>
        public static Maybe<T> toMaybe<T>(FSharpOption<T> option)
        {
            return option == null ? Maybe.None<T>() : Maybe.From(option.Value);
        }
    }
}
