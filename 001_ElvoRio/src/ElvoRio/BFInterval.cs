/*
 * An immutable duration stored as a non-negative decimal count of milliseconds. It is built only
 * through the static factories, which convert seconds, minutes, hours or days to milliseconds and
 * remember the unit used. Getters convert back to each unit as exact decimals, rounded ints,
 * display strings or a TimeSpan, and ValueDisplayAsCreatedFrom picks the display for the creation
 * unit. Equality, ordering and hashing use the millisecond value alone, so FromSeconds(60) equals
 * FromMinutes(1).
 */
using System;


namespace ElvoRio
{
    public class BFInterval : IComparable, IComparable<BFInterval>
    {
        /// <summary>
        /// Never negative, because the constructor clamps negative input to zero.
        /// </summary>
        private readonly decimal ValueMS;

        public enum CreatedFromEnum { MS, Seconds, Minutes, Hours, Days };

        public static BFInterval Empty
        {
            get
            {
                return (new BFInterval(0, CreatedFromEnum.MS));
            }
        }

        public static BFInterval MinValue
        {
            get
            {
                // The constructor clamps this negative value to zero, so MinValue equals Empty in
                // value.
                return (new BFInterval(decimal.MinValue, BFInterval.CreatedFromEnum.MS));
            }
        }

        public static BFInterval MaxValue
        {
            get
            {
                return (new BFInterval(decimal.MaxValue, BFInterval.CreatedFromEnum.MS));
            }
        }

        public static BFInterval FromMS(decimal valueMS)
        {
            return (new BFInterval(valueMS, BFInterval.CreatedFromEnum.MS));
        }

        public static BFInterval FromSeconds(decimal valueSeconds)
        {
            return (new BFInterval(valueSeconds * 1000, BFInterval.CreatedFromEnum.Seconds));
        }

        public static BFInterval FromMinutes(decimal valueMinutes)
        {
            // Example: FromMinutes(1.5) stores 1.5 * 1000 * 60 = 90000 ms. Decimal multiplication
            // throws OverflowException when the product exceeds decimal's range.
            return (new BFInterval(valueMinutes * 1000 * 60, BFInterval.CreatedFromEnum.Minutes));
        }

        public static BFInterval FromHours(decimal valueHours)
        {
            return (new BFInterval(valueHours * 1000 * 60 * 60, BFInterval.CreatedFromEnum.Hours));
        }

        public static BFInterval FromDays(decimal valueDays)
        {
            return (new BFInterval(valueDays * 1000 * 60 * 60 * 24, BFInterval.CreatedFromEnum.Days));
        }


        public bool HasValue
        {
            get
            {
                // Zero, including a clamped negative input, counts as no value.
                return (ValueMS > 0);
            }
        }

        public CreatedFromEnum CreatedFrom { get; private set; }

        public uint ValueAsMS {
            get
            {
                // Values beyond uint, such as MaxValue, give uint.MaxValue.
                return ((uint)Math.Min(Math.Round(ValueMS, 0), uint.MaxValue));
            }
        }


        public decimal ValueAsMSDEC
        {
            get
            {
                return (ValueMS);
            }
        }


        public string ValueDisplayAsMS
        {
            get
            {
                return (BFFormat.BuildPluralWithNumberAlways(Math.Round(ValueMS, 0), 0, false, "ms", "ms", "ms"));
            }
        }



        public int ValueAsSeconds
        {
            get
            {
                // Math.Round on a decimal rounds halves to even, so 1500 ms gives 2 and 2500 ms
                // also gives 2. The int cast throws OverflowException beyond int's range, as for
                // MaxValue.
                return ((int)Math.Round(ValueAsSecondsDEC, 0));
            }
        }


        public decimal ValueAsSecondsDEC
        {
            get
            {
                return (ValueMS / decimal.Parse("1000"));
            }
        }


        public string ValueDisplayAsSeconds
        {
            get
            {
                return (ValueAsSeconds.BuildPluralWithNumberAlways("seconds", "second", "seconds"));
            }
        }


        public int ValueAsMinutes {
            get
            {
                return ((int)Math.Round(ValueAsMinutesDEC, 0));
            }
        }

        public decimal ValueAsMinutesDEC
        {
            get
            {
                // Example: 90000 / 1000 / 60 = 1.5 minutes, which ValueAsMinutes rounds to 2.
                return (ValueMS / decimal.Parse("1000") / decimal.Parse("60"));
            }
        }

