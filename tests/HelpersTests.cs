/*
 * Tests Helpers against a faked web request. SetRequest builds an HttpContext with the given query
 * string, and ProjectRequestServiceTests reuses it. The query string feeds GetVar, and the request
 * address feeds GetUserIP.
 */
using System.IO;
using System.Web;
using System.Web.Hosting;
using Xunit;

namespace ProjectRequestTest.Core.Tests
{
    public class HelpersTests
    {
        // Does the web host's part: the current request carries the given query string, from 127.0.0.1
        internal static void SetRequest(string query)
        {
            _ = Properties.ConnectionString; // read before System.Web takes over the configuration
            // This replaces any earlier context, so each test that reads the request calls
            // SetRequest first.
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest("/", Directory.GetCurrentDirectory(), "default.aspx", query, new StringWriter()));
        }

        [Fact]
        public void GetVarReadsOnlyNaturalNumbers()
        {
            SetRequest("id=42&name=abc");
            Assert.Equal(42, Helpers.GetVar("id"));
            Assert.Equal(0, Helpers.GetVar("name"));
            Assert.Equal(0, Helpers.GetVar("absent"));
        }

        [Fact]
        public void GetUserIPIsTheRequestAddress()
        {
            SetRequest("");
            Assert.Equal("127.0.0.1", Helpers.GetUserIP());
        }

        [Fact]
        public void ValidateEmailRefusesMalformedAndEmpty()
        {
            Assert.True(Helpers.ValidateEmail("jane.doe@example.com"));
            // A domain without a dot is refused, and so is an empty string.
            Assert.False(Helpers.ValidateEmail("jane.doe@example"));
            Assert.False(Helpers.ValidateEmail(""));
        }

        [Fact]
        public void GenerateNumericCodeLiesInRange()
        {
            long code = Helpers.GenerateNumericCode();
            // The upper bound 16777215 is the largest 24-bit value, so the code always fits an
            // int.
            Assert.InRange(code, 1, 16777215);
        }
    }
}
