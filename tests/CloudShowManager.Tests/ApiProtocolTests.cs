/*
 * Unit tests of the API protocol layer. They check three things: a request's auth data and
 * properties survive writing, compression and decompression; a response's status and message come
 * from its error node; and a route built from ids parses back to the same ids.
 */
using System;
using System.Collections.Specialized;
using ElvoRio;
using GalriRix;
using Xunit;

namespace CloudShowManager.Tests
{
    public class ApiProtocolTests
    {
        /// <summary>
        /// Finishes a request the way it would be sent. The writer is disposed first, as
        /// Store.Handle does before returning its output. The body is then compressed, the chosen
        /// mode travels as an invariant-culture integer in a header, and decompression reads the
        /// mode back from that header.
        /// </summary>
        private static BFJsonNode ReadBack(BFAPIRequestV2 request)
        {
            request.JSONWriter.Dispose();
            byte[] data = BFAPICompressionV2.CompressDataClientTHROWS(request.JSONWriterOut, out var mode, out _, out _);
            var headers = new NameValueCollection { [BFAPIV2.BFAPIHeader_CompressionMode] = ((int)mode).ToStringInvariant() };
            return BFAPICompressionV2.DecompressDataClientTHROWS(data, BFAPICompressionV2.ReadCompressionModeHeader(headers), out _);
        }

        [Fact]
        public void RequestCarriesAuthAndParametersThroughCompression()
        {
            var request = new BFAPIRequestV2(BFPublicEnums.BFProductID.CloudShow, BFPublicEnums.BFAPIAppIDEnum.CloudShowManager_Xamarin_GoogleAndroid_AzureHub);
            request.AddAuthenticationDataManuallyDONOTUSE("user@example.com", "secret1", "");
            // A 20000-character value, checked by its length after the round trip, so a large body
            // must come back whole.
            request.JSONWriter.AddPropertyString("note", new string('x', 20000));

            var node = ReadBack(request);

            Assert.Equal("user@example.com", node.GetChildNodeNullable(BFAPIV2Key.AuthenticateNode).ReadValueString(BFAPIV2Key.LoginEmail));
            Assert.Equal(20000, node.ReadValueString("note").Length);
            Assert.EndsWith("/GetDevices/", request.Url(BFPublicEnums.BFAPIFunctionEnum.CloudShow_GetDevices));
        }

        [Fact]
        public void ResponseStatusComesFromTheErrorNode()
        {
            var request = new BFAPIRequestV2(BFPublicEnums.BFProductID.CloudShow, BFPublicEnums.BFAPIAppIDEnum.CloudShowManager_Xamarin_GoogleAndroid_AzureHub);
            var ok = new BFAPIResponseV2(request, BFJson.ParseTHROWS("{\"orgs\":[]}"), "");
            Assert.Equal(BFPublicEnums.BFAPIResponseStatusEnum.OK, ok.Status);

            var coded = new BFAPIResponseV2(request, BFJson.ParseTHROWS("{\"error\":{\"id\":" + (int)BFPublicEnums.BFAPIResponseStatusEnum.ErrorIncorrectTwoFactorCode + "}}"), "");
            Assert.Equal(BFPublicEnums.BFAPIResponseStatusEnum.ErrorIncorrectTwoFactorCode, coded.Status);
            // An error node with an id but no message still yields a non-empty Message.
            Assert.NotEqual("", coded.Message);

            // The message is sent Base64-encoded, as Store writes it. Id 1 is asserted to read as
            // ErrorCustomMessage with the decoded text.
            var custom = new BFAPIResponseV2(request, BFJson.ParseTHROWS("{\"error\":{\"id\":1,\"message\":\"" + BFConvert.ConvertToBase64String("Bad login") + "\"}}"), "");
            Assert.Equal(BFPublicEnums.BFAPIResponseStatusEnum.ErrorCustomMessage, custom.Status);
            Assert.Equal("Bad login", custom.Message);
        }

        [Fact]
        public void RouteIsBuiltAndParsedBack()
        {
            Guid owner = Guid.NewGuid(), group = Guid.NewGuid();
            var route = GalriRixRoute.Group(owner, group).Route;

            var ids = GalriRixRoute.ParseID(GalriRixRoute.BaseRoute + "/" + route);

            Assert.Equal(owner, ids["owner"]);
            Assert.Equal(group, ids["group"]);
            // A route without the base-route prefix, here built for an empty org id, parses to no
            // ids.
            Assert.Empty(GalriRixRoute.ParseID(GalriRixRoute.Org(Guid.Empty).Route));
        }
    }
}
