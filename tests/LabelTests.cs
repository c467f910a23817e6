/*
 * Runs each label method against a named printer, reads what was written to that printer's .prn
 * file, and compares it with the expected ZPL or EPL text.
 */
using System.IO;
using Xunit;

namespace PrintDll.Tests
{
    public class LabelTests
    {
        static string Print(string printer, System.Action<BarcodePrinter> print)
        {
            // Deleting the file first makes the read return only what this one print call wrote.
            File.Delete(printer + ".prn");
            print(new BarcodePrinter());
            return File.ReadAllText(printer + ".prn");
        }

        [Fact]
        public void PrintLabel_SendsFontImageThenZplLabel()
        {
            string sent = Print("zpl", p => p.printLabel("10", "20", "30", "40", "E01", "B1", "张三", "S", "2", "zpl"));
            // The ZPL output starts with a ~DG graphic download, and the label recalls it with
            // ^XG. The name text therefore goes out as an image, while the two codes, joined by a
            // space, form the barcode data.
            Assert.StartsWith("~DGchnstr01,", sent);
            Assert.EndsWith("^XA~SD16^XZ^XA^FO10,20^BY3^BCN,100,N,N,N^FDE01 B1^FS^FO30,40^XGchnstr01^FS^PQ2^XZ", sent);
        }

        [Fact]
        public void PrintLabelEPL_SendsEplLabel()
        {
            string sent = Print("epl", p => p.printLabelEPL("10", "20", "30", "40", "E01", "B1", "张三", "S", "2", "epl"));
            Assert.Equal("\r\nN\r\nB10,20,0,1,3,3,120,N,\"E01 B1\"\r\nA30,40,0,8,1,1,N,\"E01  张三  S  B1\"\r\nP2\r\n", sent);
        }
    }
}
