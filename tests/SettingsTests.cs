/*
 * Three groups of tests cover settings storage. LocalFileTests check the XML text files in the
 * current directory, IsolatedStoreTests check files written to the assembly's isolated store, and
 * AppConfigTests check appSettings updates. Each group clears or replaces its files first, so
 * results do not depend on earlier runs.
 */
using System.Configuration;
using System.IO;
using System.IO.IsolatedStorage;
using System.Net;
using System.Xml.Serialization;
using Xunit;

namespace PrintDll.Tests
{
    // userSetting.txt, userInfo.txt and userProxy.txt in the current directory.
    public class LocalFileTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test starts with none of the three
        /// files present.
        /// </summary>
        public LocalFileTests()
        {
            foreach (string name in new[] { "userSetting.txt", "userInfo.txt", "userProxy.txt" })
                File.Delete(name);
        }

        [Fact]
        public void PrintSettings_SaveAndLoad()
        {
            new IsllateStorage_UserInfo().SetUserSetting(new PrintBaseInfo { AgentCompanyCode = "CA", fontType = 2, FontMax = "宋体" });
            PrintBaseInfo loaded = IsllateStorage_UserInfo.GetUserSetting();
            Assert.Equal("CA", loaded.AgentCompanyCode);
            Assert.Equal(2, loaded.fontType);
            Assert.Equal("宋体", loaded.FontMax);
        }

        [Fact]
        public void Login_IsSavedTrimmedAndEncrypted()
        {
            // The padded inputs check that the saved code and password come back trimmed once
            // decrypted, and that isSave is set.
            IsllateStorage_UserInfo.SaveUserInfo("  agent ", " pw  ");
            UserSaveInfo info = IsllateStorage_UserInfo.GetUserInfo();
            Assert.True(info.isSave);
            Assert.NotEqual("agent", info.UserCode);
            Assert.Equal("agent", Cryptography.Decrypt(info.UserCode));
            Assert.Equal("pw", Cryptography.Decrypt(info.Password));
        }

        [Fact]
        public void Proxy_SavesCredentialsEncryptedAndMakesWebProxy()
        {
            IsllateStorage_UserInfo.SaveUserProxy(new PrintProxy { IpAddress = "127.0.0.1", Sort = "8080", Account = "acct", Password = "secret" });
            // The raw file is read so the assertions can show that the address and port are stored
            // as plain XML elements while the account and password never appear in clear.
            string file = File.ReadAllText("userProxy.txt");
            Assert.Contains("<IpAddress>127.0.0.1</IpAddress>", file);
            Assert.Contains("<Sort>8080</Sort>", file);
            Assert.DoesNotContain("acct", file);
            Assert.DoesNotContain("secret", file);

            PrintProxy proxy = IsllateStorage_UserInfo.GetUserProxy();
            Assert.Equal("acct", proxy.Account);
            WebProxy web = proxy.MakeWebProxy();
            Assert.Equal("http://127.0.0.1:8080/", web.Address.ToString());
            // The credentials carry the decrypted account and password, not the stored ciphertext.
            NetworkCredential credential = (NetworkCredential)web.Credentials;
            Assert.Equal("acct", credential.UserName);
            Assert.Equal("secret", credential.Password);
        }

        [Fact]
        public void MissingOrInvalidFiles_LoadAsNull()
        {
            // A missing file must load as null rather than throw.
            Assert.Null(IsllateStorage_UserInfo.GetUserSetting());
            Assert.Null(IsllateStorage_UserInfo.GetUserInfo());
            Assert.Null(IsllateStorage_UserInfo.GetUserProxy());

            foreach (string name in new[] { "userSetting.txt", "userInfo.txt" })
                File.WriteAllText(name, "not xml");
            // This XML parses, but the Account value is not Base64, so decrypting it fails, and
            // GetUserProxy must still return null.
            File.WriteAllText("userProxy.txt", "<PrintProxy><Account>not base64!</Account></PrintProxy>");
            Assert.Null(IsllateStorage_UserInfo.GetUserSetting());
            Assert.Null(IsllateStorage_UserInfo.GetUserInfo());
            Assert.Null(IsllateStorage_UserInfo.GetUserProxy());
        }
    }

    public class IsolatedStoreTests
    {
        /// <summary>
        /// This removes any old copy from the user store, runs the write, then opens the file.
        /// FileMode.Open throws if the write did not create it.
        /// </summary>
        static T WriteThenRead<T>(string name, System.Action write, System.Func<Stream, T> read)
        {
            using (IsolatedStorageFile isoFile = IsolatedStorageFile.GetUserStoreForAssembly())
            {
                if (isoFile.FileExists(name))
                    isoFile.DeleteFile(name);
                write();
                using (Stream stream = new IsolatedStorageFileStream(name, FileMode.Open, isoFile))
                    return read(stream);
            }
        }

        [Fact]
        public void BookingSettings_AreWrittenToIsolatedStore()
        {
            string text = WriteThenRead("UserSetting.set",
                () => new IsllateStorage_UserInfo().SetUserSetting("CA", "国航", "Op", "1", "2", 0, "Big", "Small"),
                s => new StreamReader(s).ReadToEnd());
            // The values are saved comma-joined in argument order, with the integer 0 written as
            // "0".
            Assert.Equal("CA,国航,Op,1,2,0,Big,Small", text);
        }

        [Fact]
        public void Getserializer_WritesPersonToIsolatedStore()
        {
            Person person = WriteThenRead("ss.person", () => new IsllateStorage_UserInfo().Getserializer(),
                s => (Person)new XmlSerializer(typeof(Person)).Deserialize(s));
            Assert.Equal("s", person.FirstName);
            // Only FirstName is checked for an exact value, since DateOfBirth is only required to
            // be present.
            Assert.NotNull(person.DateOfBirth);
        }
    }

    public class AppConfigTests
    {
        [Fact]
        public void UpdateAppConfig_AddsThenChangesEntry()
        {
            IsllateStorage_UserInfo.UpdateAppConfig("PrintDllTestKey", "first");
            Assert.Equal("first", ConfigurationManager.AppSettings["PrintDllTestKey"]);
            // The second call must replace the existing entry, and ConfigurationManager in this
            // same process must see the new value straight away.
            IsllateStorage_UserInfo.UpdateAppConfig("PrintDllTestKey", "second");
            Assert.Equal("second", ConfigurationManager.AppSettings["PrintDllTestKey"]);
        }
    }
}
