/*
 * Tests Form1 against printers faked in a temporary folder. The constructor points STUB_PRINTERS
 * at a new folder. MakePrinter adds one subfolder per printer with a driver file, which the
 * System.Management stub turns into the printer list, and an optional status file holding the
 * reply the test expects that printer to give. Form1's private fields and handlers are reached by
 * reflection through Get and Call, and the message label and update button are checked after each
 * step. Dispose frees the form and removes the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using FirmwareUpdater.Properties;
using Xunit;

namespace FirmwareUpdater.Tests
{
    public class Form1Tests : IDisposable
    {
        /// <summary>
        /// A new GUID for each instance keeps each test's folder apart from the others and from
        /// earlier runs.
        /// </summary>
        readonly string _printers = Path.Combine(Path.GetTempPath(), "printers-" + Guid.NewGuid().ToString("N"));
        Form1 _form;

        /// <summary>
        /// xUnit builds a fresh instance for each test. The variable must be set here, before
        /// ShowForm, because loading the form reads the printer list.
        /// </summary>
        public Form1Tests()
        {
            Directory.CreateDirectory(_printers);
            Environment.SetEnvironmentVariable("STUB_PRINTERS", _printers);
        }

        public void Dispose()
        {
            _form?.Dispose();
            // The delete must be recursive because each printer subfolder holds files. The form is
            // disposed first.
            Directory.Delete(_printers, true);
        }

        string MakePrinter(string name, string driver, string status)
        {
            string dir = Path.Combine(_printers, name);
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "driver"), driver);
            // With null, no status file is written, and the status test expects the plain
            // communication error for that printer.
            if (status != null)
            {
                File.WriteAllText(Path.Combine(dir, "status"), status);
            }
            return dir;
        }

        void ShowForm()
        {
            _form = new Form1();
            // Show raises Load, which lists the printers and shows the first one's status. Tests
            // that only call comparison methods construct the form without showing it.
            _form.Show();
        }

        T Get<T>(string field)
        {
            // A wrong field name makes GetField return null, and this line then throws
            // NullReferenceException.
            return (T)typeof(Form1).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_form);
        }

        object Call(string method, params object[] args)
        {
            // An exception thrown inside the method arrives wrapped in TargetInvocationException,
            // and results come back boxed.
            return typeof(Form1).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_form, args);
        }

        string Message => Get<Control>("labelXMsg").Text;
        bool UpdateEnabled => Get<Control>("buttonX1").Enabled;

        [Fact]
        public void CreatingTheFormWritesDatedLinesToTheLog()
        {
            string log = Path.GetTempPath() + "TorlafenFirmwareUpdater.log";
            long before = File.Exists(log) ? new FileInfo(log).Length : 0;
            _form = new Form1();

            // Only the text appended after the recorded length is checked, because the log file is
            // shared across runs. Each line must start with the timestamp that
            // MyTraceListener.WriteLine writes. A trailing \r from Windows line ends does not
            // disturb the start-anchored pattern.
            string[] lines = File.ReadAllText(log).Substring((int)before).TrimEnd().Split('\n');
            Assert.Contains("FirmwareUpdater", lines[0]);
            Assert.Contains("Starting", lines[0]);
            Assert.All(lines, l => Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d ", l));
        }

        /// <summary>
        /// The rows fix the comparison order. The leading number is compared first: 1.04 against
        /// 1.05 needs an update, 1.15 does not. Then the last group: 0108 beats 0107 even though
        /// 01/12 is below 03/12. Then the middle group: 02/12 below 03/12 needs an update. An
        /// installed value shorter than the disc one but with the same number, like 1.05, needs
        /// updating. An "LX PGA VER:" value is compared by its number, and a non-number gives
        /// false.
        /// </summary>
        [Theory]
        [InlineData("1.05 03/12 0107", "1.05 03/12 0107", false)]
        [InlineData("2.05 03/12 0107", "1.05 03/12 0107", false)]
        [InlineData("1.05 03/12 0107", "2.05 03/12 0107", true)]
        [InlineData("1.15 03/12 0107", "1.05 03/12 0107", false)]
        [InlineData("1.04 03/12 0107", "1.05 03/12 0107", true)]
        [InlineData("1.06 03/12 0107", "1.05 03/12 0107", false)]
        [InlineData("1.05 01/12 0108", "1.05 03/12 0107", false)]
        [InlineData("1.05 03/12 0106", "1.05 01/12 0107", true)]
        [InlineData("1.05 02/12 0107", "1.05 03/12 0107", true)]
        [InlineData("1.05 03/13 0107", "1.05 03/12 0107", false)]
        [InlineData("1.05 03/11 0107", "1.05 03/12 0107", true)]
        [InlineData("1.4", "1.5", true)]
        [InlineData("1.6", "1.5", false)]
        [InlineData("0.9", "1.05 03/12 0107", true)]
        [InlineData("1.05", "1.05 03/12 0107", true)]
        [InlineData("LX PGA VER:11", "12", true)]
        [InlineData("LX PGA VER:12", "12", false)]
        [InlineData("LX PGA VER:1x", "12", false)]
        public void DoesFWNeedUpdatingComparesVersions(string installed, string onDisc, bool expected)
        {
            _form = new Form1();
            Assert.Equal(expected, Call("DoesFWNeedUpdating", installed, onDisc));
        }

        /// <summary>
        /// Plain numbers compare numerically: 11 against 12 needs an update, 100 does not. An empty
        /// or non-numeric side gives false. For LX400 values the rows decide on the third digit
        /// pair first, so 020202 against 010103 needs an update because 02 is below 03. Then come
        /// the first pair, the middle pair and the part after the dot, and equal values give false.
        /// </summary>
        [Theory]
        [InlineData("11", "", false)]
        [InlineData("11", "12", true)]
        [InlineData("12", "12", false)]
        [InlineData("1x", "12", false)]
        [InlineData("100", "12", false)]
        [InlineData("", "12", false)]
        [InlineData("LX PGA VER:11", "12", true)]
        [InlineData("LX PGA VER:13", "12", false)]
        [InlineData("LX PGA VER:1x", "12", false)]
        [InlineData("LX400 020202.02", "LX400 010103.01", true)]
        [InlineData("LX400 010104.01", "LX400 020203.02", false)]
        [InlineData("LX400 010203.04", "LX400 020203.04", true)]
        [InlineData("LX400 020203.04", "LX400 010203.04", false)]
        [InlineData("LX400 010103.04", "LX400 010203.04", true)]
        [InlineData("LX400 010303.04", "LX400 010203.04", false)]
        [InlineData("LX400 010203.03", "LX400 010203.04", true)]
        [InlineData("LX400 010203.05", "LX400 010203.04", false)]
        [InlineData("LX400 010203.04", "LX400 010203.04", false)]
        public void DoesLexNeedUpdatingComparesVersions(string installed, string onDisc, bool expected)
        {
            _form = new Form1();
            Assert.Equal(expected, Call("DoesLexNeedUpdating", installed, onDisc));
        }

        [Fact]
        public void BoardAndRibbonMotorChecks()
        {
            _form = new Form1();
            // An empty PGA answer counts as the old board. The two motor rows differ only in the
            // fifth byte, r against -.
            Assert.True((bool)Call("IsLX400OldBoard", ""));
            Assert.False((bool)Call("IsLX400OldBoard", "LX PGA VER:12"));
            Assert.True((bool)Call("IsNewSlideRibbonMotor", Encoding.ASCII.GetBytes("IDLEr1.05")));
            Assert.False((bool)Call("IsNewSlideRibbonMotor", Encoding.ASCII.GetBytes("IDLE-1.05")));
        }

        [Fact]
        public void StartListsThePrintersWithTheConfiguredDriver()
        {
            MakePrinter("A", "LX900", "IDLE-1.05 03/12 0107 12");
            MakePrinter("B", "LX900", "IDLE-1.05 03/12 0107 12");
            MakePrinter("C", "Other", "IDLE-1.05 03/12 0107 12");
            ShowForm();

            ComboBox printers = Get<ComboBox>("comboBoxExPrinters");
            // The printers keep the stub's ordinal name order. C is left out because its driver
            // differs from PrinterDriver.
            Assert.Equal(new[] { "A", "B" }, printers.Items.Cast<string>());
            Assert.Equal(0, printers.SelectedIndex);
            Assert.Equal(Settings.Default.Title, _form.Text);
            Assert.Contains("Firmware is already updated.", Message);
            Assert.False(UpdateEnabled);
        }

        [Fact]
        public void StatusViewShowsTheSelectedPrintersStatus()
        {
            MakePrinter("A", "LX900", "IDLE-1.04 03/12 0107 11");
            MakePrinter("B", "LX900", "IDLE-");
            MakePrinter("C", "LX900", null);
            ShowForm();
            // A's status is older than the configured versions, so the update button is enabled.
            Assert.Contains("Firmware NEEDS updating!", Message);
            Assert.Contains("1.04 03/12 0107", Message);
            Assert.True(UpdateEnabled);

            Get<ComboBox>("comboBoxExPrinters").SelectedIndex = 1;
            // B replies with only the 5 bytes of "IDLE-", so the error shows that count.
            Assert.Equal("Error: Cannot communicate with printer.  Bytes Read = 5", Message);
            Assert.False(UpdateEnabled);

            Get<ComboBox>("comboBoxExPrinters").SelectedIndex = 2;
            // C has no status file, so the error shows no byte count.
            Assert.Equal("Error: Cannot communicate with printer.", Message);
        }

        [Fact]
        public void UpdateSendsUnlockPgaAndFirmwareFiles()
        {
            string printer = MakePrinter("A", "LX900", "IDLE-1.04 01/10 0100 11");
            // Settings.Default is shared by the whole process, so these values stay set for later
            // tests in the same run.
            Settings.Default["DelayAfterUpdate1"] = 0;
            Settings.Default["DelayAfterUpdate2"] = 0;
            Settings.Default["UnlockCommandFile"] = "unlock.bin";
            string unlock = "UNLOCK", pga = "STATUSIDLE-1.04 01/10 0100 12", firmware = "STATUSIDLE-1.05 03/12 0107 12";
            // The test places these files in Application.StartupPath, where the form is expected
            // to find them.
            File.WriteAllText(Path.Combine(Application.StartupPath, "unlock.bin"), unlock);
            File.WriteAllText(Path.Combine(Application.StartupPath, Settings.Default.LexFirmware_PGA_File), pga);
            File.WriteAllText(Path.Combine(Application.StartupPath, Settings.Default.FirmwareFile), firmware);
            ShowForm();
            // With a WindowsFormsSynchronizationContext on this thread, anything the update posts
            // to the current context runs when the loop below pumps messages.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());

            Call("buttonX1_Click", this, EventArgs.Empty);
            // The click disables both buttons. The close button becoming enabled again marks the
            // end, which the loop waits for in 20 ms steps for up to 30 seconds.
            Assert.False(UpdateEnabled || Get<Control>("buttonX2").Enabled);
            Stopwatch watch = Stopwatch.StartNew();
            while (!Get<Control>("buttonX2").Enabled && watch.Elapsed.TotalSeconds < 30)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }

            Assert.Contains("Firmware update Successful!", Message);
            // The jobs file must hold the three files' bytes in order: unlock, PGA, then firmware.
            Assert.Equal(unlock + pga + firmware, File.ReadAllText(Path.Combine(printer, "jobs")));
        }

        [Fact]
        public void CloseClosesTheWindow()
        {
            MakePrinter("A", "LX900", "IDLE-1.05 03/12 0107 12");
            ShowForm();
            // Closing a shown, non-modal form disposes it, and the test checks for that.
            Call("buttonX2_Click", this, EventArgs.Empty);
            Assert.True(_form.IsDisposed);
        }
    }
}
