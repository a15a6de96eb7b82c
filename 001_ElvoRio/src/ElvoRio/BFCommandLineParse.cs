/*
 * Splits the process command line, or a test override, into raw tokens and then into named
 * commands with value lists, which are looked up case-insensitively by name. Parse runs from the
 * internal constructor in stages. First a character scanner fills RawArgs, and the first token is
 * dropped when it is not a switch. A second pass then groups each "-" or "/" switch with the
 * tokens that follow it into Commands, keyed by trimmed lowercase name. Any exception inside Parse
 * is logged and leaves whatever was parsed up to that point. The getters normalise the name the
 * same way and return the first value converted, or a default when the command is absent.
 * MessagePack keys let a parsed instance be serialised, and the private constructor is used when
 * reading it back, so Parse does not run again.
 */
using System;
using System.Collections.Generic;
using MessagePack;

namespace ElvoRio
{
    [Serializable]
    [MessagePackObject(false)]
    public class BFCommandLineParse
    {
        /// <summary>
        /// Always parses the real process command line, because an empty test override is passed.
        /// </summary>
        public static BFCommandLineParse CreateCommandLineParseLMPROJECTSONLY(string overrideNonCommandAsCommand = "")
        {
            return new BFCommandLineParse(overrideNonCommandAsCommand, "");
        }

        [Key(0)]
        public string RawCommandLine { get; private set; } = "";
        /// <summary>
        /// Quoted tokens keep their surrounding quotes here. RemoveQuotes is applied only when
        /// values are copied into commands.
        /// </summary>
        [Key(1)]
        public readonly List<string> RawArgs = new List<string>();

        /// <summary>
        /// Keys are trimmed and lowercased, so -Out and /out name the same command. Each Command
        /// owns its own value list.
        /// </summary>
        [Key(2)]
        private readonly Dictionary<string, Command> Commands = new Dictionary<string, Command>();

        /// <summary>
        /// Used by the MessagePack deserialiser. It does not call Parse.
        /// </summary>
        [SerializationConstructor]
        private BFCommandLineParse() { }

        internal BFCommandLineParse(string overrideNonCommandAsCommand, string commandLineOVERRIDE_TESTINGONLY)
        {
            this.Parse(overrideNonCommandAsCommand, commandLineOVERRIDE_TESTINGONLY);
        }