        public string ValueDisplayAsMinutes
        {
            get
            {
                return (ValueAsMinutes.BuildPluralWithNumberAlways("minutes", "minute", "minutes"));
            }
        }


        public int ValueAsHours
        {
            get
            {
                return ((int)Math.Round(ValueAsHoursDEC, 0));
            }
        }

        public decimal ValueAsHoursDEC
        {
            get
            {
                return (ValueMS / decimal.Parse("1000") / decimal.Parse("60") / decimal.Parse("60"));
            }
        }

        public string ValueDisplayAsHours
        {
            get
            {
                return (ValueAsHours.BuildPluralWithNumberAlways("hours", "hour", "hours"));
            }
        }


        public int ValueAsDays
        {
            get
            {
                return ((int)Math.Round(ValueAsDaysDEC, 0));
            }
        }

        public decimal ValueAsDaysDEC
        {
            get
            {
                return (ValueMS / decimal.Parse("1000") / decimal.Parse("60") / decimal.Parse("60") / decimal.Parse("24"));
            }
        }

        public string ValueDisplayAsDays
        {
            get
            {
                return (ValueAsDays.BuildPluralWithNumberAlways("days", "day", "days"));
            }
        }



        public TimeSpan ValueAsTimeSpan
        {
            get
            {
                // The rounded value passes through double, and TimeSpan.FromMilliseconds throws
                // for values beyond TimeSpan's range, such as MaxValue.
                return (TimeSpan.FromMilliseconds((double)Math.Round(this.ValueMS, 0)));
            }
        }

        private BFInterval(decimal valueMS, CreatedFromEnum createdFrom)
        {
            this.ValueMS = valueMS;
            if (this.ValueMS < 0)
            {
                this.ValueMS = (uint)0;
            }
            this.CreatedFrom = createdFrom;
        }

        public override string ToString()
        {
            return (Math.Round(this.ValueMS, 0).ToStringInvariantWithCommas() + "ms");
        }


        /// <summary>
        /// Shows a rounded whole count of the creation unit, so FromMinutes(1.5) displays the
        /// minute count 2 rather than 90000 ms. The exception is reached only by an enum value
        /// outside the five named ones.
        /// </summary>
        public string ValueDisplayAsCreatedFrom
        {
            get
            {
                if (CreatedFrom == CreatedFromEnum.MS)
                {
                    return (ValueDisplayAsMS);
                }
                if (CreatedFrom == CreatedFromEnum.Seconds)
                {
                    return (ValueDisplayAsSeconds);
                }
                if (CreatedFrom == CreatedFromEnum.Minutes)
                {
                    return (ValueDisplayAsMinutes);
                }
                if (CreatedFrom == CreatedFromEnum.Hours)
                {
                    return (ValueDisplayAsHours);
                }
                if (CreatedFrom == CreatedFromEnum.Days)
                {
                    return (ValueDisplayAsDays);
                }
                throw (new Exception("Unknown CreatedFrom: " + CreatedFrom.ToString()));
            }
        }


        public int CompareTo(object obj)
        {
            return (CompareTo(obj as BFInterval));
        }

        /// <summary>
        /// A null, and in the object overload any non-BFInterval, compares as smaller, so nulls
        /// sort first.
        /// </summary>
        public int CompareTo(BFInterval other)
        {
            if (other == null)
            {
                return (1);
            }

            return (this.ValueAsMSDEC.CompareTo(other.ValueAsMSDEC));
        }

        public static bool operator ==(BFInterval left, BFInterval right)
        {
            // Casting to object keeps these null checks from calling this operator recursively.
            if ((object)left == null && (object)right == null)
            {
                return (true);
            }

            if ((object)left == null || (object)right == null)
            {
                return (false);
            }

            return (left.ValueAsMSDEC == right.ValueAsMSDEC);
        }

        public static bool operator !=(BFInterval left, BFInterval right)
        {
            return (!(left == right));
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return (false);
            }

            BFInterval bfi = other as BFInterval;

            if (bfi == null)
            {
                return (false);
            }

            return (this.ValueAsMSDEC == bfi.ValueAsMSDEC);
        }

        public bool Equals(BFInterval other)
        {
            if (other == null)
            {
                return (false);
            }

            return (this.ValueAsMSDEC.Equals(other.ValueAsMSDEC));
        }


        /// <summary>
        /// Hashes the same millisecond value that Equals compares, so equal intervals share a hash
        /// code whatever their CreatedFrom.
        /// </summary>
        public override int GetHashCode()
        {
            return this.ValueAsMSDEC.GetHashCode();
        }
    }
}
