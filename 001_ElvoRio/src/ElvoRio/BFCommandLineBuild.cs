/*
 * Builds a command line of switches, each written as " -name" or as " -name" followed by a quoted
 * value, by appending to one StringBuilder. ToString returns the text gathered so far, trimmed.
 * The typed Add methods format their value with invariant culture and pass it to AddString, so
 * every switch that carries a value is quoted and escaped the same way.
 */
using System;
using System.Text;

namespace ElvoRio
{
    public class BFCommandLineBuild
    {
        private readonly StringBuilder sb = new StringBuilder();

        public override string ToString()
        {
            return sb.ToStringTrimmed().Trim();
        }

        public void AddEmpty(string name)
        {
            name = name.Trim();
            if (name.Length == 0)
            {
                // A blank name would produce a bare "-" switch, so it is rejected.
                throw new Exception("Name is NULL.");
            }

            sb.Append(" -" + name);
        }

        public void AddString(string name, string value)
        {
            name = name.Trim();
            if (name.Length == 0)
            {
                throw new Exception("Name is NULL.");
            }

            //NOTE: When sending a command line through Windows APIs, you must escape quotes:
            
            if (value.EndsWithOrdinalIgnoreCase(@"\"))
            {
                // Doubling a trailing backslash stops it from escaping the closing quote added
                // below: C:\dir\ is written as C:\dir\\ inside the quotes.
                value += @"\";
            }

            // allSlashes counts the backslashes directly before the current character. A quote
            // gets an added backslash only when no backslash precedes it, so a"b becomes a\"b,
            // while an already escaped a\"b is left as it is.
            var allSlashes = 0;
            var newValue = "";
            foreach (var c in value)
            {
                if (c.Equals('"') && allSlashes == 0)
                {
                    newValue += @"\";
                    newValue += c.ToString();
                }
                else
                {
                    newValue += c.ToString();
                    if (c.Equals('\\'))
                    {
                        allSlashes++;
                    }
                    else
                    {
                        allSlashes = 0;
                    }
                }
            }

            sb.Append(" -" + name + " \"" + newValue + "\"");
        }

        public void AddBool(string name, bool value)
        {
            // A bool is sent, in quotes, as the integer that BFConvert.ToInt gives for it.
            AddString(name, BFConvert.ToInt(value).ToStringInvariant());
        }

        public void AddInt(string name, int value)
        {
            AddString(name, value.ToStringInvariant());
        }

        public void AddUInt(string name, uint value)
        {
            AddString(name, value.ToStringInvariant());
        }

        public void AddDecimal(string name, decimal value)
        {
            AddString(name, value.ToStringInvariant());
        }

        public void AddIntPtr(string name, IntPtr value)
        {
            AddString(name, value.ToInt64().ToStringInvariant());
        }
    }
}
