/*
 * Tests GAMethods in three ways: the hashed user ID, the form body it builds for one analytics
 * hit, and the registry check that decides whether analytics are sent. The registry check reads
 * the analytics key from a registry that starts out empty for each test run.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using GA;
using Microsoft.Win32;
using Xunit;

namespace JalvoVel.Tests
{
    public class GAMethodsTests
    {
        private const string AnalyticsKey = @"HKEY_LOCAL_MACHINE\Software\WOW6432Node\NorleLor\CADD\Analytics";

        /// <summary>
        /// A static constructor runs once before any test in the class. That puts the empty
        /// registry folder in place before sendAnalyticsCheck first reads the key, and each run
        /// gets its own random folder.
        /// </summary>
        static GAMethodsTests()
        {
            // Mono keeps the registry in files: give these tests a fresh, empty one.
            string registry = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(registry);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registry);
        }

        [Fact]
        public void HashUserIDIsTheHexSha256OfUserNameAndSalt()
        {
            // Builds the expected value on its own: the UTF-8 bytes of the user name plus the salt
            // are hashed, then each byte is written as two lowercase hex digits, so 10 becomes 0a.
            byte[] expected = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(Environment.UserName + "SALT_PLACEHOLDER"));

            Assert.Equal(string.Concat(expected.Select(b => b.ToString("x2"))), GAMethods.hashUserID());
        }

        [Fact]
        public async Task GetHTTPvalueBuildsTheFormInProtocolOrder()
        {
            // The expected body shows how the arguments map: the first goes to v, the second to
            // tid and the third to t. The fourth and fifth are joined by a dot into an, the sixth
            // goes to av, and the fifth and seventh are joined into cd. The cid value comes from
            // hashUserID.
            string body = await GAMethods.getHTTPvalue("1", "UA-1", "screenview", "ODOTcadd", "StandardsSync", "StandardsSync.1.0.0.0", "Open").ReadAsStringAsync();

            Assert.Equal("v=1&tid=UA-1&cid=" + GAMethods.hashUserID() + "&t=screenview&an=ODOTcadd.StandardsSync&av=StandardsSync.1.0.0.0&cd=StandardsSync.Open", body);
        }

        [Fact]
        public void SendAnalyticsCheckIsTrueOnlyForOptInTRUE()
        {
            // With no key in the fresh registry the check is false, and lowercase true is still
            // false, so the value is compared case by case.
            Assert.False(GAMethods.sendAnalyticsCheck());

            Registry.SetValue(AnalyticsKey, "OptIn", "true");
            Assert.False(GAMethods.sendAnalyticsCheck());

            Registry.SetValue(AnalyticsKey, "OptIn", "TRUE");
            Assert.True(GAMethods.sendAnalyticsCheck());
        }
    }
}
