using App.Configuration;
using Common.Utilities;
using Controller.Client;
using Xunit;

namespace Tests.Arguments
{
    /// <summary>The "-key value" parsers of 003, 005 and 015, through their typed classes.</summary>
    public class ArgumentParserTests
    {
        [Fact]
        public void ClientSettingsResolvesKeysAndSpaces()
        {
            var s = new ClientSettings(new[] { "-customerid", "42", "-CustomerId", "43", "stray",
                "-SecureClientFile", "C:\\My~$~Files\\a~$~b.json", "-ProxyPort" });
            Assert.Equal("42", s.CustomerId);                       // prefix added, first of a repeated key wins
            Assert.Equal("C:\\My Files\\a b.json", s.SecureClientFile);
            Assert.Equal(0, s.ProxyPort);                            // trailing key without a value is dropped
            Assert.Equal("api-us.cloud.com", s.RegionApiEndpoint);

            var slash = new ClientSettings(new[] { "/CustomerId", "7", "-CustomerId", "8" }, "/");
            Assert.Equal("7", slash.CustomerId);
        }

        [Fact]
        public void ControllerSettingsResolvesKeysAndSpaces()
        {
            var s = new ControllerSettings(new[] { "-Port", "-8080", "-port", "9", "-LogFilePath", "/var/my~$~log", "-UserName" });
            Assert.Equal("-8080", s.Port);                           // a value is taken even when it looks like a key
            Assert.Equal("/var/my log", s.LogFilePath);
            Assert.Null(s.UserName);
            Assert.Equal("none", s.PreferredControllerIp);
        }

        [Fact]
        public void ArgumentsUtilResolvesKeysAndDefaults()
        {
            var a = new ArgumentsUtil(new[] { "-model", "Free", "-Model", "paid", "-CompType", "a~$~b", "-Verbose", "no", "-ProxyEnabled" });
            Assert.Equal("Free", a.Model);
            Assert.Equal("a~$~b", a.ComponentType);                  // 015 has no space substitution
            Assert.False(a.Verbose);
            Assert.False(a.isProxyEnabled);

            var d = new ArgumentsUtil(new[] { "-ProxyEnabled", "True" });
            Assert.Equal("none", d.Model);
            Assert.True(d.Verbose);
            Assert.True(d.isProxyEnabled);
        }
    }
}
