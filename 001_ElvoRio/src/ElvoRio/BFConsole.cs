using System;

namespace ElvoRio
{
    /// <summary>Handle console-like tasks</summary>
    public static class BFConsole
    {
        private const ConsoleColor DefaultColourForeground = ConsoleColor.White;
        private const ConsoleColor DefaultColourBackground = ConsoleColor.Black;

        private const string Divider = "-------------------------------------------------------------";

        /// <summary>Output error, then wait for a key press before exiting</summary>
        /// <param name="ex">Exception to ouput</param>
        /// <param name="includeCurrentDateTime">Force current date to prefix text</param>
        public static void WriteExitAndWaitError(Exception ex, bool includeCurrentDateTime = true)
        {
            WriteLineBlank();
            WriteLineError(BFExceptions.BuildMessages(ex, false), includeCurrentDateTime);
            WriteExitAndWaitWORKER(ConsoleColor.Red, includeCurrentDateTime);
        }

        /// <summary>Wait for a key press before exiting</summary>
        /// <param name="includeCurrentDateTime">Force current date to prefix text</param>
        public static void WriteExitAndWaitSuccess(bool includeCurrentDateTime = true)
        {
            WriteExitAndWaitWORKER(ConsoleColor.Green, includeCurrentDateTime);
        }

        /// <summary>Worker method</summary>
        /// <param name="foreColour">Foreground colour to use</param>
        /// <param name="includeCurrentDateTime">Force current date to prefix text</param>
        private static void WriteExitAndWaitWORKER(ConsoleColor foreColour, bool includeCurrentDateTime = true)
        {
            WriteLineBlank();
            WriteLine(Divider, foreColour, includeCurrentDateTime);
            WriteLine("Press any key to exit...", foreColour, includeCurrentDateTime);
            ReadKey();
        }

        /// <summary>Output a message, then wait for a key press</summary>
        /// <param name="message">Text to ouput</param>
        /// <param name="includeCurrentDateTime">Force current date to prefix text</param>
        public static void WriteContinueAndWait(string message = "Press any key to continue...", bool includeCurrentDateTime = true)
        {
            WriteLineBlank();
            WriteDivider(includeCurrentDateTime);
            WriteLine(message, DefaultColourForeground, includeCurrentDateTime);
            ReadKey();
        }

        /// <summary>Output a divider line to console</summary>
        /// <param name="includeCurrentDateTime">Force current date to prefix text</param>
        public static void WriteDivider(bool includeCurrentDateTime = true)
        {
            WriteLine(Divider, DefaultColourForeground, includeCurrentDateTime);
        }

        /// <summary>Discard any pending key presses, then wait for a new one</summary>
        public static void ReadKey()
        {
            // When the process is not interactive, such as a service, this returns at once without
            // waiting, so the pause prompts never block.
            if (!System.Environment.UserInteractive)
            {
                return;
            }

            // Keys that were already pressed are drained first, so a key pressed earlier cannot
            // dismiss the prompt.
            while (Console.KeyAvailable)
            {
                Console.ReadKey(true);
            }

            Console.ReadKey(true);
        }

        /// <summary>Play a beep</summary>
        public static void Beep()
        {
            if (!System.Environment.UserInteractive)
            {
                return;
            }

            using (LockConsole.Lock(nameof(Beep)))
            {
                Console.Beep();
            }
        }

        /// <summary>Clear the console</summary>
        public static void Clear()
        {
            if (!System.Environment.UserInteractive)
            {
                return;
            }

            using (LockConsole.Lock(nameof(Clear)))
            {
                Console.Clear();
                // The flag is reset so that WriteLineBlank does not emit a blank line at the top
                // of the cleared screen.
                HasWrittenAnythingSinceLastClear = false;
            }
        }

        /// <summary>Output a single blank line, unless the last line was already blank or nothing has been written yet</summary>
        public static void WriteLineBlank()
        {
            if (!System.Environment.UserInteractive)
            {
                return;
            }

            using (LockConsole.Lock(nameof(WriteLineBlank)))
            {
                // Two blank requests in a row produce only one blank line.
                if (WasLastCallBlankLine)
                {
                    return;
                }

                if (!HasWrittenAnythingSinceLastClear)
                {
                    return;
                }

                WasLastCallBlankLine = true;
                Console.WriteLine();
            }
        }

        /// <summary>Output to console</summary>
        /// <param name="text">Text to ouput</param>
        /// <param name="includeCurrentDateTime">Force current date to prefix text</param>
        public static void Write(string text, bool includeCurrentDateTime = true)
        {
            WriteLineWORKER(text, DefaultColourForeground, DefaultColourBackground, includeCurrentDateTime, false);
        }

        /// <summary>Output to console</summary>
        /// <param name="text">Text to ouput</param>
        /// <param name="includeCurrentDateTime">Force current date to prefix text</param>
        public static void WriteLine(string text, bool includeCurrentDateTime = true)
        {
            WriteLineWORKER(text, DefaultColourForeground, DefaultColourBackground, includeCurrentDateTime);
        }

