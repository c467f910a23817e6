/*
 * Proxy settings that are saved as XML; MakeWebProxy joins IpAddress and Sort as "IpAddress:Sort",
 * bypasses local addresses, and takes credentials from Account and Password.
 */
using System;
using System.Net;

namespace PrintDll
{
    [Serializable]
    public class PrintProxy
    {
        public string IpAddress;
        public string Sort;
        public string Account;
        public string Password;
        public WebProxy MakeWebProxy()
        {
            WebProxy proxy = new WebProxy(IpAddress + ":" + Sort, true);
            proxy.Credentials = new NetworkCredential(Account, Password);
            return proxy;
        }
    }
}
