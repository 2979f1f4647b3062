/*
 * Holds the updater's application-scoped settings. Each one is read through the base class's
 * string-keyed indexer and unboxed to its declared type. Default is the one shared instance that
 * every caller reads, so a value changed through the indexer stays changed for the rest of the
 * process. The update test does this for the delays and the unlock file. No property has a setter,
 * so the indexer is the only way to change a value at runtime. ApplicationSettingsBase does not
 * save application-scoped values back to the config file.
 */
namespace FirmwareUpdater.Properties
{
    /// <summary>
    /// The application-scoped settings. Their values are in app.config (FirmwareUpdater.exe.config);
    /// the defaults here are used only when a value is missing there.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that reads and writes through it are serialized, and
        /// threads can share it without their own locking. The static initializer creates it once,
        /// on first use of the class.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// With the defaults, the 23 bytes fit the tests' status text "IDLE-1.05 03/12 0107 12".
        /// That is 5 bytes of "IDLE-", the 15 characters "1.05 03/12 0107" from offset 5
        /// (FirmwareByte, FirmwareSize), a space at offset 20, and 2 bytes from offset 21
        /// (LexFirmware_PGA_Byte, LexFirmware_PGA_Size): 5 + 15 + 1 + 2 = 23.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("23")]
        public int TotalBytesToRead
        {
            get { return ((int)(this["TotalBytesToRead"])); }
        }

        /// <summary>
        /// Offset 0 is where the tests' status texts begin with "IDLE".
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int StatusByte
        {
            get { return ((int)(this["StatusByte"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public int FirmwareByte
        {
            get { return ((int)(this["FirmwareByte"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("15")]
        public int FirmwareSize
        {
            get { return ((int)(this["FirmwareSize"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("21")]
        public int LexFirmware_PGA_Byte
        {
            get { return ((int)(this["LexFirmware_PGA_Byte"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public int LexFirmware_PGA_Size
        {
            get { return ((int)(this["LexFirmware_PGA_Size"])); }
        }

        /// <summary>
        /// The update test sets this and DelayAfterUpdate2 to 0, so that its whole update ends
        /// within the test's 30-second wait.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int DelayAfterUpdate1
        {
            get { return ((int)(this["DelayAfterUpdate1"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("20")]
        public int DelayAfterUpdate2
        {
            get { return ((int)(this["DelayAfterUpdate2"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int TestUpdateRepeats
        {
            get { return ((int)(this["TestUpdateRepeats"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Reset4100BeforeUpdate
        {
            get { return ((bool)(this["Reset4100BeforeUpdate"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AllowUpdateToOldVersion
        {
            get { return ((bool)(this["AllowUpdateToOldVersion"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool LX400CheckForOldBoard
        {
            get { return ((bool)(this["LX400CheckForOldBoard"])); }
        }

        /// <summary>
        /// Compared with each Win32_Printer DriverName. The start test lists only the printers
        /// whose driver file says LX900 and leaves out one that says Other.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("LX900")]
        public string PrinterDriver
        {
            get { return ((string)(this["PrinterDriver"])); }
        }

        /// <summary>
        /// The start test expects the window caption to equal this value.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("LX900 Firmware Updater")]
        public string Title
        {
            get { return ((string)(this["Title"])); }
        }

        /// <summary>
        /// A printer whose status carries "1.05 03/12 0107" and "12" is reported as already
        /// updated, which fits this value and LexFirmware_PGA_Ver. A status with "1.04 03/12 0107"
        /// and "11" is reported as needing an update.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1.05 03/12 0107")]
        public string FirmwareVer
        {
            get { return ((string)(this["FirmwareVer"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2.05 03/12 0107")]
        public string Firmware2Ver
        {
            get { return ((string)(this["Firmware2Ver"])); }
        }

        /// <summary>
        /// The update test writes this file and the PGA file under Application.StartupPath. It
        /// expects the printer to receive the unlock file, then the PGA file, then this one.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("LX900.bin")]
        public string FirmwareFile
        {
            get { return ((string)(this["FirmwareFile"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("LX900_2.bin")]
        public string Firmware2File
        {
            get { return ((string)(this["Firmware2File"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("12")]
        public string LexFirmware_PGA_Ver
        {
            get { return ((string)(this["LexFirmware_PGA_Ver"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("LX900_PGA.bin")]
        public string LexFirmware_PGA_File
        {
            get { return ((string)(this["LexFirmware_PGA_File"])); }
        }

        /// <summary>
        /// The update test sets this to unlock.bin, and that file's content is then the first thing
        /// the printer receives.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string UnlockCommandFile
        {
            get { return ((string)(this["UnlockCommandFile"])); }
        }
    }
}