        /// <summary>Output error with red foreground to console</summary>
        /// <param name="ex">Exception to ouput</param>
        /// <param name="includeCurrentDateTime">Force current date to prefix text</param>
        public static void WriteLineError(Exception ex, bool includeCurrentDateTime = true)
        {
            WriteLineError(BFExceptions.BuildMessages(ex, false), includeCurrentDateTime);
        }

        /// <summary>Output error with red foreground to console</summary>
        /// <param name="text">Text to ouput</param>
        /// <param name="includeCurrentDateTime">Force current date to prefix text</param>
        public static void WriteLineError(string text, bool includeCurrentDateTime = true)
        {
            WriteLine(text, ConsoleColor.Red, includeCurrentDateTime);
        }

        /// <summary>Output foreground warning (yellow) to console</summary>
        /// <param name="text">Text to ouput</param>
        /// <param name="includeCurrentDateTime">Force current date to prefix text</param>
        public static void WriteLineWarning(string text, bool includeCurrentDateTime = true)
        {
            WriteLine(text, ConsoleColor.Yellow, includeCurrentDateTime);
        }

        /// <summary>Output foreground success (green) to console</summary>
        /// <param name="text">Text to ouput</param>
        /// <param name="includeCurrentDateTime">Force current date to prefix text</param>
        public static void WriteLineSuccess(string text, bool includeCurrentDateTime = true)
        {
            WriteLine(text, ConsoleColor.Green, includeCurrentDateTime);
        }

        /// <summary>Output to console</summary>
        /// <param name="foreColour">Foreground colour to use</param>
        /// <param name="text">Text to ouput</param>
        /// <param name="includeCurrentDateTime">Force current date to prefix text</param>
        public static void WriteLine(string text, ConsoleColor foreColour, bool includeCurrentDateTime = true)
        {
            WriteLineWORKER(text, foreColour, DefaultColourBackground, includeCurrentDateTime);
        }

        /// <summary>Output to console</summary>
        /// <param name="foreColour">Foreground colour to use</param>
        /// <param name="text">Text to ouput</param>
        /// <param name="includeCurrentDateTime">Force current date to prefix text</param>
        public static void WriteLine(string text, ConsoleColor foreColour, ConsoleColor backColor, bool includeCurrentDateTime = true)
        {
            WriteLineWORKER(text, foreColour, backColor, includeCurrentDateTime);
        }

        /// <summary>Worker method</summary>
        /// <param name="text">Text to ouput</param>
        /// <param name="foreColour">Foreground colour to use</param>
        /// <param name="includeCurrentDateTime">Force current date to prefix text</param>
        private static void WriteLineWORKER(string text, ConsoleColor foreColour, ConsoleColor backColor, bool includeCurrentDateTime, bool includeNewLine = true)
        {
            if (!System.Environment.UserInteractive)
            {
                return;
            }

            // Convert null to blank

            text = BFConvert.ToString(text);

            // Null and empty text are routed to WriteLineBlank, so they get the same duplicate
            // suppression and no timestamp.
            if (text.Length == 0)
            {
                WriteLineBlank();
                return;
            }

            // The lock blocks any secondary threads that try to call this method while another thread is still writing.
            // If you dont do this, you could run into a race where one thread is setting a DIFFERENT colour than another, and the text can end up unreadable.
            using (LockConsole.Lock(nameof(WriteLineWORKER)))
            {
                // These flags are changed under the lock, so WriteLineBlank always sees them in a
                // consistent state.
                WasLastCallBlankLine = false;
                HasWrittenAnythingSinceLastClear = true;

                // Force current datetime to start?
                if (includeCurrentDateTime)
                {
                    Console.ForegroundColor = ConsoleColor.DarkGray;
                    Console.BackgroundColor = DefaultColourBackground;
                    // The timestamp is always printed in dark grey, whatever colour was requested
                    // for the text.
                    Console.Write(DateTime.Now.ToString("MMM d, yyyy @ HH:mm.ss.fff") + ": ");
                }

                Console.ForegroundColor = foreColour;
                Console.BackgroundColor = backColor;


                if (includeNewLine)
                {
                    // Diacritics are replaced with '_' before output.
                    Console.WriteLine(text.RemoveDiacritics('_'));
                }
                else
                {
                    Console.Write(text.RemoveDiacritics('_'));
                }

                // The colours are restored before the lock is released, so the next writer starts
                // from the defaults.
                Console.ForegroundColor = DefaultColourForeground;
                Console.BackgroundColor = DefaultColourBackground;
            }
        }

        private static readonly BFSafeLock LockConsole = new BFSafeLock("LockConsole");
        private static bool WasLastCallBlankLine = false;
        private static bool HasWrittenAnythingSinceLastClear = false;
    }
}
