// Stand-in for the Instagram sign-in and media endpoints that BFIntegrationInstagram calls (a
// sign-in service that can't be had here), answering from the seed's "instagram" part: an auth
// code gives a short-lived token, that gives a long-lived one, and a token gives its user's media.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

namespace CloudShowServer
{
    /// <summary>
    /// Tokens live in two in-memory dictionaries and never expire. A short-lived token works until
    /// it is exchanged, where Instagram's lapse after an hour. A long-lived one works until it is
    /// refreshed, though the reply claims 60 days. A refresh is accepted at any token age, unlike
    /// Instagram's one-day minimum, and the media list comes back whole, without Instagram's paging
    /// cursors.
    /// </summary>
    public class Instagram
    {
        private const int LongLivedSeconds = 60 * 24 * 3600;
        private readonly JObject Seed;
        private readonly Dictionary<string, string> ShortTokens = new Dictionary<string, string>();
        private readonly Dictionary<string, string> LongTokens = new Dictionary<string, string>();

        public Instagram(JObject seed)
        {
            Seed = seed;
        }

        private static IResult Error(string message) => Results.Text(new JObject { ["error"] = new JObject { ["message"] = message } }.ToString(), "application/json", statusCode: 400);

        private static IResult Json(JObject value) => Results.Text(value.ToString(), "application/json");

        private string NewToken(Dictionary<string, string> tokens, string user)
        {
            var token = "IG" + Guid.NewGuid().ToString("N");
            tokens[token] = user;
            return token;
        }

        public void Map(WebApplication app)
        {
            app.MapPost("/oauth/access_token", async (HttpContext context) =>
            {
                var form = await context.Request.ReadFormAsync();
                lock (this)
                {
                    if (form["client_id"] != (string)Seed["appID"] || form["client_secret"] != (string)Seed["appSecret"]) return Error("Invalid client credentials");
                    if (form["grant_type"] != "authorization_code" || form["redirect_uri"] != (string)Seed["redirectURL"]) return Error("Invalid grant or redirect URI");
                    var user = (string)Seed["codes"][form["code"].ToString()];
                    if (user == null) return Error("Invalid authorization code");
                    ((JObject)Seed["codes"]).Remove(form["code"].ToString());
                    return Json(new JObject { ["access_token"] = NewToken(ShortTokens, user), ["user_id"] = user });
                }
            }).RequireHost("api.instagram.com");

            app.MapGet("/access_token", (HttpContext context) =>
            {
                var query = context.Request.Query;
                lock (this)
                {
                    if (query["grant_type"] != "ig_exchange_token" || query["client_secret"] != (string)Seed["appSecret"]) return Error("Invalid exchange request");
                    if (!ShortTokens.Remove(query["access_token"].ToString(), out var user)) return Error("Invalid OAuth access token");
                    return Json(new JObject { ["access_token"] = NewToken(LongTokens, user), ["token_type"] = "bearer", ["expires_in"] = LongLivedSeconds });
                }
            }).RequireHost("graph.instagram.com");

            app.MapGet("/refresh_access_token", (HttpContext context) =>
            {
                var query = context.Request.Query;
                lock (this)
                {
                    if (query["grant_type"] != "ig_refresh_token" || !LongTokens.Remove(query["access_token"].ToString(), out var user)) return Error("Invalid OAuth access token");
                    return Json(new JObject { ["access_token"] = NewToken(LongTokens, user), ["token_type"] = "bearer", ["expires_in"] = LongLivedSeconds });
                }
            }).RequireHost("graph.instagram.com");

            app.MapGet("/me/media/", (HttpContext context) =>
            {
                var query = context.Request.Query;
                lock (this)
                {
                    if (!LongTokens.TryGetValue(query["access_token"].ToString(), out var user)) return Error("Invalid OAuth access token");
                    var fields = query["fields"].ToString().Split(',');
                    var media = Seed["users"][user]["media"].Children<JObject>()
                        .Select(m => new JObject(m.Properties().Where(p => fields.Contains(p.Name))));
                    return Json(new JObject { ["data"] = new JArray(media) });
                }
            }).RequireHost("graph.instagram.com");
        }
    }
}
