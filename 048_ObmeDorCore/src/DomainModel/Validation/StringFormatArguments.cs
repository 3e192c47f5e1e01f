/*
 * Collects format arguments for validation messages in the order they are added. Typed Add
 * overloads admit only ints, uints, strings, NodaTime LocalDates, DateTimes and enums, and each
 * returns the same instance so calls can be chained. The params constructors append their array
 * elements in order through those overloads.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation
{
    public class StringFormatArguments : IStringFormatArguments
    {
        /// <summary>
        /// Stored as objects, so ints, uints, dates and enums are boxed while their order is kept.
        /// </summary>
        private readonly List<object> _arguments = new List<object>();

        public StringFormatArguments()
        {
        }

        public StringFormatArguments(params int[] argument)
        {
            // Each element goes through the matching Add overload, so new StringFormatArguments(1,
            // 2) holds 1 then 2.
            argument.ForEach(a => Add(a));
        }

        public StringFormatArguments(params uint[] argument)
        {
            argument.ForEach(a => Add(a));
        }

        public StringFormatArguments(params string[] argument)
        {
            argument.ForEach(a => Add(a));
        }

        public StringFormatArguments(params NodaTime.LocalDate[] argument)
        {
            argument.ForEach(a => Add(a));
        }

        public StringFormatArguments(params DateTime[] argument)
        {
            argument.ForEach(a => Add(a));
        }

        public StringFormatArguments(params Enum[] argument)
        {
            argument.ForEach(a => Add(a));
        }

        public StringFormatArguments Add(int argument)
        {
            _arguments.Add(argument);
            return this;
        }

        public StringFormatArguments Add(uint argument)
        {
            _arguments.Add(argument);
            return this;
        }

        /// <summary>
        /// A null string is stored as it is.
        /// </summary>
        public StringFormatArguments Add(string argument)
        {
            _arguments.Add(argument);
            return this;
        }

        public StringFormatArguments Add(NodaTime.LocalDate argument)
        {
            _arguments.Add(argument);
            return this;
        }

        public StringFormatArguments Add(DateTime argument)
        {
            _arguments.Add(argument);
            return this;
        }

        public StringFormatArguments Add(Enum argument)
        {
            _arguments.Add(argument);
            return this;
        }

        /// <summary>
        /// Returns the live list rather than a copy, so later Add calls also show up in a sequence
        /// that was handed out earlier.
        /// </summary>
        public IEnumerable<object> Arguments => _arguments;
        /// <summary>
        /// Both None and Empty build a new, empty instance on every access, so adding to one never
        /// affects another; None is typed as the interface, while Empty keeps the concrete type and
        /// its Add methods.
        /// </summary>
        public static IStringFormatArguments None => new StringFormatArguments();

        public static StringFormatArguments Empty => new StringFormatArguments();
    }
}
