/*
 * Runs the library's main features one after another as a console demo. It saves and reloads print
 * settings, then stores a login and prints it after decrypting. It saves a proxy and builds a
 * WebProxy from it, and writes an appSettings entry and reads it back. Last, it prints a ZPL label
 * and an EPL label to a printer named DeskPrinter and dumps the DeskPrinter.prn file they produce.
 */
using System;
using System.Configuration;
using System.IO;

namespace PrintDll.Example
{
    class Program
    {
        static void Main()
        {
            // SetUserSetting is an instance method while GetUserSetting is static, so a throwaway
            // instance is made just for the save.
            new IsllateStorage_UserInfo().SetUserSetting(new PrintBaseInfo { AgentCompanyCode = "CA", FontMax = "宋体", XSize = "5", YSiZe = "3" });
            PrintBaseInfo setting = IsllateStorage_UserInfo.GetUserSetting();
            Console.WriteLine("Print settings: " + setting.AgentCompanyCode + ", font " + setting.FontMax + ", offset " + setting.XSize + "," + setting.YSiZe);

            IsllateStorage_UserInfo.SaveUserInfo("agent01", "secret");
            UserSaveInfo login = IsllateStorage_UserInfo.GetUserInfo();
            // GetUserInfo hands back the stored fields still encrypted, as the settings tests
            // confirm, so each one needs Decrypt before display.
            Console.WriteLine("Login: " + Cryptography.Decrypt(login.UserCode) + " / " + Cryptography.Decrypt(login.Password));

            IsllateStorage_UserInfo.SaveUserProxy(new PrintProxy { IpAddress = "127.0.0.1", Sort = "8080", Account = "proxyuser", Password = "proxypass" });
            Console.WriteLine("Proxy: " + IsllateStorage_UserInfo.GetUserProxy().MakeWebProxy().Address);

            IsllateStorage_UserInfo.UpdateAppConfig("Printer", "DeskPrinter");
            Console.WriteLine("appSettings Printer = " + ConfigurationManager.AppSettings["Printer"]);

            // Deleting the file first means the dump below holds only what the two print calls
            // write.
            File.Delete("DeskPrinter.prn");
            BarcodePrinter printer = new BarcodePrinter();
            // By the label tests, the first pair of values is the barcode origin and the second
            // pair is the text origin, and "1" is the copy count.
            printer.printLabel("20", "20", "20", "140", "E01", "B001", "张三", "S1", "1", "DeskPrinter");
            printer.printLabelEPL("20", "20", "20", "140", "E01", "B001", "张三", "S1", "1", "DeskPrinter");
            Console.WriteLine("DeskPrinter.prn:");
            Console.WriteLine(File.ReadAllText("DeskPrinter.prn"));
        }
    }
}
