/*
 * Exercises the ElvoRio helper library directly, one xUnit fact per area: conversion and
 * formatting, JSON and XML writers with their parsers, API rules, encryption and hashing, text
 * queries, command lines, colours, geometry, timing, products, Instagram calls and archives. Many
 * checks are round trips, where a writer or builder produces text or bytes and the matching reader
 * must return the original values. The rest compare against fixed expected outputs. Two facts
 * change process-wide settings, the current culture and console output, and restore them in
 * finally blocks. The Instagram fact keeps a Server process alive while it makes its calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ElvoRio;
using Xunit;

namespace CloudShowManager.Tests
{
    /// <summary>ElvoRio as a library other apps call: one test a purpose, then the error paths they rest on.</summary>
    public class LibraryTests
    {
        [Fact]
        public void LenientConversionAndFormatting()
        {
            // Lenient conversion: surrounding spaces are tolerated, and unparseable text yields
            // the type's default (0, Guid.Empty) instead of an exception.
            Assert.Equal(42, BFConvert.ToInt(" 42 "));
            Assert.Equal(0, BFConvert.ToInt("forty"));
            Assert.Equal(1.5m, BFConvert.ToDecimal("1.5"));
            Assert.True(BFConvert.ToBool("1"));
            Assert.True(BFConvert.ToBool("true"));
            Assert.False(BFConvert.ToBool("no"));
            Assert.Equal(Guid.Empty, BFConvert.ToGuid("not-a-guid"));
            // ToDateTimeFromLong reads a tick count written as decimal text, so a round trip
            // through Ticks.ToString must give back the same ticks.
            Assert.Equal(new DateTime(2024, 3, 5).Ticks, BFConvert.ToDateTimeFromLong(new DateTime(2024, 3, 5).Ticks.ToString()).Ticks);
            // The count is always prefixed and the singular form is picked only for 1, so 3 gives
            // "3 days" and 1 gives "1 day".
            Assert.Equal("3 days", BFFormat.BuildPluralWithNumberAlways(3, "days", "day", "days"));
            Assert.Equal("1 day", BFFormat.BuildPluralWithNumberAlways(1, "days", "day", "days"));
            // Straight-line distance: from (0,0) to (3,4) it is sqrt(9 + 16) = 5.
            Assert.Equal(5, BFMath.GetDistance(0, 0, 3, 4));
            // DivideSafe yields 0 for a zero divisor instead of throwing.
            Assert.Equal(0m, BFMath.DivideSafe(1, 0));
            // The int is matched against the enum members' numeric values; 2 finds L2_Detailed,
            // while 99 matches none and yields the given default.
            Assert.Equal(BFPublicEnums.BFLogLevelEnum.L2_Detailed, BFEnums<BFPublicEnums.BFLogLevelEnum>.GetValueByValueINT(2, BFPublicEnums.BFLogLevelEnum.L0_None));
            Assert.Equal(BFPublicEnums.BFLogLevelEnum.L0_None, BFEnums<BFPublicEnums.BFLogLevelEnum>.GetValueByValueINT(99, BFPublicEnums.BFLogLevelEnum.L0_None));
            // With the flag true, the pieces "a", " b " and the empty tail are trimmed and empties
            // dropped, leaving just a and b.
            Assert.Equal(new[] { "a", "b" }, "a, b ,".SplitOrdinalIgnoreCase(",", true));
            Assert.Equal("xBx", "xax".ReplaceOrdinalIgnoreCase("A", "B"));
            // Matching ignores case but the replacement is inserted as given: every ab, AB and ab
            // in "abAB-ab" becomes X, giving "XX-X".
            Assert.Equal("XX-X", new StringBuilder("abAB-ab").ReplaceOrdinalIgnoreCase("ab", "X").ToString());
            var main = "a";
            // The string is changed through ref, with the separator placed between the old and the
            // new text.
            BFStrings.AppendWithSeparator(ref main, "_", "b");
            Assert.Equal("a_b", main);
            Assert.Equal("1,234", 1234.ToStringInvariantWithCommas());
            Assert.True(DateTime.MinValue.IsMinValue());
            Assert.Equal("x", new List<string> { "x", "y" }.RemoveAtAndReturn(0));
            // Values are URL-encoded with a leading ?, space as + and & as %26, in insertion
            // order; the next check parses the URL back with QueryParsed to show the encoding
            // reverses.
            var query = new System.Collections.Specialized.NameValueCollection { { "q", "a b&c" }, { "n", "1" } };
            Assert.Equal("?q=a+b%26c&n=1", query.QueryStringifyUrlEncodeValues());
            Assert.Equal("a b&c", new Uri("https://x.example/p" + query.QueryStringifyUrlEncodeValues()).QueryParsed()["q"]);
            // Half of width 10 is 5.
            Assert.Equal(5, new System.Drawing.Rectangle(0, 0, 10, 4).WidthHalf());
            Assert.Equal("a|b", new[] { "a", "b" }.Join("|"));
            // The two spaces before the vertical tab are expected to go while the tab itself
            // stays.
            Assert.Equal("one\vtwo", new StringBuilder("one  \vtwo").ScrubWhitespaceWithinAfter().ToString());
            Assert.Equal(("1.2", "1.2"), (BFFormat.FormatVersionBF(new Version(1, 2), BFPublicEnums.BFVersionFormatEnum.DownloadPage), BFFormat.FormatVersionNotBF(new Version(1, 2))));
            // de-DE uses a comma as decimal separator, so switching to it shows the invariant
            // formatting ignores CurrentCulture; finally restores the culture so later facts are
            // unaffected.
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                // 1234.5 keeps its one decimal, while 1234.567 with 2 decimals rounds to 1,234.57.
                Assert.Equal(("1,234.5", "1,234.57"), (1234.5m.ToStringInvariantWithCommas(), 1234.567m.ToStringInvariantWithCommas(2)));
            }
            finally
            {
                System.Globalization.CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void JsonIsWrittenAndReadBack()
        {
            // The writer reports through an out object, and output.JSON is read only after the
            // using block has disposed the writer.
            BFJSONWriterOut output;
            using (var writer = new BFJSONWriter(BFPublicEnums.BFJSONWriterFormattingEnum.Minified, out output))
            {
                // The accent and the embedded quotes test escaping, since reading back must return
                // the exact text.
                writer.AddPropertyString("name", "Café \"A\"");
                // The value is stored Base64-encoded, and ReadValueStringBase64 must decode it to
                // the original.
                writer.AddPropertyStringBase64("secret", "hidden");
                writer.AddPropertyInt("count", 3);
                // The array's scope is the using block, so both ints land inside items before it
                // closes.
                using (writer.StartPropertyArrayNeedDispose("items"))
                {
                    writer.AddArrayValueInt(1);
                    writer.AddArrayValueInt(2);
                }
            }
            var node = BFJson.ParseTHROWS(output.JSON);
            Assert.Equal("Café \"A\"", node.ReadValueString("name"));
            Assert.Equal("hidden", node.ReadValueStringBase64("secret"));
            Assert.Equal(3, node.ReadValueInt("count"));
            Assert.Equal(new[] { 1, 2 }, node.GetChildNode("items").Children.Select(c => c.ValueAsInt));
            // The slash path walks nested objects, and the numeric step indexes the array: a/b/2
            // is the third element, 30; -1 is the fallback.
            Assert.Equal(30, BFJson.ParseTHROWS("{\"a\":{\"b\":[10,20,30]}}").ReadValueInt("a/b/2", -1));
            // The non-throwing Parse is expected to return null on malformed input.
            Assert.Null(BFJson.Parse("{ broken"));

            BFJSONWriterOut empty;
            // A writer disposed with nothing added yields an empty string.
            new BFJSONWriter(BFPublicEnums.BFJSONWriterFormattingEnum.Minified, out empty).Dispose();
            Assert.Equal("", empty.JSON);

            // BFJSONWriterToJObject also reports through an out object, read after Dispose.
            var toObject = new BFJSONWriterToJObject(out var objectOut);
            toObject.AddPropertyBool("ok", true);
            toObject.Dispose();
            Assert.True(BFJson.ParseTHROWS(objectOut.JSON).ReadValueBool("ok"));
        }

        [Fact]
        public void TheOlderJsonFormatIsWrittenAndReadBack()
        {
#pragma warning disable CS0618
            BFJSONWriterOut output;
            using (var writer = new BFJSONWriterV2(BFPublicEnums.BFJSONWriterFormattingEnum.PlainSingleLine, out output))
            {
                writer.AddPropertyString("name", "a \"b\"");
                // The brace-less using scopes only the AddPropertyInt call, so n is written inside
                // inner, which the path inner/n reads later.
                using (writer.StartPropertyNeedDispose("inner")) writer.AddPropertyInt("n", 7);
            }
#pragma warning restore CS0618
            var node = BFJsonOLD.ParseTHROWS(output.JSON);
            Assert.Equal("a \"b\"", node.ReadValueString("name"));
            Assert.Equal(7, node.GetChildNodeNullable("inner/n").ValueInt);

            // BFJSONWriterV1 is read back through ToString rather than an out object.
            var v1 = new BFJSONWriterV1(false);
            v1.AddPropertyString("x", "y");
            Assert.Equal("y", BFJsonOLD.ParseTHROWS(v1.ToString()).ReadValueString("x"));
            // Both an unterminated string and a stray closing brace are rejected.
            Assert.False(BFJsonOLD.IsValid("{\"a\":\"b}"));
            Assert.False(BFJsonOLD.IsValid("{}}"));
            // Empty string values must still produce child nodes, checked at both the first and
            // the last property.
            var empties = BFJsonOLD.ParseTHROWS("{\"a\":\"\",\"b\":\"x\",\"c\":\"\"}");
            Assert.True(empties.HasChildNode("a") && empties.HasChildNode("c"));
            // With true passed, a top-level array parses into one child per element, here 2.
            Assert.Equal(2, BFJsonOLD.ParseTHROWS("[{\"a\":1},{\"a\":2}]", true).Children.Count());
        }

        [Fact]
        public void ApiRulesAndUsers()
        {
            // A request built for the CheckCentral product is expected to throw when asked for a
            // CloudShow function URL.
            var request = new BFAPIRequestV2(BFPublicEnums.BFProductID.CheckCentral, BFPublicEnums.BFAPIAppIDEnum.CheckCentral_Online);
            Assert.Throws<Exception>(() => request.Url(BFPublicEnums.BFAPIFunctionEnum.CloudShow_GetDevices));
            // A time two days ahead is rejected, and the reason comes back through the out status;
            // the current UTC time passes.
            Assert.False(BFAPI.IsDateTimeValid(DateTime.UtcNow.AddDays(2), out var status));
            Assert.Equal(BFPublicEnums.BFAPIResponseStatusEnum.ErrorDateTimeIsInFuture, status);
            Assert.True(BFAPI.IsDateTimeValid(DateTime.UtcNow, out status));
            Assert.True(BFAPI.IsErrorStatus(BFPublicEnums.BFAPIResponseStatusEnum.ErrorUnknown));
            Assert.Equal(BFPublicEnums.BFAPIAppIDEnum.FileSeek_Windows, BFAPI.GetAPIAppID_Windows(BFPublicEnums.BFProductID.FileSeek));
            // The same app id yields both its display name without the product prefix and the
            // product name alone.
            Assert.Equal("Apple iOS, Azure Hub", BFPublicEnums.BFAPIAppIDEnum.CloudShowManager_Xamarin_AppleiOS_AzureHub.GetDisplayNameWithoutProductNamePrefix());
            Assert.Equal("CloudShow Manager", BFPublicEnums.BFAPIAppIDEnum.CloudShowManager_Xamarin_AppleiOS_AzureHub.GetDisplayNameProductNameOnly());
            // A user with a name, a nonzero number and a fresh Guid counts as loaded; one built
            // from empty values does not.
            Assert.True(new BFAPIUser("Alex", 5, Guid.NewGuid()).IsUserLoaded);
            Assert.False(new BFAPIUser("", 0, Guid.Empty).IsUserLoaded);
        }

        [Fact]
        public void EncryptionRoundTripsAndAWrongKeyFails()
        {
            // A 32-byte key holding the values 1 to 32.
            var key = Enumerable.Range(1, 32).Select(i => (byte)i).ToArray();
            Assert.True(BFEncryptionAESV3.Encrypt("signage secret", key, out string encrypted));
            Assert.NotEqual("signage secret", encrypted);
            Assert.True(BFEncryptionAESV3.Decrypt(encrypted, key, out string decrypted));
            Assert.Equal("signage secret", decrypted);
            var wrong = key.Reverse().ToArray();
            // A key of the same bytes reversed may make Decrypt report failure or return other
            // text; the assert fails only if it succeeds and returns the original.
            Assert.True(!BFEncryptionAESV3.Decrypt(encrypted, wrong, out string garbled) || garbled != "signage secret");

            // The obsolete API takes key and IV wrapped in BFSecureValue: 32 key bytes 0 to 31,
            // and 16 IV bytes 0, 3, 6 up to 45.
            var aesKey = new BFSecureValue(Enumerable.Range(0, 32).Select(i => (byte)i).ToArray());
            var aesIV = new BFSecureValue(Enumerable.Range(0, 16).Select(i => (byte)(i * 3)).ToArray());
#pragma warning disable CS0618
            Assert.True(BFEncryptionAESV1_OBSOLETE.Encrypt("old data", aesKey, aesIV, out string oldEncrypted));
            Assert.True(BFEncryptionAESV1_OBSOLETE.Decrypt(oldEncrypted, aesKey, aesIV, out string oldDecrypted));
#pragma warning restore CS0618
            Assert.Equal("old data", oldDecrypted);

            // Digests are lowercased before comparing, so the check does not depend on the letter
            // case the hash methods emit.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", BFHash.GetHashMD5("abc", Encoding.UTF8).ToLowerInvariant());
            Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", BFHash.GetHashSHA1("abc", Encoding.UTF8).ToLowerInvariant());
            // CRC results come back through out parameters, with the bool reporting success.
            Assert.True(BFHash.GetHashCRC32("123456789", out uint crc32));
            Assert.Equal(0xA290E877u, crc32);
            var bytes = Encoding.ASCII.GetBytes("xx123456789");
            // Offset 2 and length 9 skip the xx prefix, so the partial CRC64 must equal the CRC64
            // of the bare digits.
            Assert.True(BFHash.GetHashCRC64(bytes, 2, 9, out ulong part));
            Assert.True(BFHash.GetHashCRC64(Encoding.ASCII.GetBytes("123456789"), out ulong whole));
            Assert.Equal(whole, part);
            // A 32-character hex digest passes the format check; a short non-hex string does not.
            Assert.True(BFHash.IsValidHashMD5("900150983cd24fb0d6963f7d28e17f72"));
            Assert.False(BFHash.IsValidHashMD5("xyz"));
            // Position 2 skips xx, so hashing the stream from there must equal hashing the string
            // abc.
            var stream = new System.IO.MemoryStream(Encoding.ASCII.GetBytes("xxabc")) { Position = 2 };
            Assert.Equal(BFHash.GetHashSHA256("abc", Encoding.ASCII), BFHash.GetHashSHA256(stream, false));
        }

        [Fact]
        public void XmlIsWrittenAndReadWithNamespaces()
        {
            // BFXMLWriter builds the text that BFXMLSimple then queries by XPath; the root section
            // is closed by the using block.
            var writer = new BFXMLWriter(false);
            using (var root = writer.StartSectionNeedDispose("root"))
            {
                // A raw < would break the XML, so reading back a<b shows it was escaped and
                // unescaped.
                root.AddString("name", "a<b");
                root.AddInt("n", 3);
                // The value is stored URL-encoded and GetValueString returns it still encoded,
                // a+b%26c.
                root.AddStringAsURLEncoded("u", "a b&c");
            }
            var xml = new BFXMLSimple(writer.XML);
            Assert.Equal("a<b", xml.GetValueString("/root/name"));
            Assert.Equal(3, xml.GetValueInt("/root/n"));
            Assert.Equal("a+b%26c", xml.GetValueString("/root/u"));

            // The s prefix must be registered through AddNamespace before XPath can use s:i; all
            // matches come back in document order, and the attribute read takes the first, id 7.
            var spaced = new BFXMLSimple("<r xmlns:s=\"urn:s\"><s:i id=\"7\">x</s:i><s:i id=\"8\">y</s:i></r>");
            spaced.AddNamespace("s", "urn:s");
            Assert.Equal(new[] { "x", "y" }, spaced.GetValueStrings("/r/s:i"));
            Assert.Equal("7", spaced.GetAttributeString("/r/s:i", "id"));
            // Malformed XML makes the constructor throw.
            Assert.Throws<Exception>(() => new BFXMLSimple("<r><unclosed></r>"));
            var nav = new System.Xml.XPath.XPathDocument(new System.IO.StringReader("<r/>")).CreateNavigator();
            // The path matches nothing, so each reader returns the supplied default unchanged.
            Assert.Equal("abcd", BFXML.GetXPathStringFromBase64Unicode(nav, "/r/missing", "abcd"));
            Assert.Equal(new DateTime(2020, 1, 1), BFXML.GetXPathDateTimeFromLong(nav, "/r/missing", new DateTime(2020, 1, 1)));
        }

        [Fact]
        public void HtmlIsStrippedAndEmailTyposAreRejected()
        {
            // With both flags true, tags are removed and the br becomes a newline.
            Assert.Equal("Hello World\nnext", BFHTML.RemoveHTML("<p>Hello <b>World</b><br/>next</p>", true, true));
            // With the fourth argument true, a link keeps its text and gains its href in square
            // brackets.
            Assert.Equal("Go [https://x.example]", BFHTML.RemoveHTML("<a href=\"https://x.example\">Go</a>", true, false, true));
            Assert.True(BFHTML.ContainsHTML("a <b>x</b>"));
            // A plus in the local part is accepted; a misspelt top-level or mail domain, a doubled
            // @ and a domain without a dot are rejected.
            Assert.True(BFEmails.CheckEmailAddress("a+b@example.co"));
            Assert.False(BFEmails.CheckEmailAddress("bob@example.con"));
            Assert.False(BFEmails.CheckEmailAddress("bob@gmial.com"));
            Assert.False(BFEmails.CheckEmailAddress("bob@@example.com"));
            Assert.False(BFEmails.CheckEmailAddress("bob@example"));
        }

        [Fact]
        public void TextQueriesMatchWordsPhrasesOperatorsAndPatterns()
        {
            // Plain words match if any one appears; -word excludes and +word requires, and with
            // the third argument false, case is ignored, so RED matches red.
            var any = new BFTextQuery("red blue", false, false, "");
            Assert.True(any.IsMatch("a blue car") && !any.IsMatch("green"));
            var not = new BFTextQuery("red -blue", false, false, "");
            Assert.True(not.IsMatch("RED car") && !not.IsMatch("red and blue"));
            var all = new BFTextQuery("+red +blue", false, false, "");
            Assert.True(all.IsMatch("red blue") && !all.IsMatch("red"));
            // A quoted phrase must occur whole; with the third argument true case counts, so "Red
            // car" fails.
            var phrase = new BFTextQuery("\"red car\"", false, true, "");
            Assert.True(phrase.IsMatch("a red car") && !phrase.IsMatch("a Red car"));
            // With the second argument true the query is a regular expression, and r.d needs
            // exactly one character between r and d.
            var pattern = new BFTextQuery("r.d", true, false, "");
            Assert.True(pattern.IsUsingRegEx && pattern.IsMatch("rod") && !pattern.IsMatch("rd"));
            // An invalid pattern or an unbalanced bracket sets IsError instead of throwing.
            Assert.True(new BFTextQuery("r[d", true, false, "").IsError);
            Assert.True(new BFTextQuery("(red", false, false, "").IsError);
        }

        [Fact]
        public void ACommandLineIsReadBackAsItWasBuilt()
        {
            // The built line is appended after a program name and parsed back; embedded quotes and
            // a trailing backslash check that quoting survives the round trip.
            var build = new BFCommandLineBuild();
            build.AddString("name", "say \"hi\"");
            build.AddInt("n", 5);
            build.AddBool("flag", true);
            // AddEmpty adds a name with no value.
            build.AddEmpty("go");
            build.AddString("path", @"C:\dir\");
            var parse = new BFCommandLineParse("", "app.exe " + build);

            // CommandNames keeps the order in which commands were added.
            Assert.Equal(new[] { "name", "n", "flag", "go", "path" }, parse.CommandNames);
            Assert.Equal("say \"hi\"", parse.GetCommandValueSimpleString("name", true));
            Assert.Equal(5, parse.GetCommandValueSimpleInt("n", true));
            Assert.True(parse.GetCommandValueSimpleBool("flag", true));
            // A repeated name appears only once in CommandNames.
            var repeated = new BFCommandLineParse("", "app.exe -a 1 -a 2 -b 3");
            Assert.Equal(new[] { "a", "b" }, repeated.CommandNames);
            Assert.Equal(3, repeated.GetCommandValueSimpleInt("b", true));
            Assert.Equal(@"C:\dir\", parse.GetCommandValueSimpleString("path", true));
            // A missing name throws, as does AddEmpty with a blank name.
            Assert.Throws<Exception>(() => parse.GetCommandValueSimpleString("missing", true));
            Assert.Throws<Exception>(() => new BFCommandLineBuild().AddEmpty(" "));

            // StandardResolverAllowPrivate lets MessagePack include private members, so the parsed
            // commands survive a serialize and deserialize copy.
            var options = MessagePack.MessagePackSerializerOptions.Standard.WithResolver(MessagePack.Resolvers.StandardResolverAllowPrivate.Instance);
            var copy = MessagePack.MessagePackSerializer.Deserialize<BFCommandLineParse>(MessagePack.MessagePackSerializer.Serialize(parse, options), options);
            Assert.Equal(5, copy.GetCommandValueSimpleInt("n", true));
        }

        [Fact]
        public void TheConsoleWritesPlainLines()
        {
            // Console output goes into a StringWriter and is restored in finally, so a failing
            // call can't leave later facts writing into it.
            var original = Console.Out;
            var output = new System.IO.StringWriter();
            Console.SetOut(output);
            try
            {
                BFConsole.WriteLine("Café ok", false);
                BFConsole.WriteLineError(new Exception("bad"), false);
            }
            finally
            {
                Console.SetOut(original);
            }
            // The accent is dropped from Café, lines end in \n and the error line carries the
            // exception message; StartsWith allows any text after.
            Assert.StartsWith("Cafe ok\nbad\n", output.ToString());
        }

        [Fact]
        public void ColoursConvertAndBlend()
        {
            // The HSL round trip may lose one unit to rounding, hence the ranges 199 to 200 and 59
            // to 60.
            var hsl = new BFColourHSL(System.Drawing.Color.FromArgb(255, 200, 40, 60));
            var back = hsl.ToColour(255);
            Assert.InRange(back.R, 199, 200);
            Assert.InRange(back.B, 59, 60);
            // Hex without #, colour names in any case and three-digit shorthand (f80 to ff8800)
            // all yield lowercase #rrggbb, and unparseable text yields the given fallback.
            Assert.Equal("#1e90ff", BFColourHTML.FromHTML("1E90FF").AsHTML);
            Assert.Equal("#ffffff", BFColourHTML.FromHTML("not a colour", BFColourHTML.White).AsHTML);
            Assert.Equal(new[] { "#ff0000", "#d3d3d3", "#ff8800" }, new[] { "red", "LightGrey", "f80" }.Select(v => BFColourHTML.FromHTML(v, BFColourHTML.White).AsHTML));
            // Opaque red blended with blue at alpha 128 comes out with red and blue near the
            // middle of 0 to 255.
            var blend = BFColour.BlendColours(new[] { System.Drawing.Color.FromArgb(255, 255, 0, 0), System.Drawing.Color.FromArgb(128, 0, 0, 255) });
            Assert.InRange(blend.R, 120, 130);
            Assert.InRange(blend.B, 125, 130);
            // Fully transparent inputs blend to alpha 0.
            Assert.Equal(0, BFColour.BlendColours(new[] { System.Drawing.Color.Transparent, System.Drawing.Color.FromArgb(0, 10, 20, 30) }).A);
        }

        [Fact]
        public void GeometryMeasuresAndBounds()
        {
            // Adding a size offsets the point: (1.5, 2) + (1, 1) = (2.5, 3).
            var point = new BFPointD(1.5m, 2m) + new BFSizeD(1m, 1m);
            Assert.Equal((2.5m, 3m), (point.X, point.Y));
            // Wider than tall is Landscape; 3 by 4 is Portrait.
            Assert.Equal(BFPublicEnums.BFOrientationEnum.Landscape, new BFRectangleD(0, 0, 10, 5).Orientation);
            Assert.Equal(BFPublicEnums.BFOrientationEnum.Portrait, new BFSize(3, 4).Orientation);
            // Bounds start invalid and grow to cover each rectangle processed: (10, 20, 5, 5) and
            // (0, 0, 3, 3) span 0 to 15 across and 0 to 25 down.
            var bounds = new BFBoundsCalc();
            Assert.False(bounds.HasValidBounds);
            bounds.Process(10, 20, 5, 5);
            bounds.Process(0, 0, 3, 3);
            Assert.Equal(new System.Drawing.Rectangle(0, 0, 15, 25), bounds.Bounds);
            // Radii 2 and 1 with centres 3 apart touch, since 3 = 2 + 1, and count as
            // intersecting; radii 1 and 1 with centres 5 apart do not.
            Assert.True(new BFCircle(0, 0, 2).Intersects(new BFCircle(3, 0, 1)));
            Assert.False(new BFCircle(0, 0, 1).Intersects(new BFCircle(5, 0, 1)));
            // The positions 1,23 and 12,3 read the same if their digits were joined without a
            // separator, yet their hashes must differ.
            Assert.NotEqual(new System.Drawing.Rectangle(1, 23, 4, 5).GetHashSHA1(), new System.Drawing.Rectangle(12, 3, 4, 5).GetHashSHA1());
        }

        [Fact]
        public void TimingHelpersCountIntervalsAndLimits()
        {
            // 90 seconds is 90,000 ms.
            Assert.Equal(90000u, BFInterval.FromSeconds(90).ValueAsMS);
            Assert.True(BFInterval.FromMS(1000) == BFInterval.FromSeconds(1));
            Assert.Equal(TimeSpan.FromDays(30), BFInterval.FromDays(30).ValueAsTimeSpan);
            // 60 days is 5,184,000,000 ms, above uint.MaxValue, yet the display text shows it in
            // full; MaxValue itself is uint.MaxValue ms.
            Assert.Equal(("5,184,000,000 ms", uint.MaxValue), (BFInterval.FromDays(60).ValueDisplayAsMS, BFInterval.MaxValue.ValueAsMS));
            // 250 of 1000 from 0 to 100 gives 25; an elapsed 2000 past the 1000 duration holds at
            // the end value, 20.
            Assert.Equal(25m, BFTween.GetTweenValueDecimal(0, 100, 250, 1000));
            Assert.Equal(20, BFTween.GetTweenValueInt(10, 20, 2000, 1000));
            // A limit of 3 lets the first three calls through and refuses the fourth.
            var throttle = new BFThrottle("t", 3, false);
            Assert.Equal(new[] { true, true, true, false }, Enumerable.Range(0, 4).Select(_ => throttle.IsAllowed()));
            Assert.True(BFTimeoutMS.Infinite.IsTimeoutInfinite);

            int calls = 0;
            // The loader counts its calls: Value loads once and then serves the cached 1 within
            // the 60-second interval, while ValueWithRefresh forces a second load.
            var cache = new BFCacheSingleValue<int>("c", -1, BFInterval.FromSeconds(60), (int current, out BFPublicEnums.BFCacheSingleValueEnum mode) => { mode = default; return ++calls; });
            Assert.Equal(new[] { 1, 1, 2 }, new[] { cache.Value, cache.Value, cache.ValueWithRefresh });
            // A loader that throws leaves the cache at its initial -1 instead of passing the
            // exception on.
            var failing = new BFCacheSingleValue<int>("f", -1, BFInterval.FromSeconds(60), (int current, out BFPublicEnums.BFCacheSingleValueEnum mode) => throw new InvalidOperationException());
            Assert.Equal(-1, failing.Value);

            var queue = new BFThreadSafeQueue<int>("q");
            queue.AddItem(1);
            // 1 is already queued, so only 2 is added; two removals return 1 then 2 and a third
            // reports empty.
            queue.AddItemIfNotExists(1);
            queue.AddItemIfNotExists(2);
            Assert.True(queue.RemoveItem(out var first));
            Assert.True(queue.RemoveItem(out var second));
            Assert.False(queue.RemoveItem(out _));
            Assert.Equal((1, 2), (first, second));
            // Declared before the timer, the event is disposed after it; the first tick after 20
            // ms must set it within five seconds.
            using var fired = new System.Threading.ManualResetEventSlim();
            using var timer = BFTimerThreading.GetTimer(_ => fired.Set(), BFInterval.FromMS(20));
            Assert.True(fired.Wait(5000));
            var timed = new BFSafeTimer(false, "t");
            Assert.False(timed.IsRunning);
        }

        [Fact]
        public void ProductsHaveNamesListsAndRetirement()
        {
            Assert.Equal("CloudShow Manager", BFProducts.GetProductNameDisplay(BFPublicEnums.BFProductID.CloudShowManager));
            // Pins the numeric value, so renumbering the enum fails this test.
            Assert.Equal(131, (int)BFPublicEnums.BFProductID.CloudShowManager);
            Assert.True(BFProducts.ProductIsRetired(BFPublicEnums.BFProductID.RETIRED_LockPic_RETIRED));
            // The retired listing holds only members whose names start with RETIRED_.
            var retired = BFProducts.GetProducts(BFPublicEnums.BFProductListModeEnum.RetiredApps);
            Assert.All(retired, p => Assert.StartsWith("RETIRED_", p.ToString()));
            // NULL appears in the list that includes BFS but not in the plain public list.
            Assert.Contains(BFPublicEnums.BFProductID.NULL, BFProducts.GetProductsAllPublicWithBFS());
            Assert.DoesNotContain(BFPublicEnums.BFProductID.NULL, BFProducts.GetProductsAllPublic());
            Assert.True(BFPublicEnums.BFProductID.FileSeek.IsProductListedOnWinGet());
            // An invalid product id and an undefined app id throw rather than return a name.
            Assert.Throws<Exception>(() => BFProducts.GetProductNameDisplay(BFPublicEnums.BFProductID.Invalid));
            Assert.Throws<Exception>(() => ((BFPublicEnums.BFAPIAppIDEnum)999).GetDisplayName());
        }

        [Fact]
        public void InstagramGivesATokenForACodeAndMediaForAToken()
        {
            // The Server process stays up for the whole test through using and is killed on
            // Dispose.
            using var server = new Server();
            var token = BFIntegrationInstagram.GetLongLivedAccessTokenFromAuthCode("1234567890", "instagram-app-secret", "AQDcode42", "https://signage.example/Instagram/Callback/");
            Assert.True(token.HasValidExpiryDate);
            // Exchanging the same auth code a second time is expected to return null.
            Assert.Null(BFIntegrationInstagram.GetLongLivedAccessTokenFromAuthCode("1234567890", "instagram-app-secret", "AQDcode42", "https://signage.example/Instagram/Callback/"));

            // The token goes by ref because the call can replace it; with a fresh token the
            // captions come back in order and the error text is empty.
            var media = BFIntegrationInstagram.GetMediaImages(ref token, 5, out var error);
            Assert.Equal("", error);
            Assert.Equal(new[] { "Fresh pastries", "Sunset view" }, media.Select(m => m.Caption));

            // A token expiring at DateTime.MinValue counts as stale; fetching with it still
            // returns one item and swaps a new encoded token in through the ref.
            var stale = new BFIntegrationInstagramAccessToken(token.AccessTokenEncoded, DateTime.MinValue);
            Assert.Single(BFIntegrationInstagram.GetMediaImages(ref stale, 1, out _));
            Assert.NotEqual(token.AccessTokenEncoded, stale.AccessTokenEncoded);
            Assert.StartsWith("https://api.instagram.com/oauth/authorize/?", BFIntegrationInstagram.BuildInstagramAuthorizeURL("1234567890", "https://signage.example/Instagram/Callback/", "https://c.example"));
        }

        [Fact]
        public void TheSmallerHelpers()
        {
            Assert.True(BFIPAddresses.IsPrivateLocalOrNullIpAddress("192.168.1.5"));
            Assert.True(BFIPAddresses.IsPrivateLocalOrNullIpAddress("172.20.0.1"));
            Assert.False(BFIPAddresses.IsPrivateLocalOrNullIpAddress("8.8.8.8"));
            // Messages run from outermost to innermost, one per line, followed by one bracketed
            // type name per level.
            Assert.StartsWith("outer\ninner", BFExceptions.BuildMessages(new Exception("outer", new Exception("inner")), false));
            Assert.Equal(string.Join(Environment.NewLine, "top", "middle", "root cause", "[System.Exception]", "[System.Exception]", "[System.Exception]"), BFExceptions.BuildMessages(new Exception("top", new Exception("middle", new Exception("root cause"))), false));
            Assert.Equal("Error", new BFEventLogItem("<x/>", 1, 2, 2, "src", "msg", "user", DateTime.UtcNow).LevelName);
            Assert.True(BFVideoPlayer.IsSupportedFileType("clip.mp4") && !BFVideoPlayer.IsSupportedFileType("notes.txt"));
            // An index past the end returns the fallback instead of throwing.
            Assert.Equal(-1, new BFListReadOnly<int>(new List<int> { 5, 6 }, true).GetItemAt(9, -1));
            // Keys keep first-insertion order: assigning to the existing key b changes its value
            // without moving it, and the int indexer reads by position.
            var ordered = new BFDictionaryOrdered<string, int>();
            ordered.Add("b", 2);
            ordered["a"] = 1;
            ordered["b"] = 3;
            Assert.Equal(new[] { "b", "a" }, ordered.Keys);
            Assert.Equal((2, 3, 1), (ordered.Count, ordered[0], ordered[1]));
            Assert.Equal(5, BFEmptyInt.ReadEmptyInt(BFEmptyInt.MakeEmptyInt(5)));
            int x = 1, y = 2;
            BFSwap.Swap(ref x, ref y);
            Assert.Equal((2, 1), (x, y));
            Assert.Equal("1-2-3", BFArrays.Join(new[] { 1, 2, 3 }, "-"));
            // Values outside 0 to 5 and repeats are dropped, so 3,1,3,9 gives 3,1.
            Assert.Equal(new[] { 3, 1 }, BFArrays.GetIntArray("3,1,3,9", ',', 0, 5, false));
            // With equal second arguments, a orders before b.
            Assert.True(new BFEventChannel("a", "p").CompareTo(new BFEventChannel("b", "p")) < 0);
            // InRange takes the low bound first, so HDN_LAST is the smaller of the two codes.
            Assert.InRange(BFNativeConsts.HDN_ITEMCHANGEDW, BFNativeConsts.HDN_LAST, BFNativeConsts.HDN_FIRST);
            // ConvertBack negates too, turning true into false.
            Assert.Equal(false, new XamarinShell.Converters.InverseBoolConverter().ConvertBack(true, typeof(bool), null, null));
        }

        [Fact]
        public void ZipAndGZipRoundTrip()
        {
            // 5000 repeated bytes compress well, and the tail checks the end of the data survives.
            var data = Encoding.UTF8.GetBytes(new string('z', 5000) + "end");
            // Two entries go in; extraction returns them in the same order with a.txt's bytes
            // unchanged.
            Assert.True(BFZip.CreateZipArchive(new List<BFZipFile> { new BFZipFile("a.txt", data), new BFZipFile("b.txt", new byte[] { 1, 2 }) }, out var archive));
            Assert.True(BFZip.ExtractZipArchiveFromBytes(archive, out var files));
            Assert.Equal(new[] { "a.txt", "b.txt" }, files.Select(f => f.FileName));
            Assert.Equal(data, files[0].FileData);
            // Three bytes that are not an archive make extraction report false rather than throw.
            Assert.False(BFZip.ExtractZipArchiveFromBytes(new byte[] { 1, 2, 3 }, out _));
            Assert.Equal(data, BFGZip.DecompressDONOTUSE(BFGZip.CompressDONOTUSE(data)));
        }
    }
}