        private void Parse(string overrideNonCommandAsCommand, string commandLineOVERRIDE_TESTINGONLY)
        {
            try
            {
                RawArgs.Clear();
                RawCommandLine = Environment.CommandLine.Trim();
                // The override replaces the real command line only when it is not empty.
                if (commandLineOVERRIDE_TESTINGONLY.Length > 0)
                {
                    //NOTE: Only for testing....
                    RawCommandLine = commandLineOVERRIDE_TESTINGONLY;
                }

                // sb is the token being built, and lockedBetweenDoubleQuotations is true inside a
                // quoted span. lastCharWasBackwordsSlash counts the backslashes directly before
                // the current character.
                var sb = "";
                var lockedBetweenDoubleQuotations = false;
                var lastCharWasBackwordsSlash = 0;

                //NOTE: Parse the raw arguments, skip the first argument which is the exe itself...

                foreach (var c in RawCommandLine)
                {
                    var cin = c;

                    // An '=' outside quotes that follows some token text acts as a space, so
                    // -Size=10 gives the tokens -Size and 10. An '=' that starts a token is kept
                    // as text.
                    if (cin.Equals('=') && lockedBetweenDoubleQuotations == false && sb.Length > 0)
                    {
                        //NOTE: Handles the case of e.g.: "-Property=Value"...
                        cin = ' ';
                    }

                    // Spaces inside quotes are kept. Outside quotes a space ends the token, and
                    // the empty tokens left by repeated spaces are skipped.
                    if (cin.Equals(' '))
                    {
                        if (lockedBetweenDoubleQuotations)
                        {
                            sb += cin.ToString();
                            lastCharWasBackwordsSlash = 0;
                        }
                        else
                        {
                            sb = sb.Trim();
                            if (sb.Length > 0)
                            {
                                RawArgs.Add(sb);
                            }

                            sb = "";
                            lastCharWasBackwordsSlash = 0;
                        }
                    }
                    else if (cin.Equals('"'))
                    {
                        // Exactly one backslash before a quote escapes it. The backslash is
                        // dropped and the quote is kept as text, without opening or closing a
                        // quoted span, so a\"b gives a"b.
                        if (lastCharWasBackwordsSlash > 0 && lastCharWasBackwordsSlash < 2)
                        {
                            if (sb.EndsWithOrdinalIgnoreCase(@"\"))
                            {
                                sb = sb.RemoveFromEnd(1);
                            }

                            sb += cin.ToString();
                            lastCharWasBackwordsSlash = 0;
                        }
                        else if (lockedBetweenDoubleQuotations)
                        {
                            // With two or more backslashes the quote still closes the span, and
                            // one backslash is removed: "a\\" gives "a\".
                            if (lastCharWasBackwordsSlash > 0 && sb.EndsWithOrdinalIgnoreCase(@"\"))
                            {
                                sb = sb.RemoveFromEnd(1);
                            }

                            // The closing quote ends the token at once, quotes included, even when
                            // text follows: "ab"cd gives "ab" and cd.
                            sb += cin.ToString();
                            sb = sb.Trim();
                            if (sb.Length > 0)
                            {
                                RawArgs.Add(sb);
                            }

                            lockedBetweenDoubleQuotations = false;
                            sb = "";
                            lastCharWasBackwordsSlash = 0;
                        }
                        else
                        {
                            // The opening quote is kept in the token, and any text already in sb
                            // stays in front of it.
                            lockedBetweenDoubleQuotations = true;
                            sb += cin.ToString();
                            lastCharWasBackwordsSlash = 0;
                        }
                    }
                    else
                    {
                        sb += cin.ToString();
                        if (cin.Equals('\\'))
                        {
                            lastCharWasBackwordsSlash++;
                        }
                        else
                        {
                            lastCharWasBackwordsSlash = 0;
                        }
                    }
                }

                // Flushes the last token, including a quoted one that was never closed.
                sb = sb.Trim();
                if (sb.Length > 0)
                {
                    RawArgs.Add(sb);
                }

                //NOTE: Skip the first argument if it is the executable path. This depends on the platform used by the mono client for Windows/OS X (e.g. .Net Framework).

                if (RawArgs.Count == 0)
                {
                    return;
                }

                // The first token is dropped whenever it is not a switch, whether or not it is the
                // executable path: "app.exe a b -x" leaves a, b and -x.
                if (!RawArgs[0].StartsWithOrdinalIgnoreCase("-") && !RawArgs[0].StartsWithOrdinalIgnoreCase("/"))
                {
                    RawArgs.RemoveAt(0);
                }

                //NOTE: Convert raw argument list to command list...

                if (RawArgs.Count == 0)
                {
                    return;
                }

                // commandName is the switch waiting for values, without its prefix, and
                // commandValues collects those values. Tokens that arrive while no switch is
                // waiting, such as a and b above, are ignored.
                var commandName = "";
                var commandValues = new List<string>();

                foreach (var a in RawArgs)
                {
                    var arg = a.Trim();

                    if (arg.StartsWithOrdinalIgnoreCase("-") || arg.StartsWithOrdinalIgnoreCase("/"))
                    {
                        if (commandName.Length > 0)
                        {
                            // When a command name repeats, its pending values are discarded and
                            // the first occurrence wins; the switch just read starts the next
                            // command.
                            if (Commands.ContainsKey(commandName.Trim().ToLowerInvariant()))
                            {
                                //NOTE: Found a duplicated command...
                                commandValues = new List<string>();
                                commandName = arg.Remove(0, 1).Trim();
                            }
                            else if (commandValues.Count == 0)
                            {
                                // A switch followed directly by another switch is stored with no
                                // values, as a flag: -v -x stores v with an empty list.
                                if (arg.StartsWithOrdinalIgnoreCase("-") || arg.StartsWithOrdinalIgnoreCase("/"))
                                {
                                    //NOTE: Found an empty command...
                                    Commands.Add(commandName.Trim().ToLowerInvariant(), new Command(commandValues));
                                    // Command keeps the list object it is handed, so the next
                                    // command needs a new list.
                                    commandValues = new List<string>();
                                    commandName = arg.Remove(0, 1).Trim();
                                }
                                else
                                {
                                    //NOTE: Found a mixed command-value...
                                    commandValues.Add(arg.RemoveQuotes());
                                    Commands.Add(commandName.Trim().ToLowerInvariant(), new Command(commandValues));
                                    commandValues = new List<string>();
                                    commandName = "";
                                }
                            }
                            else
                            {
                                // The pending switch is stored with its values, and the name of
                                // the new switch is taken whole. Only a switch read while none is
                                // pending is split on ':' or '=', so in -a 1 -b:c the second name
                                // is "b:c".
                                Commands.Add(commandName.Trim().ToLowerInvariant(), new Command(commandValues));
                                commandValues = new List<string>();
                                commandName = arg.Remove(0, 1).Trim();
                            }
                        }
                        else
                        {
                            //NOTE: Subtle bug with Argument detection from Java client - sometimes the colun or equal symbol is in its own string...
                            commandName = arg.Remove(0, 1).Trim();
                            // Splits at the first ':' or '=' after the first character: -mode:fast
                            // gives the name mode with the value fast, and -mode: gives mode with
                            // no value.
                            var pos = commandName.IndexOfAny(new char[] { ':', '=' }, 0);
                            if (pos > 0)
                            {
                                if (pos + 1 < commandName.Length)
                                {
                                    commandValues.Add(commandName.Substring(pos + 1, commandName.Length - pos - 1).RemoveQuotes());
                                }

                                commandName = commandName.Substring(0, pos);
                            }
                        }
                    }
                    else if (commandName.Length > 0)
                    {
                        //NOTE: We have found a value for a current command name....
                        commandValues.Add(arg.RemoveQuotes());
                    }
                }

                // The last switch is stored unless its name already exists, so for -a 1 -a 2 the
                // first -a, with the value 1, is kept.
                if (commandName.Length > 0)
                {
                    if (!Commands.ContainsKey(commandName.Trim().ToLowerInvariant()))
                    {
                        Commands.Add(commandName.Trim().ToLowerInvariant(), new Command(commandValues));
                    }
                }

                //NOTE: Inject the raw argument array 1st item as a command (e.g. test.pdf -everything), so we can work cross platform...

                if (Commands.Count == 0 && RawArgs.Count == 1 && overrideNonCommandAsCommand.Length > 0)
                {
                    // When no commands were found and a single non-switch token remains, it
                    // becomes the value of the given command name: "app.exe test.pdf" with the
                    // override name "open" stores open = test.pdf, with quotes removed.
                    if (!Commands.ContainsKey(overrideNonCommandAsCommand.Trim().ToLowerInvariant()))
                    {
                        Commands.Add(overrideNonCommandAsCommand.Trim().ToLowerInvariant(), new Command(new List<string>() { RawArgs[0].RemoveQuotes() }));
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged rather than thrown, so a failed parse leaves the object partly
                // filled.
                BFLog.Write(nameof(BFCommandLineParse), nameof(Parse), ex);
            }
        }

        /// <summary>
        /// Computed from Commands, so it is excluded from serialisation.
        /// </summary>
        [IgnoreMember]
        public int CommandCount
        {
            get
            {
                return Commands.Count;
            }
        }

        [IgnoreMember]
        public string[] CommandNames
        {
            get
            {
                // Returns a new array of the stored keys, which are already trimmed and
                // lowercased.
                List<string> s = new List<string>();
                foreach (var d in Commands.Keys)
                {
                    s.Add(d);
                }

                return s.ToArray();
            }
        }

        public bool HasCommand(string name, bool throwIfCommandMissing)
        {
            // The lookup normalises the name the same way Parse stored it, so any case or
            // surrounding spaces still match.
            if (Commands.ContainsKey(name.Trim().ToLowerInvariant()))
            {
                return true;
            }

            if (throwIfCommandMissing)
            {
                throw new Exception("CommandLine Missing: " + name);
            }
            else
            {
                return false;
            }
        }

        public Command GetCommand(string name, bool throwIfCommandMissing)
        {
            if (this.HasCommand(name, throwIfCommandMissing))
            {
                return Commands[name.Trim().ToLowerInvariant()];
            }

            // Reached only when the command is missing and throwing was not requested.
            return null;
        }

        public string GetCommandValueSimpleString(string name, bool throwIfCommandMissing)
        {
            if (this.HasCommand(name, throwIfCommandMissing))
            {
                // Only the first value is used, and a command with no values gives "".
                return Commands[name.Trim().ToLowerInvariant()].GetValueSimpleString();
            }

            return "";
        }

        public Guid GetCommandValueSimpleGuid(string name, bool throwIfCommandMissing)
        {
            if (this.HasCommand(name, throwIfCommandMissing))
            {
                return Commands[name.Trim().ToLowerInvariant()].GetValueSimpleGuid();
            }

            return Guid.Empty;
        }

        public int GetCommandValueSimpleInt(string name, bool throwIfCommandMissing)
        {
            if (this.HasCommand(name, throwIfCommandMissing))
            {
                return Commands[name.Trim().ToLowerInvariant()].GetValueSimpleInt();
            }

            // When the command is missing and throwing is off, this zero cannot be told apart from
            // a parsed zero. The other typed getters behave the same way with their own defaults.
            return 0;
        }

        public bool GetCommandValueSimpleBool(string name, bool throwIfCommandMissing)
        {
            if (this.HasCommand(name, throwIfCommandMissing))
            {
                return Commands[name.Trim().ToLowerInvariant()].GetValueSimpleBool();
            }

            return false;
        }

        public uint GetCommandValueSimpleUInt(string name, bool throwIfCommandMissing)
        {
            if (this.HasCommand(name, throwIfCommandMissing))
            {
                return Commands[name.Trim().ToLowerInvariant()].GetValueSimpleUInt();
            }

            return 0;
        }

        public decimal GetCommandValueSimpleDecimal(string name, bool throwIfCommandMissing)
        {
            if (this.HasCommand(name, throwIfCommandMissing))
            {
                return Commands[name.Trim().ToLowerInvariant()].GetValueSimpleDecimal();
            }

            return decimal.Zero;
        }

        public IntPtr GetCommandValueSimpleIntPtr(string name, bool throwIfCommandMissing)
        {
            if (this.HasCommand(name, throwIfCommandMissing))
            {
                return Commands[name.Trim().ToLowerInvariant()].GetValueSimpleIntPtr();
            }

            return System.IntPtr.Zero;
        }

        [Serializable]
        [MessagePackObject(false)]
        public class Command
        {
            /// <summary>
            /// Values keep the order in which they appeared on the command line, with quotes
            /// removed.
            /// </summary>
            [Key(0)]
            public readonly List<string> Values = new List<string>();

            [SerializationConstructor]
            private Command() { }

            internal Command(List<string> values)
            {
                // Keeps the given list itself, not a copy.
                Values = values;
            }

            public string GetValueSimpleString()
            {
                if (Values.Count == 0)
                {
                    return "";
                }

                return Values[0];
            }

            public bool GetValueSimpleBool()
            {
                // Conversion of the first value is left to BFConvert. A command with no values
                // passes "".
                return BFConvert.ToBool(this.GetValueSimpleString());
            }

            public Guid GetValueSimpleGuid()
            {
                return BFConvert.ToGuid(this.GetValueSimpleString());
            }

            public int GetValueSimpleInt()
            {
                return BFConvert.ToInt(this.GetValueSimpleString());
            }

            public uint GetValueSimpleUInt()
            {
                return BFConvert.ToUInt(this.GetValueSimpleString());
            }

            public decimal GetValueSimpleDecimal()
            {
                return BFConvert.ToDecimal(this.GetValueSimpleString());
            }

            public IntPtr GetValueSimpleIntPtr()
            {
                return BFConvert.ToIntPtr(this.GetValueSimpleString());
            }

            public override string ToString()
            {
                // For the values x and y this gives "Values: 2, Simple: 'x'".
                return "Values: " + Values.Count.ToStringInvariant() + ", Simple: '" + this.GetValueSimpleString() + "'";
            }
        }
    }
}
