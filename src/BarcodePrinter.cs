/*
 * Builds label-printer command text from positions, text fields and a copy count, and sends it to
 * a named printer through a native call. The ZPL method first has a native font routine render the
 * descriptive text as a stored graphic, then puts that graphic ahead of the label commands. The
 * EPL method prints the same text with the printer's own font.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;            

namespace PrintDll
{
    public class BarcodePrinter
    {
        [DllImport("fnthex32.dll", EntryPoint ="GETFONTHEX")]
        public static extern Int16 GETFONTHEX(string text,string fontName,string imageName,Int16 orientation,Int16 height,Int16 width, Int16 bold, Int16 italic, StringBuilder sb);
        [DllImport("TestPrint.dll", EntryPoint = "PrintBarcode")]
        public static extern Int16 PrintBarcode(string printerName,string data);
        public void printLabel(string BxPos,string ByPos,string CxPos,string CyPos,string Encode,string Batch,string ChName,string Spec,string Count,string PrinterName)
        {
            string print;
            // Receives the rendered graphic commands, which are filled by the call at 22.
            StringBuilder chcode = new StringBuilder(100000);
            print = "^XA~SD16^XZ^XA^FO" + BxPos + "," + ByPos + "^BY3^BCN,100,N,N,N^FD" + Encode + " " + Batch + "^FS";
            print = print + "^FO" + CxPos + "," + CyPos + "^XGchnstr01^FS";
            print = print + "^PQ" + Count;
            print = print + "^XZ";
            // This must run before 23. The name chnstr01 matches the graphic recalled at 19.
            GETFONTHEX(Encode + "   " + ChName + "   " + Spec + "   " + Batch, "宋体", "chnstr01", 0, 24, 0, 1, 0, chcode);
            PrintBarcode(PrinterName, chcode.ToString() + print);
        }
        public void printLabelEPL(string BxPos, string ByPos, string CxPos, string CyPos, string Encode, string Batch, string ChName, string Spec, string Count,string PrinterName)
        {
            string textLine, command;
            textLine = Encode + "  " + ChName + "  " + Spec + "  " + Batch;
            // The N command clears the label buffer before the barcode and text are added.
            command = "\r\nN\r\n" + "B" + BxPos + "," + ByPos + ",0,1,3,3,120,N,\"" + Encode + " " + Batch + "\"\r\n";
            command = command + "A" + CxPos + "," + CyPos + ",0,8,1,1,N,\"" + textLine + "\"\r\n";
            command = command + "P" + Count + "\r\n";
            PrintBarcode(PrinterName, command);
        }
    }
}
