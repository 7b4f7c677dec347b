using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Xunit;
using zenroTia.Common.Config;
using zenroTia.Common.Utilities;
using zenroTia.Data.Interface;

namespace Tests.DataInterface
{
    /// <summary>006: the script file format, Crypt, the setup ini and the TOTP secret check.</summary>
    public class DataInterfaceTests
    {
        [Fact]
        public void ScriptWrittenByDataWriterReadsBackTheSameFromFileAndFromDocument()
        {
            var writer = new DataWriter();
            writer.CreateXmlFile("UTF-8");
            writer.WriteTransaction("Login", true);
            writer.WriteActivity(true, "open", "http://127.0.0.1/a?x=1&y=<2>", "", "");
            writer.WriteActivity(false, "typewithencrypt", "//input[@id='p']", "xpath", Crypt.Encrypt("pa ss"));
            writer.WriteTransaction("Off", false);
            writer.WriteActivity(true, "echo", "line 1\nline 2", "", null);
            writer.WriteActivityMaxWaitTime("45");
            writer.WriteActivityWaitTime("3");
            writer.WriteBrowserDefaultUserProfile("True");
            writer.WriteIgnoreCertErrors("True");
            string path = Path.GetTempFileName();
            Assert.True(writer.SaveXMLFile(path));

            var fromFile = new DataReader();
            Assert.True(fromFile.LoadXmlFile(path));
            var document = new XmlDocument();
            document.LoadXml(writer.GetXMLString(Encoding.UTF8));
            var fromDocument = new DataReader();
            Assert.True(fromDocument.LoadXmlFile(document));

            foreach (var reader in new[] { fromFile, fromDocument })
            {
                var transactions = reader.GetAllTransactions();
                Assert.Equal(new[] { "Login|True|2", "Off|False|1" }, transactions.Select(t => t.Name + "|" + t.IsEnabled + "|" + t.Activities.Count));
                Activity open = transactions[0].Activities[0], type = transactions[0].Activities[1], echo = transactions[1].Activities[0];
                Assert.Equal("http://127.0.0.1/a?x=1&y=<2>", open.Target);
                Assert.True(open.IsEnabled);
                Assert.False(type.IsEnabled);
                Assert.Equal("xpath", type.TargetSelector);
                Assert.Equal("pa ss", Crypt.Decrypt(type.Value));
                Assert.Equal("echo|line 1\nline 2|", echo.Command + "|" + echo.Target + "|" + echo.Value);
                Assert.Equal(45, reader.GetActivityMaxWaitTime());
                Assert.Equal(3, reader.GetActivityWaitTime());
                Assert.True(reader.GetBrowserDefaultUserProfile());
                Assert.True(reader.GetIgnoreCertErrors());
            }
        }

        [Fact]
        public void ReaderRefusesOtherXmlAndDefaultsMissingSettings()
        {
            var other = new XmlDocument();
            other.LoadXml("<ScriptList/>");
            Assert.False(new DataReader().LoadXmlFile(other));

            var bare = new XmlDocument();
            bare.LoadXml("<Script><Transaction Name='T'><Activity><Command>open</Command></Activity></Transaction></Script>");
            var reader = new DataReader();
            Assert.True(reader.LoadXmlFile(bare));
            Assert.True(reader.GetAllTransactions()[0].Activities[0].IsEnabled);
            Assert.Equal(AppSettings.DefaultActivityMaxWaitTime, reader.GetActivityMaxWaitTime());
            Assert.Equal(AppSettings.DefaultIgnoreCertErrors, reader.GetIgnoreCertErrors());
        }

        [Theory]
        [InlineData("admin")]
        [InlineData("p&ss=w+rd%ü")]
        public void CryptPairsRoundTripAndTheOldFormIsFormSafe(string text)
        {
            Assert.Equal(text, Crypt.Decrypt(Crypt.Encrypt(text)));
            Assert.NotEqual(text, Crypt.Encrypt(text));
            string old = Crypt.EncryptOld(text);
            Assert.Equal(text, Crypt.DecryptOld(old));
            Assert.DoesNotContain(old, c => "&=+%".IndexOf(c) >= 0);
            Assert.Equal("", Crypt.Decrypt("not encrypted"));
        }

        [Fact]
        public void IniConfigurationReadsSectionsAndKeys()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "; setup\n[Agent]\nmanager = 10.0.0.5\nport=7077\n[Proxy]\nProxyPassword=1:2:3\n");
            var ini = new IniConfiguration(path);
            Assert.Equal(new[] { "Agent", "Proxy" }, ini.GetSections());
            Assert.Equal("10.0.0.5", ini.ReadValue("Agent", "manager"));
            Assert.Equal("7077", ini.ReadValue("agent", "PORT"));
            Assert.Equal("", ini.ReadValue("Agent", "ssl"));
            Assert.Equal("1:2:3", ini.ReadValue("ProxyPassword"));
        }

        [Theory]
        [InlineData("JBSWY3DPEHPK3PXP", true)]
        [InlineData("jbswy3dpehpk3pxp", false)]
        [InlineData("JBSWY3DP", false)]
        [InlineData("not a secret", false)]
        public void TotpAcceptsOnlyAnUpperCaseBase32SecretOfTenBytes(string secret, bool valid)
        {
            Assert.Equal(valid, TOTP.IsTotpSecretKey(secret));
        }
    }
}
