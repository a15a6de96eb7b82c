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
            Assert.Equal(42, BFConvert.ToInt(" 42 "));
            Assert.Equal(0, BFConvert.ToInt("forty"));
            Assert.Equal(1.5m, BFConvert.ToDecimal("1.5"));
            Assert.True(BFConvert.ToBool("1"));
            Assert.True(BFConvert.ToBool("true"));
            Assert.False(BFConvert.ToBool("no"));
            Assert.Equal(Guid.Empty, BFConvert.ToGuid("not-a-guid"));
            Assert.Equal(new DateTime(2024, 3, 5).Ticks, BFConvert.ToDateTimeFromLong(new DateTime(2024, 3, 5).Ticks.ToString()).Ticks);
            Assert.Equal("3 days", BFFormat.BuildPluralWithNumberAlways(3, "days", "day", "days"));
            Assert.Equal("1 day", BFFormat.BuildPluralWithNumberAlways(1, "days", "day", "days"));
            Assert.Equal(5, BFMath.GetDistance(0, 0, 3, 4));
            Assert.Equal(0m, BFMath.DivideSafe(1, 0));
            Assert.Equal(BFPublicEnums.BFLogLevelEnum.L2_Detailed, BFEnums<BFPublicEnums.BFLogLevelEnum>.GetValueByValueINT(2, BFPublicEnums.BFLogLevelEnum.L0_None));
            Assert.Equal(BFPublicEnums.BFLogLevelEnum.L0_None, BFEnums<BFPublicEnums.BFLogLevelEnum>.GetValueByValueINT(99, BFPublicEnums.BFLogLevelEnum.L0_None));
            Assert.Equal(new[] { "a", "b" }, "a, b ,".SplitOrdinalIgnoreCase(",", true));
            Assert.Equal("xBx", "xax".ReplaceOrdinalIgnoreCase("A", "B"));
            var main = "a";
            BFStrings.AppendWithSeparator(ref main, "_", "b");
            Assert.Equal("a_b", main);
        }

        [Fact]
        public void JsonIsWrittenAndReadBack()
        {
            BFJSONWriterOut output;
            using (var writer = new BFJSONWriter(BFPublicEnums.BFJSONWriterFormattingEnum.Minified, out output))
            {
                writer.AddPropertyString("name", "Café \"A\"");
                writer.AddPropertyStringBase64("secret", "hidden");
                writer.AddPropertyInt("count", 3);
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
            Assert.Null(BFJson.Parse("{ broken"));

            BFJSONWriterOut empty;
            new BFJSONWriter(BFPublicEnums.BFJSONWriterFormattingEnum.Minified, out empty).Dispose();
            Assert.Equal("", empty.JSON);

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
                using (writer.StartPropertyNeedDispose("inner")) writer.AddPropertyInt("n", 7);
            }
#pragma warning restore CS0618
            var node = BFJsonOLD.ParseTHROWS(output.JSON);
            Assert.Equal("a \"b\"", node.ReadValueString("name"));
            Assert.Equal(7, node.GetChildNodeNullable("inner/n").ValueInt);

            var v1 = new BFJSONWriterV1(false);
            v1.AddPropertyString("x", "y");
            Assert.Equal("y", BFJsonOLD.ParseTHROWS(v1.ToString()).ReadValueString("x"));
            Assert.False(BFJsonOLD.IsValid("{\"a\":\"b}"));
            Assert.False(BFJsonOLD.IsValid("{}}"));
        }

        [Fact]
        public void ApiRulesAndUsers()
        {
            var request = new BFAPIRequestV2(BFPublicEnums.BFProductID.CheckCentral, BFPublicEnums.BFAPIAppIDEnum.CheckCentral_Online);
            Assert.Throws<Exception>(() => request.Url(BFPublicEnums.BFAPIFunctionEnum.CloudShow_GetDevices));
            Assert.False(BFAPI.IsDateTimeValid(DateTime.UtcNow.AddDays(2), out var status));
            Assert.Equal(BFPublicEnums.BFAPIResponseStatusEnum.ErrorDateTimeIsInFuture, status);
            Assert.True(BFAPI.IsDateTimeValid(DateTime.UtcNow, out status));
            Assert.True(BFAPI.IsErrorStatus(BFPublicEnums.BFAPIResponseStatusEnum.ErrorUnknown));
            Assert.Equal(BFPublicEnums.BFAPIAppIDEnum.FileSeek_Windows, BFAPI.GetAPIAppID_Windows(BFPublicEnums.BFProductID.FileSeek));
            Assert.Equal("Apple iOS, Azure Hub", BFPublicEnums.BFAPIAppIDEnum.CloudShowManager_Xamarin_AppleiOS_AzureHub.GetDisplayNameWithoutProductNamePrefix());
            Assert.Equal("CloudShow Manager", BFPublicEnums.BFAPIAppIDEnum.CloudShowManager_Xamarin_AppleiOS_AzureHub.GetDisplayNameProductNameOnly());
            Assert.True(new BFAPIUser("Alex", 5, Guid.NewGuid()).IsUserLoaded);
            Assert.False(new BFAPIUser("", 0, Guid.Empty).IsUserLoaded);
        }

        [Fact]
        public void EncryptionRoundTripsAndAWrongKeyFails()
        {
            var key = Enumerable.Range(1, 32).Select(i => (byte)i).ToArray();
            Assert.True(BFEncryptionAESV3.Encrypt("signage secret", key, out string encrypted));
            Assert.NotEqual("signage secret", encrypted);
            Assert.True(BFEncryptionAESV3.Decrypt(encrypted, key, out string decrypted));
            Assert.Equal("signage secret", decrypted);
            var wrong = key.Reverse().ToArray();
            Assert.True(!BFEncryptionAESV3.Decrypt(encrypted, wrong, out string garbled) || garbled != "signage secret");

            var aesKey = new BFSecureValue(Enumerable.Range(0, 32).Select(i => (byte)i).ToArray());
            var aesIV = new BFSecureValue(Enumerable.Range(0, 16).Select(i => (byte)(i * 3)).ToArray());
#pragma warning disable CS0618
            Assert.True(BFEncryptionAESV1_OBSOLETE.Encrypt("old data", aesKey, aesIV, out string oldEncrypted));
            Assert.True(BFEncryptionAESV1_OBSOLETE.Decrypt(oldEncrypted, aesKey, aesIV, out string oldDecrypted));
#pragma warning restore CS0618
            Assert.Equal("old data", oldDecrypted);

            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", BFHash.GetHashMD5("abc", Encoding.UTF8).ToLowerInvariant());
            Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", BFHash.GetHashSHA1("abc", Encoding.UTF8).ToLowerInvariant());
            Assert.True(BFHash.GetHashCRC32("123456789", out uint crc32));
            Assert.Equal(0xA290E877u, crc32);
            var bytes = Encoding.ASCII.GetBytes("xx123456789");
            Assert.True(BFHash.GetHashCRC64(bytes, 2, 9, out ulong part));
            Assert.True(BFHash.GetHashCRC64(Encoding.ASCII.GetBytes("123456789"), out ulong whole));
            Assert.Equal(whole, part);
            Assert.True(BFHash.IsValidHashMD5("900150983cd24fb0d6963f7d28e17f72"));
            Assert.False(BFHash.IsValidHashMD5("xyz"));
        }

        [Fact]
        public void ZipAndGZipRoundTrip()
        {
            var data = Encoding.UTF8.GetBytes(new string('z', 5000) + "end");
            Assert.True(BFZip.CreateZipArchive(new List<BFZipFile> { new BFZipFile("a.txt", data), new BFZipFile("b.txt", new byte[] { 1, 2 }) }, out var archive));
            Assert.True(BFZip.ExtractZipArchiveFromBytes(archive, out var files));
            Assert.Equal(new[] { "a.txt", "b.txt" }, files.Select(f => f.FileName));
            Assert.Equal(data, files[0].FileData);
            Assert.False(BFZip.ExtractZipArchiveFromBytes(new byte[] { 1, 2, 3 }, out _));
            Assert.Equal(data, BFGZip.DecompressDONOTUSE(BFGZip.CompressDONOTUSE(data)));
        }
    }
}
