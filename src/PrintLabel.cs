using System;
using System.IO;
using System.Runtime.InteropServices;

namespace FirmwareUpdater
{
    /// <summary>
    /// Printer I/O through the Windows print spooler: raw jobs sent to SPrinter, and the status
    /// block read back from it.
    /// </summary>
    public class PrintLabel
    {
        public string SPrinter { get; set; }
        public string SFile { get; set; }

        /// <summary>
        /// The command that makes the printer reset itself.
        /// </summary>
        static readonly byte[] ResetCommand = { 0x1B, (byte)'R', (byte)'S', (byte)'T', 0x0D };

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        class DOCINFOA
        {
            [MarshalAs(UnmanagedType.LPStr)] public string pDocName;
            [MarshalAs(UnmanagedType.LPStr)] public string pOutputFile;
            [MarshalAs(UnmanagedType.LPStr)] public string pDataType;
        }

        [DllImport("winspool.Drv", EntryPoint = "OpenPrinterA", CharSet = CharSet.Ansi, ExactSpelling = true)]
        static extern bool OpenPrinter(string pPrinterName, out IntPtr phPrinter, IntPtr pDefault);

        [DllImport("winspool.Drv", EntryPoint = "ClosePrinter", ExactSpelling = true)]
        static extern bool ClosePrinter(IntPtr hPrinter);

        [DllImport("winspool.Drv", EntryPoint = "StartDocPrinterA", CharSet = CharSet.Ansi, ExactSpelling = true)]
        static extern int StartDocPrinter(IntPtr hPrinter, int level, [In] DOCINFOA pDocInfo);

        [DllImport("winspool.Drv", EntryPoint = "EndDocPrinter", ExactSpelling = true)]
        static extern bool EndDocPrinter(IntPtr hPrinter);

        [DllImport("winspool.Drv", EntryPoint = "StartPagePrinter", ExactSpelling = true)]
        static extern bool StartPagePrinter(IntPtr hPrinter);

        [DllImport("winspool.Drv", EntryPoint = "EndPagePrinter", ExactSpelling = true)]
        static extern bool EndPagePrinter(IntPtr hPrinter);

        [DllImport("winspool.Drv", EntryPoint = "WritePrinter", ExactSpelling = true)]
        static extern bool WritePrinter(IntPtr hPrinter, byte[] pBuf, int cbBuf, out int pcWritten);

        [DllImport("winspool.Drv", EntryPoint = "ReadPrinter", ExactSpelling = true)]
        static extern bool ReadPrinter(IntPtr hPrinter, byte[] pBuf, int cbBuf, out uint pNoBytesRead);

        /// <summary>
        /// Reads up to count bytes of the printer's answer into bytes. True when the printer
        /// answered; bytesRead then holds how many bytes it gave.
        /// </summary>
        public bool ReadBytesFromPrinter(string printerName, byte[] bytes, int count, ref uint bytesRead)
        {
            IntPtr hPrinter;
            if (!OpenPrinter(printerName, out hPrinter, IntPtr.Zero))
            {
                return false;
            }
            bool fRead = ReadPrinter(hPrinter, bytes, count, out bytesRead);
            ClosePrinter(hPrinter);
            return fRead;
        }

        /// <summary>
        /// Sends the file SFile to SPrinter as one raw job.
        /// </summary>
        public bool PrintRawFile()
        {
            return SendBytesToPrinter(SPrinter, File.ReadAllBytes(SFile));
        }

        /// <summary>
        /// Sends the reset command to SPrinter as one raw job.
        /// </summary>
        public bool Reset4100()
        {
            return SendBytesToPrinter(SPrinter, ResetCommand);
        }

        static bool SendBytesToPrinter(string printerName, byte[] bytes)
        {
            IntPtr hPrinter;
            if (!OpenPrinter(printerName, out hPrinter, IntPtr.Zero))
            {
                return false;
            }
            bool fSent = false;
            DOCINFOA di = new DOCINFOA { pDocName = "FirmwareUpdater", pDataType = "RAW" };
            if (StartDocPrinter(hPrinter, 1, di) != 0)
            {
                if (StartPagePrinter(hPrinter))
                {
                    int written;
                    fSent = WritePrinter(hPrinter, bytes, bytes.Length, out written) && written == bytes.Length;
                    EndPagePrinter(hPrinter);
                }
                EndDocPrinter(hPrinter);
            }
            ClosePrinter(hPrinter);
            return fSent;
        }
    }
}
