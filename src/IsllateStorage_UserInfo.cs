/*
 * Saves and loads the user's print settings, remembered login and proxy credentials, and edits
 * appSettings in the executable's config file. SetUserSetting(PrintBaseInfo), SaveUserInfo and
 * SaveUserProxy XML-serialize to userSetting.txt, userInfo.txt and userProxy.txt, with these
 * relative names resolved against the current working directory. GetUserSetting, GetUserInfo and
 * GetUserProxy read the same files back. Credentials pass through Cryptography's one-argument
 * Encrypt on save; GetUserProxy decrypts them on load, but GetUserInfo returns them still
 * encrypted. The getters return null on failure, the Save methods swallow failures, and
 * SetUserSetting rethrows them.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.IO.IsolatedStorage;
using System.Configuration;

namespace PrintDll
{
    public class IsllateStorage_UserInfo
    {
        string filePath;
        public string FilePath
        {
            get { return filePath; }
            set { filePath = value; }
        }

        public IsllateStorage_UserInfo(string FilePath)
        {
            filePath = AppDomain.CurrentDomain.BaseDirectory;
        }

        public IsllateStorage_UserInfo()
        {
        }

        /// <summary>
        /// 保存订座时的相关设置
        /// </summary>
        /// <param name="SellCompanyCode">出票公司二字代码</param>
        /// <param name="SellCompanyName">出票公司中文名称</param>
        /// <param name="ProcessCompanyName">操作员日文名称</param>
        /// <param name="StrX">打印椅子x坐标补偿值</param>
        /// <param name="StrY">打印椅子y坐标补偿值</param>
        /// <param name="StrSelectFont">0大小字体，1大字体，2小字体</param>
        /// <param name="StrBigFont">大字体</param>
        /// <param name="StrSmallFont">小字体</param>
        public void SetUserSetting(string SellCompanyCode, string SellCompanyName, string ProcessCompanyName,
            string StrX, string StrY, int StrSelectFont, string StrBigFont, string StrSmallFont)
        {
            // Overwrites UserSetting.set in the assembly's per-user isolated store with one line
            // of eight comma-separated values in parameter order; nothing is escaped, so a comma
            // inside a value cannot be told apart from a separator.
            try
            {
                using (IsolatedStorageFile isoFile = IsolatedStorageFile.GetUserStoreForAssembly())
                {
                    using (IsolatedStorageFileStream settingFile = new IsolatedStorageFileStream
                        ("UserSetting.set", FileMode.Create, isoFile))
                    {
                        //以写的方式创建一个文件
                        StreamWriter sWriter = new StreamWriter(settingFile);

                        //出票公司代码
                        sWriter.Write(SellCompanyCode);
                        sWriter.Write(",");

                        //出票公司名称
                        sWriter.Write(SellCompanyName);
                        sWriter.Write(",");

                        //操作员日文名称
                        sWriter.Write(ProcessCompanyName);
                        sWriter.Write(",");

                        //打印椅子x坐标补偿值
                        sWriter.Write(StrX);
                        sWriter.Write(",");

                        sWriter.Write(StrY);
                        sWriter.Write(",");

                        sWriter.Write(StrSelectFont.ToString());
                        sWriter.Write(",");

                        sWriter.Write(StrBigFont);
                        sWriter.Write(",");

                        sWriter.Write(StrSmallFont);
                        // Close flushes the buffered text into the file and also closes
                        // settingFile, which the enclosing using then disposes again.
                        sWriter.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure reaches the caller, unlike the Save methods below, which ignore
                // errors.
                throw ex;
            }
        }

        public void SetUserSetting(PrintBaseInfo priBaseInfo)
        {
            try
            {
                // File.Create truncates an existing userSetting.txt; GetUserSetting reads this
                // file back, so both methods must keep using the PrintBaseInfo type.
                using (FileStream fStream = File.Create("userSetting.txt"))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(PrintBaseInfo));
                    serializer.Serialize(fStream, priBaseInfo);
                    fStream.Close();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// 存储用户信息
        /// </summary>
        /// <param name="userCode"></param>
        /// <param name="PasWord"></param>
        public static void SaveUserInfo(string userCode, string PasWord)
        {
            // Both values are trimmed before encryption; a null userCode or PasWord throws here,
            // outside the try, so that error does reach the caller.
            UserSaveInfo userSave = new UserSaveInfo
            {
                isSave = true,
                UserCode = Cryptography.Encrypt(userCode.Trim()),
                Password = Cryptography.Encrypt(PasWord.Trim())
            };
            try
            {
                // Errors creating or writing userInfo.txt are discarded, so the caller cannot tell
                // whether anything was saved.
                using (FileStream fStream = File.Create("userInfo.txt"))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(UserSaveInfo));
                    serializer.Serialize(fStream, userSave);
                    fStream.Close();
                }
            }
            catch
            {

            }

        }

        public static void SaveUserProxy(PrintProxy proxy)
        {
            // A copy is encrypted so the caller's proxy keeps its plain Account and Password.
            // Cryptography.Encrypt returns null or empty input unchanged, so an empty password
            // stays empty on disk.
            PrintProxy tempProxy = new PrintProxy
            {
                IpAddress = proxy.IpAddress,
                Sort = proxy.Sort,
                Account = Cryptography.Encrypt(proxy.Account),
                Password = Cryptography.Encrypt(proxy.Password)
            };
            try
            {
                using (FileStream fStream = File.Create("userProxy.txt"))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(PrintProxy));
                    serializer.Serialize(fStream, tempProxy);
                    fStream.Close();
                }
            }
            catch
            {

            }
        }

        public static PrintProxy GetUserProxy()
        {
            PrintProxy proxy = new PrintProxy();
            try
            {
                // A missing userProxy.txt throws here, and the catch returns null.
                using (FileStream fStream = File.OpenRead("userProxy.txt"))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(PrintProxy));
                    proxy = serializer.Deserialize(fStream) as PrintProxy;
                    fStream.Close();
                }
                // Decrypt(string) turns null or empty into an empty string, so an Account saved as
                // null comes back as "". Bad Base64 or a mismatched key throws, and the catch then
                // returns null.
                proxy.Account = Cryptography.Decrypt(proxy.Account);
                proxy.Password = Cryptography.Decrypt(proxy.Password);
                return proxy;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 获取用户信息
        /// </summary>
        /// <returns></returns>
        public static UserSaveInfo GetUserInfo()
        {
            UserSaveInfo userInfo = new UserSaveInfo();
            try
            {
                // UserCode and Password are returned exactly as stored, still as Base64
                // ciphertext, so callers must pass them through Cryptography.Decrypt. A missing or
                // malformed file yields null.
                using (FileStream fStream = File.OpenRead("userInfo.txt"))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(UserSaveInfo));
                    userInfo = serializer.Deserialize(fStream) as UserSaveInfo;
                    fStream.Close();
                }
                return userInfo;
            }
            catch (Exception)
            {
                return null;
            }           
        }

        public static PrintBaseInfo GetUserSetting()
        {
            PrintBaseInfo priBaseInfo = new PrintBaseInfo();
            try
            {
                // Nothing in PrintBaseInfo is encrypted, so the deserialized object is returned as
                // is; a missing userSetting.txt yields null.
                using (FileStream fStream = File.OpenRead("userSetting.txt"))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(PrintBaseInfo));
                    priBaseInfo = serializer.Deserialize(fStream) as PrintBaseInfo;
                    fStream.Close();
                }
                return priBaseInfo;
            }
            catch
            {
                return null;
            }           
        }


        public void Getserializer()
        {
            // The file name is FirstName + LastName + ".person", here "ss.person", and it is
            // overwritten on each call in the per-user isolated store.
            Person p = new Person("s", "s", DateTime.Now);
            using (IsolatedStorageFile isoFile = IsolatedStorageFile.GetUserStoreForAssembly())
            {
                using (FileStream fileStream = new IsolatedStorageFileStream
                    (p.FirstName + p.LastName + ".person", FileMode.Create, isoFile))
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(Person));
                    xmlSerializer.Serialize(fileStream, p);
                }
            }
        }

        /// <summary>
        /// 修改app.config 文件中的appSettings配置节
        /// </summary>
        /// <param name="newKey">对应的key值</param>
        /// <param name="newValue">修改的key值</param>
        public static void UpdateAppConfig(string newKey, string newValue)
        {
            // exist checks the settings already loaded by ConfigurationManager, while the write
            // goes to the file opened below. An existing key is updated only when both report it;
            // otherwise the key is added. Example: UpdateAppConfig("Printer", "A") with no Printer
            // key adds Printer=A.
            bool exist = false;
            foreach (string key in ConfigurationManager.AppSettings)
            {
                if (key == newKey)
                {
                    exist = true;
                    break;
                }
            }

            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            AppSettingsSection appSettings = config.AppSettings;
            if (exist && appSettings.Settings[newKey] != null)
            {
                appSettings.Settings[newKey].Value = newValue;
            }
            else
            {
                appSettings.Settings.Add(newKey, newValue);
            }
            config.Save(ConfigurationSaveMode.Modified);
            // Without the refresh, ConfigurationManager.AppSettings keeps serving the cached value
            // to later reads in this process.
            ConfigurationManager.RefreshSection("appSettings");
        }

    }

    /// <summary>
    /// XmlSerializer needs the public parameterless constructor and writes the three public fields.
    /// </summary>
    public class Person
    {
        public Person() { }

        public Person(string firstName, string lastName, DateTime? dateOfBirth)
        {
            this.FirstName = firstName;
            this.LastName = lastName;
            this.DateOfBirth = dateOfBirth;
        }
        public string FirstName;
        public string LastName;
        public DateTime? DateOfBirth;
    }

    [Serializable]
    public class UserSaveInfo
    {
        /// <summary>
        /// SaveUserInfo stores UserCode and Password as Cryptography.Encrypt output and sets isSave
        /// to true.
        /// </summary>
        public bool isSave;
        public string UserCode;
        public string Password;
    }

    public class PassengerIndex
    {
        public string Key { get; set; }
        public int Value { get; set; }
    }

    /// <summary>
    /// XmlSerializer maps each public property to an element by name, so renaming a property leaves
    /// that value unread from files saved earlier.
    /// </summary>
    [Serializable]
    public class PrintBaseInfo
    {
        public string AgentCompanyCode { get; set; }
        public string AgentSymble { get; set; }
        public string AgentCompanyName { get; set; }
        public string Insurance { get; set; }
        public string XSize { get; set; }
        public string YSiZe { get; set; }
        public int fontType { get; set; }
        public string FontMax { get; set; }
        public string FontMin { get; set; }
        public int RemarksSelInt { get; set; }
        public string LOtherFree { get; set; }
        public string Code { get; set; }
        public string ContinuRule { get; set; }
    }
}
