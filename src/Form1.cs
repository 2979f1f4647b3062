/*
 * Lists installed printers whose driver matches the PrinterDriver setting, reads a status block
 * from the chosen one, and compares the main firmware and PGA versions in it with versions held in
 * application settings. Form1_Load fills the printer list, and UpdateUI reads the printer, shows
 * both versions and enables the Update button. The button passes the printer name to a
 * BackgroundWorker. Its DoWork hands the PGA file and then the main firmware file to
 * PrintLabel.PrintRawFile, polling with WaitForIdle after each. ProgressChanged turns fixed
 * percentages into messages, and RunWorkerCompleted calls UpdateUI(true) to re-read the printer
 * and report the result.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Text;
using System.Windows.Forms;
using System.Threading;

namespace FirmwareUpdater
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Shared by the UI thread and the worker thread through LogMsg; every entry goes to the
        /// listener added in the constructor.
        /// </summary>
        readonly TraceSource _trace;
        /// <summary>
        /// Holds the status block from the most recent successful read. WaitForIdle, DoWork and
        /// UpdateUI each replace it with their own buffer, and IsNewSlideRibbonMotor reads it to
        /// choose between the two main firmware images. Its length is the TotalBytesToRead setting.
        /// </summary>
        byte[] _bytes = new byte[FirmwareUpdater.Properties.Settings.Default.TotalBytesToRead];
        /// <summary>
        /// Target main firmware version for the attached printer. UpdateUI and the worker each set
        /// it from FirmwareVer or Firmware2Ver before comparing it with the installed version.
        /// </summary>
        string _currentFWVersion = "";

        public Form1()
        {
            InitializeComponent();

            // GetTempPath returns a path ending in a separator, so plain concatenation places the
            // log directly in the user's temp folder.
            string logPath = System.IO.Path.GetTempPath() + "TorlafenFirmwareUpdater.log";
            MyTraceListener myListener = new MyTraceListener(logPath);
            myListener.TraceOutputOptions = TraceOptions.DateTime;
	        _trace = new TraceSource("FirmwareUpdater");
	        _trace.Listeners.Add(myListener);
            _trace.TraceEvent(TraceEventType.Information, 1, string.Format("--------------------   FirmwareUpdater {0} Starting   ----------------------------------",System.Windows.Forms.Application.ProductVersion));
            _trace.TraceEvent(TraceEventType.Information, 1, "Test Trace");
            // Pushes the start banner to the listener at once, before any printer access happens.
            _trace.Flush(); 
        }

        /// <summary>
        /// Polls the printer until the configured status byte equals 'I', one second apart. The
        /// do-while tests nRetries-- &gt;= 0 after each pass, so nRetries = 20 tests 20 down to -1
        /// and allows 22 reads, roughly 22 seconds, before returning false. A failed read also
        /// sleeps and uses up a pass. Each successful read replaces _bytes, so afterwards the
        /// caller sees the latest status.
        /// </summary>
        private bool WaitForIdle(PrintLabel myPrinter, int nRetries)
        {
            LogMsg("Wait for Idle");
            byte[] bytes = new byte[FirmwareUpdater.Properties.Settings.Default.TotalBytesToRead];
            bool bIdle = false;
            uint bytesRead;

            do
            {
                bytesRead = 0;
                if(myPrinter.ReadBytesFromPrinter(myPrinter.SPrinter, bytes, FirmwareUpdater.Properties.Settings.Default.TotalBytesToRead, ref bytesRead))
                {
                    _bytes = bytes;
                    if (bytes[FirmwareUpdater.Properties.Settings.Default.StatusByte] == 'I')
                    {
                        bIdle = true;
                        LogMsg("Wait for Idle SUCCESS");
                        return bIdle;
                    }
                    else
                    {
                        // byte.ToString logs the decimal value of the status byte, not the
                        // character.
                        LogMsg("Wait for Idle Read Data but status byte is " + bytes[FirmwareUpdater.Properties.Settings.Default.StatusByte].ToString());
                    }
                }
              
                  System.Threading.Thread.Sleep(1000);
            }
            while (nRetries-- >= 0);

            LogMsg("Wait for Idle FAILED");

            return bIdle;
        }

        /// <summary>
        /// Runs on a thread-pool thread with the printer name as its argument. For each test
        /// attempt it can reset the printer, then reads the status block. It updates the PGA image
        /// if that is older, or always when AllowUpdateToOldVersion is set, and then the main image
        /// by the same rule, waiting for idle after each. The values 0, 20, 21-49, 50, 60, 61-89,
        /// 90 and 100 are the stages that ProgressChanged names. Any early return ends the worker
        /// and leads to RunWorkerCompleted.
        /// </summary>
        private void backgroundWorkerUpdateFirmware_DoWork(object sender, DoWorkEventArgs e)
        {
            string sPrinter = (string)e.Argument;
            int nAttempt = 0;

            LogMsg("Starting Update Process");
            
            // The first report carries attempt "0", which ProgressChanged shows without an attempt
            // label.
            backgroundWorkerUpdateFirmware.ReportProgress(nAttempt, nAttempt.ToString()); 
            PrintLabel myPrinter = new PrintLabel();
            myPrinter.SPrinter = sPrinter;
            byte[] bytes = new byte[FirmwareUpdater.Properties.Settings.Default.TotalBytesToRead];
            uint bytesRead = 0;

            // The default of one attempt stays if reading TestUpdateRepeats throws. A value of
            // zero or less skips the loop, so only the exit is logged.
            int nTestRepeats = 1;
            try
            {
                nTestRepeats = FirmwareUpdater.Properties.Settings.Default.TestUpdateRepeats;
            }
            catch 
            {
            }

            // The zero-based attempt index is sent as the progress user state.
            for(nAttempt=0; nAttempt< nTestRepeats; nAttempt++)
            {
                LogMsg("Starting Update Process Attempt " + (nAttempt+1).ToString());
                
                if(FirmwareUpdater.Properties.Settings.Default.Reset4100BeforeUpdate)
                {
                    LogMsg("Reseting the Printer ");
                    myPrinter.Reset4100();

                    // The first status poll happens only five seconds after the reset. WaitForIdle
                    // with 20 then allows about 22 more seconds.
                    System.Threading.Thread.Sleep(5000);

                    if(!WaitForIdle(myPrinter,20))
                    {
                        LogMsg("Show Error dialog...");
                        // The dialog is shown from the worker thread and blocks it until
                        // dismissed. Returning afterwards abandons the remaining attempts.
                        MessageBox.Show("Error updating.  The unit never came back online");
                        return;
                    }
                }

                if (myPrinter.ReadBytesFromPrinter(myPrinter.SPrinter, bytes, FirmwareUpdater.Properties.Settings.Default.TotalBytesToRead, ref bytesRead))
                {
                    // Keeps _bytes in step with this read, so the IsNewSlideRibbonMotor checks
                    // below test the current status.
                    _bytes = bytes;

                    string sFW = System.Text.Encoding.ASCII.GetString(bytes, FirmwareUpdater.Properties.Settings.Default.FirmwareByte, FirmwareUpdater.Properties.Settings.Default.FirmwareSize);
                    string sLex = "";
                    // With a PGA size of 1 the version is a single raw byte rendered in decimal,
                    // so a byte of 0x0C gives "12". That short numeric form is what the first
                    // branch of DoesLexNeedUpdating parses. Any other size takes an ASCII slice.
                    if (FirmwareUpdater.Properties.Settings.Default.LexFirmware_PGA_Size == 1)
                    {
                        try
                        {
                            int n = Convert.ToInt32(bytes[FirmwareUpdater.Properties.Settings.Default.LexFirmware_PGA_Byte]);
                            sLex = n.ToString();
                        }
                        catch
                        {
                            MessageBox.Show("Error getting PGA version!");
                        }
                    }
                    else
                    {
                        sLex = System.Text.Encoding.ASCII.GetString(bytes, FirmwareUpdater.Properties.Settings.Default.LexFirmware_PGA_Byte, FirmwareUpdater.Properties.Settings.Default.LexFirmware_PGA_Size);
                    }

                    _trace.TraceEvent(TraceEventType.Information, 1, "Current FW Versions:");
                    _trace.TraceEvent(TraceEventType.Information, 1, "     " + sFW);
                    _trace.TraceEvent(TraceEventType.Information, 1, "     " + sLex);
                    _trace.TraceEvent(TraceEventType.Information, 1, "Available FW Versions:");
                    
                    // The same Slide Printer test also picks _currentFWVersion and the file sent
                    // further down, so the logged, compared and sent versions agree.
                    if (FirmwareUpdater.Properties.Settings.Default.PrinterDriver == "Slide Printer"
                        && IsNewSlideRibbonMotor(_bytes))
                    {
                        _trace.TraceEvent(TraceEventType.Information, 1, "     " + FirmwareUpdater.Properties.Settings.Default.Firmware2Ver);
                    }
                    else
                    {
                        _trace.TraceEvent(TraceEventType.Information, 1, "     " + FirmwareUpdater.Properties.Settings.Default.FirmwareVer);
                    }

                    _trace.TraceEvent(TraceEventType.Information, 1, "     "  + FirmwareUpdater.Properties.Settings.Default.LexFirmware_PGA_Ver);
                    _trace.Flush(); 

                    if(FirmwareUpdater.Properties.Settings.Default.AllowUpdateToOldVersion
                        || DoesLexNeedUpdating(sLex, FirmwareUpdater.Properties.Settings.Default.LexFirmware_PGA_Ver) ) 
                    {
                        // If an unlock file is configured, it goes out before the PGA image, with
                        // a 100 ms gap. All files resolve relative to StartupPath.
                        if(!String.IsNullOrEmpty(FirmwareUpdater.Properties.Settings.Default.UnlockCommandFile))
                        {
                            myPrinter.SFile = System.Windows.Forms.Application.StartupPath + "\\" + FirmwareUpdater.Properties.Settings.Default.UnlockCommandFile;
                            LogMsg("Sending Unlock File: " + myPrinter.SFile);
                            myPrinter.PrintRawFile();
                            System.Threading.Thread.Sleep(100);
                        }

                        backgroundWorkerUpdateFirmware.ReportProgress(20, nAttempt.ToString());
                        
                        myPrinter.SFile = System.Windows.Forms.Application.StartupPath + "\\" + FirmwareUpdater.Properties.Settings.Default.LexFirmware_PGA_File;
                        LogMsg("Sending FW File: " + myPrinter.SFile);
                        myPrinter.PrintRawFile();

                        // DelayAfterUpdate1 counts seconds. Each pass sleeps one second and
                        // spreads progress over 20-49 with integer arithmetic. With 10 seconds, i
                        // = 0..9 gives 20, 23, ..., 47. With 60 seconds, both i = 0 and i = 1 give
                        // 20, which ProgressChanged shows as "Sending Update". A delay of zero
                        // skips the loop, so nothing divides by zero.
                        int nSleepTime = FirmwareUpdater.Properties.Settings.Default.DelayAfterUpdate1;
                        LogMsg("Sleeping "+ nSleepTime.ToString() + " sec" );
                        for (int i = 0; i < nSleepTime; i++)
                        {
                            backgroundWorkerUpdateFirmware.ReportProgress(20 + i * 30/nSleepTime, nAttempt.ToString());  
                            System.Threading.Thread.Sleep(1000);
                        }
                        LogMsg("Done waiting. Report Progress.");

                        backgroundWorkerUpdateFirmware.ReportProgress(50, nAttempt.ToString());
                        // A value of 30 allows up to 32 status reads, about half a minute.
                        if (!WaitForIdle(myPrinter, 30))
                        {
                            LogMsg("Show Error dialog...");
                            MessageBox.Show("Error updating.  The unit never came back online.");
                            return;
                        }

                    }

                    // Evaluated again here because WaitForIdle may have replaced _bytes with the
                    // status read after the PGA step.
                    if (FirmwareUpdater.Properties.Settings.Default.PrinterDriver == "Slide Printer"
                        && IsNewSlideRibbonMotor(_bytes))
                    {
                        _currentFWVersion = FirmwareUpdater.Properties.Settings.Default.Firmware2Ver;
                    }
                    else
                    {
                        _currentFWVersion = FirmwareUpdater.Properties.Settings.Default.FirmwareVer;
                    }


                    // sFW still holds the version read at the start of this attempt; the PGA step
                    // does not refresh it.
                    if(FirmwareUpdater.Properties.Settings.Default.AllowUpdateToOldVersion
                        ||  DoesFWNeedUpdating(sFW, _currentFWVersion)) 
                    {
                        backgroundWorkerUpdateFirmware.ReportProgress(60, nAttempt.ToString());
                        if (FirmwareUpdater.Properties.Settings.Default.PrinterDriver == "Slide Printer"
                            && IsNewSlideRibbonMotor(_bytes))
                        {
                            myPrinter.SFile = System.Windows.Forms.Application.StartupPath + "\\" + FirmwareUpdater.Properties.Settings.Default.Firmware2File;
                        }
                        else
                        {
                            myPrinter.SFile = System.Windows.Forms.Application.StartupPath + "\\" + FirmwareUpdater.Properties.Settings.Default.FirmwareFile;
                        }
                        LogMsg("Sending FW File " + myPrinter.SFile);
                        myPrinter.PrintRawFile();
                        // Progress spreads over 60-89 the same way. For a 45-second delay, i = 0
                        // and 1 give 60, and i = 2 gives 60 + 60/45 = 61.
                        int nSleepTime = FirmwareUpdater.Properties.Settings.Default.DelayAfterUpdate2;
                        LogMsg("Sleeping "+ nSleepTime.ToString() +" sec");
                        for (int i = 0; i < nSleepTime; i++)
                        {
                            backgroundWorkerUpdateFirmware.ReportProgress(60 + i * 30 / nSleepTime, nAttempt.ToString()); 
                            System.Threading.Thread.Sleep(1000);
                        }
                        LogMsg("Done sleeping. Report Progress.");
                        backgroundWorkerUpdateFirmware.ReportProgress(90, nAttempt.ToString());

                        bytesRead = 0;
                        // A value of 60 allows up to 62 reads, about a minute, before the error
                        // dialog.
                        if (!WaitForIdle(myPrinter, 60))
                        {
                            LogMsg("Show Error dialog...");
                            MessageBox.Show("Error updating.  The unit never came back online.");
                            return;
                        }
                        
                    }
                    // 100 is reported whether or not either image was sent in this attempt.
                    backgroundWorkerUpdateFirmware.ReportProgress(100, nAttempt.ToString());
                    System.Threading.Thread.Sleep(750);
                }
                else
                {
                    // A failed read is only logged, with no dialog. The loop moves on, and the
                    // worker can still complete normally.
                    LogMsg("ERROR: Failed to read bytes from Printer.");
                }

                //if we are testing the update over and over then force a lon time to go by between run as it saves power cycles
                try
                {
                    // When repeating, the one-minute pause follows every attempt, the last one
                    // included.
                    if (nTestRepeats > 1)
                    {
                        LogMsg("Sleeping for 1 min after attempt " + nAttempt.ToString());
                        
                        System.Threading.Thread.Sleep(60000);
                    }
                }
                catch (Exception ee)
                {
                    LogMsg("Exception reading TestUpdateRepeats "+ee.Message);
                }
            }
            LogMsg("Background Worker exiting.");
        }

        /// <summary>
        /// Writes at Information level with event id 1 and flushes on every call, so entries reach
        /// the listener immediately. Called from both the UI thread and the worker.
        /// </summary>
        private void LogMsg(string sMessage)
        {
            _trace.TraceEvent(TraceEventType.Information, 1, sMessage);  
            _trace.Flush(); 
        }

        /// <summary>
        /// Raised on the UI thread. UserState is the zero-based attempt index, so "0" adds no
        /// label, and the second attempt shows "(Attempt 1)". A percentage outside the listed
        /// values and ranges, such as 55, leaves the text empty, but DoWork never sends one.
        /// </summary>
        private void backgroundWorkerUpdateFirmware_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            string sAttNum = (string)e.UserState;
            string sAttempt;
            if (sAttNum != "0")
            {
                sAttempt = "(Attempt "+ sAttNum + ")";
            }
            else
            {
                sAttempt = "";
            }
            string sMsg = "";
            if (e.ProgressPercentage == 0)
            {
                sMsg = "Starting Update..." + sAttempt;
            }
            else if (e.ProgressPercentage == 20)
            {
                sMsg = "Sending Update..." + sAttempt;
            }
            else if (e.ProgressPercentage > 20 && e.ProgressPercentage < 50)
            {
                sMsg = "Updating Main Board (Do not Power off unit)..." + sAttempt;
            }
            else if (e.ProgressPercentage == 50)
            {
                sMsg = "Waiting for Update..." + sAttempt;
            }
            else if (e.ProgressPercentage == 60)
            {
                sMsg = "Sending Update..." + sAttempt;
            }
            else if (e.ProgressPercentage > 60 && e.ProgressPercentage < 90)
            {
                sMsg = "Updating Control Board (Do not Power off unit)..." + sAttempt;
            }
            else if (e.ProgressPercentage == 90)
            {
                sMsg = "Waiting for Update..." + sAttempt;
            }
            else if (e.ProgressPercentage == 100)
            {
                sMsg = "Update Complete..." + sAttempt;
            }

            progressBarXUpdating.Value = e.ProgressPercentage;
            progressBarXUpdating.Text = sMsg;
        }

        /// <summary>
        /// Returns true only when the installed PGA version is lower than the version on disc. An
        /// empty sOnDisc returns false at once. The branch is chosen by the shape of the installed
        /// string: three characters or fewer, containing "PGA", or a fixed-position LX400 string.
        /// </summary>
        bool DoesLexNeedUpdating(string sInstalled, string sOnDisc)
        {
            if (String.IsNullOrEmpty(sOnDisc))
            {
                return false;
            }

            // A value of up to three characters is the decimal form of the single PGA byte (0-255),
            // compared as a whole number.
            if (sInstalled.Length <= 3)
            {
                try
                {
                    int nInstalled = Convert.ToInt32(sInstalled);
                    int nOnDisc = Convert.ToInt32(sOnDisc);
                    if (nInstalled < nOnDisc)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch
                {
                    // A parse failure on either side counts as no update needed.
                    return false;
                }
            }
            else if(sInstalled.Contains("PGA"))
            {
                // The number must be the second non-empty piece, so "X PGA VER:12" splits into "X
                // " and "12" and yields 12. Convert.ToInt32 accepts surrounding whitespace. The
                // split and index sit outside the try, so only the parse is guarded.
                string[] seperator = { "PGA VER:" };
                string[] sVers = sInstalled.Trim().Split(seperator, StringSplitOptions.RemoveEmptyEntries);
                string sInst = sVers[1];
                try
                {
                    int nInstalled = Convert.ToInt32(sInst);
                    int nOnDisc = Convert.ToInt32(sOnDisc);
                    if (nInstalled < nOnDisc)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch
                {
                    return false;
                }
            }
            else
            {
                //LX400 Code
                string slMicro = "" + sInstalled[6] + sInstalled[7];
                string slPGA = "" + sInstalled[8] + sInstalled[9];
                string slFPGA = "" + sInstalled[10] + sInstalled[11];
                string slBOOT = "" + sInstalled[13] + sInstalled[14];

                string sdMicro = "" + sOnDisc[6] + sOnDisc[7];
                string sdPGA = "" + sOnDisc[8] + sOnDisc[9];
                string sdFPGA = "" + sOnDisc[10] + sOnDisc[11];
                string sdBOOT = "" + sOnDisc[13] + sOnDisc[14];

                // The two-character fields at positions 6-7 (micro), 8-9 (PGA), 10-11 (FPGA) and
                // 13-14 (BOOT) of both strings are parsed; position 12 is skipped. This branch has
                // no try, so a string shorter than 15 characters or non-digits there throw to the
                // caller.
                int lMicro = Convert.ToInt32(slMicro);
                int lPGA = Convert.ToInt32(slPGA);
                int lFPGA = Convert.ToInt32(slFPGA);
                int lBOOT = Convert.ToInt32(slBOOT);

                int dMicro = Convert.ToInt32(sdMicro);
                int dPGA = Convert.ToInt32(sdPGA);
                int dFPGA = Convert.ToInt32(sdFPGA);
                int dBOOT = Convert.ToInt32(sdBOOT);

                // The fields are compared in the order FPGA, micro, PGA, BOOT, and the first one
                // that differs decides. Installed FPGA 03 and micro 09 against disc FPGA 03 and
                // micro 10 returns true. When all four are equal it returns false.
                if(lFPGA > dFPGA)
                {
                    return false;
                }
                else if(lFPGA < dFPGA)
                {
                    return true;
                }
                else if(lMicro > dMicro)
                {
                    return false;
                }
                else if(lMicro < dMicro)
                {
                    return true;
                }
                else if(lPGA > dPGA)
                {
                    return false;
                }
                else if(lPGA < dPGA)
                {
                    return true;
                }
                else if(lBOOT > dBOOT)
                {
                    return false;
                }
                else if(lBOOT < dBOOT)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Returns true when the installed main firmware is older than sOnDisc. The "PGA" branch
        /// matches the one in DoesLexNeedUpdating. Otherwise it compares single characters and then
        /// build, month and day fields. Unlike the guarded Lex branches, any exception here returns
        /// true.
        /// </summary>
        bool DoesFWNeedUpdating(string sInstalled, string sOnDisc)
        {
            if (sInstalled.Contains("PGA"))
            {

                string[] seperator = { "PGA VER:" };
                string[] sVers = sInstalled.Trim().Split(seperator, StringSplitOptions.RemoveEmptyEntries);
                string sInst = sVers[1];
                try
                {
                    int nInstalled = Convert.ToInt32(sInst);
                    int nOnDisc = Convert.ToInt32(sOnDisc);
                    if (nInstalled < nOnDisc)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch
                {
                    return false;
                }
            }
            else
            {
                try
                {
                    // Convert.ToInt32(char) gives the character code, not the digit value. For
                    // digits the order still matches, for example '2' (50) > '1' (49).
                    if (Convert.ToInt32(sInstalled[0]) > Convert.ToInt32(sOnDisc[0]))
                    {
                        return false;
                    }
                    if (Convert.ToInt32(sInstalled[0]) < Convert.ToInt32(sOnDisc[0]))
                    {
                        return true;
                    }
                    // Installed strings longer than three characters compare positions 2 and 3,
                    // shorter ones only position 2. Position 1 is never compared, and sOnDisc must
                    // be at least as long.
                    if (sInstalled.Length > 3)
                    {
                        if (Convert.ToInt32(sInstalled[2]) > Convert.ToInt32(sOnDisc[2]))
                        {
                            return false;
                        }
                        if (Convert.ToInt32(sInstalled[2]) < Convert.ToInt32(sOnDisc[2]))
                        {
                            return true;
                        }
                        if (Convert.ToInt32(sInstalled[3]) > Convert.ToInt32(sOnDisc[3]))
                        {
                            return false;
                        }
                        if (Convert.ToInt32(sInstalled[3]) < Convert.ToInt32(sOnDisc[3]))
                        {
                            return true;
                        }
                    }
                    else
                    {
                        if (Convert.ToInt32(sInstalled[2]) > Convert.ToInt32(sOnDisc[2]))
                        {
                            return false;
                        }
                        if (Convert.ToInt32(sInstalled[2]) < Convert.ToInt32(sOnDisc[2]))
                        {
                            return true;
                        }
                    }

                    // A tie so far falls through to fixed substrings: build at 11-14, month at
                    // 5-6, day at 8-9, compared in that order. Build 0102 against 0105 returns
                    // true before the months are read. A string too short for Substring lands in
                    // the catch and returns true, so a three-character installed version that ties
                    // earlier is always reported as needing an update.
                    int instBuild = Convert.ToInt32(sInstalled.Substring(11, 4));
                    int diskBuild = Convert.ToInt32(sOnDisc.Substring(11, 4));
                    int instMonth = Convert.ToInt32(sInstalled.Substring(5, 2));
                    int diskMonth = Convert.ToInt32(sOnDisc.Substring(5, 2));
                    int instDay = Convert.ToInt32(sInstalled.Substring(8, 2));
                    int diskDay = Convert.ToInt32(sOnDisc.Substring(8, 2));

                    if (instBuild > diskBuild) return false;
                    if (instBuild < diskBuild) return true;
                    if (instMonth > diskMonth) return false;
                    if (instMonth < diskMonth) return true;
                    if (instDay > diskDay) return false;
                    if (instDay < diskDay) return true;

                    // All compared fields equal: no update.
                    return false;
                }
                catch
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Tests only byte 4 of the given status array, a fixed index rather than a setting.
        /// Callers pass _bytes. A true result makes the Slide Printer driver use Firmware2Ver and
        /// Firmware2File.
        /// </summary>
        private bool IsNewSlideRibbonMotor(byte[] statusBytes)
        {
            if (statusBytes[4] == 'r') 
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Any text without "PGA", including an empty string, counts as an old board. With a PGA
        /// size of 1, sLex is a decimal number, so with LX400CheckForOldBoard on, that
        /// configuration always shows the unsupported message.
        /// </summary>
        private bool IsLX400OldBoard(string picVersion)
        {
            if (picVersion.Contains("PGA")) 
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the selected printer on the UI thread, rebuilds the message and sets the Update
        /// button. With fAfterUpdate true, a printer that still needs an update is reported as
        /// FAILED instead of NEEDS updating. It needs a selected index of 0 or more, since
        /// Items[-1] throws.
        /// </summary>
        private void UpdateUI(bool fAfterUpdate)
        {
            PrintLabel myPrinter = new PrintLabel();
            myPrinter.SPrinter = comboBoxExPrinters.Items[comboBoxExPrinters.SelectedIndex].ToString();
            byte[] bytes = new byte[FirmwareUpdater.Properties.Settings.Default.TotalBytesToRead];
            uint bytesRead = 0;

            _trace.TraceEvent(TraceEventType.Information, 1, "Update UI for "+myPrinter.SPrinter);   

            if (myPrinter.ReadBytesFromPrinter(myPrinter.SPrinter, bytes, FirmwareUpdater.Properties.Settings.Default.TotalBytesToRead, ref bytesRead))
            {
                _bytes = bytes;

                _trace.TraceEvent(TraceEventType.Information, 1, "Bytes Read "+ bytesRead.ToString());  
                _trace.TraceEvent(TraceEventType.Information, 1, "Bytes Required " + FirmwareUpdater.Properties.Settings.Default.TotalBytesToRead.ToString());  

                // A read that succeeds but returns fewer bytes than configured is treated as a
                // communication error, and the update is disabled.
                if (bytesRead == FirmwareUpdater.Properties.Settings.Default.TotalBytesToRead)
                {
                    string sFW = System.Text.Encoding.ASCII.GetString(bytes, FirmwareUpdater.Properties.Settings.Default.FirmwareByte, FirmwareUpdater.Properties.Settings.Default.FirmwareSize);
                    string sLex = "";
                    if (FirmwareUpdater.Properties.Settings.Default.LexFirmware_PGA_Size == 1)
                    {
                        try
                        {
                            int n = Convert.ToInt32(bytes[FirmwareUpdater.Properties.Settings.Default.LexFirmware_PGA_Byte]);
                            sLex = n.ToString();
                        }
                        catch
                        {
                            MessageBox.Show("Error getting PGA version!");
                        }
                    }
                    else
                    {
                        sLex = System.Text.Encoding.ASCII.GetString(bytes, FirmwareUpdater.Properties.Settings.Default.LexFirmware_PGA_Byte, FirmwareUpdater.Properties.Settings.Default.LexFirmware_PGA_Size);
                    }

                    if (FirmwareUpdater.Properties.Settings.Default.PrinterDriver == "Slide Printer"
                        && IsNewSlideRibbonMotor(_bytes))
                    {
                        _currentFWVersion = FirmwareUpdater.Properties.Settings.Default.Firmware2Ver;
                    }
                    else
                    {
                        _currentFWVersion = FirmwareUpdater.Properties.Settings.Default.FirmwareVer;
                    }

                    string sLexOnDisc = FirmwareUpdater.Properties.Settings.Default.LexFirmware_PGA_Ver;
                    if (FirmwareUpdater.Properties.Settings.Default.LX400CheckForOldBoard)
                    {
                        _trace.TraceEvent(TraceEventType.Information, 1, "Check for Old LX board ");
                        // Returning here leaves the Update button disabled and skips the version
                        // text.
                        if (IsLX400OldBoard(sLex))
                        {
                            _trace.TraceEvent(TraceEventType.Information, 1, "Old LX board ");

                            labelXMsg.Text = "<b><font Size = \"12\">This version of LX400/PX450 is not supported by this updater</font></b><br/><br/>";
                            buttonX1.Enabled = false;
                            return;
                        }
                        else
                        {
                            _trace.TraceEvent(TraceEventType.Information, 1, "NEW LX board ");
                        }
                    }

                    string sText;
                    bool fEnable;
                    // Either component being older enables the button. Otherwise the button
                    // follows AllowUpdateToOldVersion, so a forced reinstall stays possible.
                    if (DoesFWNeedUpdating(sFW, _currentFWVersion) || DoesLexNeedUpdating(sLex, sLexOnDisc))
                    {
                        sText = (fAfterUpdate == true) ? "<b><font Size = \"12\">Firmware update FAILED!</font></b><br/><br/>" : "<b><font Size = \"12\">Firmware NEEDS updating!</font></b><br/><br/>";
                        fEnable = true;
                        buttonX1.Enabled = true;
                    }
                    else
                    {
                        sText = (fAfterUpdate == true) ? "<b><font Size = \"12\">Firmware update Successful!</font></b><br/><br/>" : "<b><font Size = \"12\">Firmware is already updated.</font></b><br/><br/>";
                        buttonX1.Enabled = FirmwareUpdater.Properties.Settings.Default.AllowUpdateToOldVersion;
                        fEnable = false;
                    }

                    // An empty span 10 wide serves as the indent before each version line.
                    string spaceChar = "<span align=\"left\" width=\"10\"></span>";
                    string sLexText = "";
                    string sFWText = sFW;
                    // Each component is marked red on its own, so the message shows which one is
                    // behind.
                    if (DoesFWNeedUpdating(sFW, _currentFWVersion))
                    {
                        sFWText = "<font Color = \"Red\">" + sFW + "</font>";
                    }
                    if (DoesLexNeedUpdating(sLex.Trim(), FirmwareUpdater.Properties.Settings.Default.LexFirmware_PGA_Ver))
                    {
                        sLexText = "<font Color = \"Red\">(" + sLex.Trim() + ")</font>";
                    }
                    else if(!String.IsNullOrEmpty(sLex))
                    {
                        sLexText = "(" + sLex.Trim() + ")";
                    }

                    string sText2 = sText + "Current Version<br/>" + spaceChar + sFWText + " " + sLexText + "<br/><br/>";

                    // The PGA version on disc is appended in parentheses only when one is
                    // configured, matching the current version line.
                    if(!String.IsNullOrEmpty(FirmwareUpdater.Properties.Settings.Default.LexFirmware_PGA_Ver))
                    {
                        sText2 += "Latest Version<br/>" + spaceChar + _currentFWVersion + " (" + FirmwareUpdater.Properties.Settings.Default.LexFirmware_PGA_Ver + ")";
                    }
                    else
                    {
                        sText2 += "Latest Version<br/>" + spaceChar + _currentFWVersion;
                    }

                    // The hint appears only before an update, and only when one is needed.
                    if (fAfterUpdate == false)
                    {
                        if (fEnable)
                        {
                            sText2 += "<br/><br/>To update firmware click the \"Update Firmware\" button below.";
                        }
                    }
                    labelXMsg.Text = sText2;
                }
                else
                {
                    labelXMsg.Text = "Error: Cannot communicate with printer.  Bytes Read = " + bytesRead.ToString();
                    buttonX1.Enabled = false;
                }
            }
            else
            {
                labelXMsg.Text = "Error: Cannot communicate with printer.";
                buttonX1.Enabled = false;
            }
        }

        /// <summary>
        /// Queries Win32_Printer through WMI on the local machine. It keeps printers whose
        /// DriverName exactly matches the PrinterDriver setting (case-sensitive string equality)
        /// and lists them by Name.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            _trace.TraceEvent(TraceEventType.Information, 1, "form load");

            ConnectionOptions options = new ConnectionOptions();
            options.Authentication = System.Management.AuthenticationLevel.Default;
            options.Impersonation = System.Management.ImpersonationLevel.Impersonate;
            ManagementScope scope = new ManagementScope("\\\\" + System.Environment.MachineName, options);
 
            string sArg = "select * from Win32_Printer";

            ObjectQuery query = new ObjectQuery(sArg);
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query);
            ManagementObjectCollection moCollection = searcher.Get();

            foreach (ManagementObject printer in moCollection)
            {
                string localPrinter = printer.Properties["DriverName"].Value.ToString();

                if (localPrinter == FirmwareUpdater.Properties.Settings.Default.PrinterDriver)
                {
                    comboBoxExPrinters.Items.Add(printer.Properties["Name"].Value.ToString());
                }
            }
            // With no matching printer, the form closes after the message, and return skips the
            // remaining setup.
            if (comboBoxExPrinters.Items.Count > 0)
            {
                comboBoxExPrinters.SelectedIndex = 0;
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("You must have an " + FirmwareUpdater.Properties.Settings.Default.PrinterDriver + " installed to update the firmware.  Please install the printer and try again.");
                this.Close();
                return;
            }

            this.Text = FirmwareUpdater.Properties.Settings.Default.Title;
            // The progress bar is shown only while the worker runs.
            progressBarXUpdating.Visible = false;

            _trace.TraceEvent(TraceEventType.Information, 1, "FormLoad:  Update UI");  

            UpdateUI(false);
            _trace.TraceEvent(TraceEventType.Information, 1, "form loaded");  
        }

        private void comboBoxExPrinters_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Each selection re-reads the newly chosen printer. The list is disabled during an
            // update, so the worker's printer cannot change under it.
            UpdateUI(false);
        }

        private void buttonX1_Click(object sender, EventArgs e)
        {
            labelXMsg.Text = "";
            // Both buttons and the printer list are disabled while the worker runs. A second
            // RunWorkerAsync on a busy worker throws, closing mid-flash is blocked, and the status
            // the worker reads is not overwritten for another printer.
            buttonX1.Enabled = false;
            buttonX2.Enabled = false;
            comboBoxExPrinters.Enabled = false;
            progressBarXUpdating.Visible = true;
            // The name is read here on the UI thread and passed as the worker argument, so DoWork
            // never touches the combo box.
            string sPrinter = comboBoxExPrinters.Items[comboBoxExPrinters.SelectedIndex].ToString();
            backgroundWorkerUpdateFirmware.RunWorkerAsync(sPrinter);
        }

        /// <summary>
        /// Raised on the UI thread after DoWork returns, including the early returns after an error
        /// dialog. The Update button is not re-enabled here; UpdateUI(true) re-reads the printer
        /// and decides, reporting success or failure from its current versions. e.Error is not
        /// inspected.
        /// </summary>
        private void backgroundWorkerUpdateFirmware_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            progressBarXUpdating.Visible = false;
            buttonX2.Enabled = true;
            comboBoxExPrinters.Enabled = true;
            UpdateUI(true);
        }

        /// <summary>
        /// buttonX1_Click disables this button while the worker runs, and RunWorkerCompleted
        /// enables it again.
        /// </summary>
        private void buttonX2_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
