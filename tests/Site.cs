/*
 * Gives the tests blocking HTTP calls to the site and single-value SQL against its database file.
 * Tests run one at a time, as set by the assembly attribute, because they share one site, its
 * cache and one database file.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Net.Http;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HelloWorld.Tests
{
    /// <summary>
    /// The site that script/test starts: SITE_URL is its address, SITE_DB its database file.
    /// </summary>
    static class Site
    {
        /// <summary>
        /// One shared client for all tests, and relative addresses resolve against SITE_URL.
        /// </summary>
        static readonly HttpClient Client = new HttpClient
        {
            BaseAddress = new Uri(Environment.GetEnvironmentVariable("SITE_URL")),
            Timeout = TimeSpan.FromMinutes(2)
        };

        public static string Database = Environment.GetEnvironmentVariable("SITE_DB");

        /// <summary>
        /// Returns the response whatever its status, for tests that expect an error; Text instead
        /// throws on a failing status.
        /// </summary>
        public static HttpResponseMessage Get(string address)
        {
            return Client.GetAsync(address).Result;
        }

        public static string Text(string address)
        {
            return Client.GetStringAsync(address).Result;
        }

        public static string Post(string address, Dictionary<string, string> form)
        {
            var response = Client.PostAsync(address, new FormUrlEncodedContent(form)).Result;
            // Throws on a failing status, so a posting test stops here instead of searching an
            // error page.
            response.EnsureSuccessStatusCode();
            return response.Content.ReadAsStringAsync().Result;
        }

        public static object Scalar(string sql, params SQLiteParameter[] parameters)
        {
            // Opens a new connection per call and closes it on return; the result is the first
            // column of the first row.
            using (var connection = new SQLiteConnection("data source=" + Database))
            using (var command = new SQLiteCommand(sql, connection))
            {
                connection.Open();
                command.Parameters.AddRange(parameters);
                return command.ExecuteScalar();
            }
        }
    }
}
