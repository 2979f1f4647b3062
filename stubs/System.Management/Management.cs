// Stand-in for System.Management (WMI), which Mono does not implement. Only the members
// Form1_Load calls. It answers the Win32_Printer query from the printers folder that the
// environment variable STUB_PRINTERS names: one object for each subfolder, its Name the folder's
// name and its DriverName the text of the folder's `driver` file.
using System;
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
    public enum AuthenticationLevel { Default }

    public enum ImpersonationLevel { Impersonate }

    public class ConnectionOptions
    {
        public AuthenticationLevel Authentication { get; set; }
        public ImpersonationLevel Impersonation { get; set; }
    }

    public class ManagementScope
    {
        public ManagementScope(string path, ConnectionOptions options)
        {
        }
    }

    public class ObjectQuery
    {
        public ObjectQuery(string queryString)
        {
            QueryString = queryString;
        }

        public string QueryString { get; }
    }

    public class PropertyData
    {
        public object Value { get; set; }
    }

    public class ManagementObject
    {
        public Dictionary<string, PropertyData> Properties { get; } = new Dictionary<string, PropertyData>();
    }

    public class ManagementObjectCollection : List<ManagementObject>
    {
    }

    public class ManagementObjectSearcher
    {
        readonly ObjectQuery _query;

        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query)
        {
            _query = query;
        }

        public ManagementObjectCollection Get()
        {
            ManagementObjectCollection found = new ManagementObjectCollection();
            string root = Environment.GetEnvironmentVariable("STUB_PRINTERS");
            if (!_query.QueryString.Contains("Win32_Printer") || !Directory.Exists(root))
            {
                return found;
            }
            string[] folders = Directory.GetDirectories(root);
            Array.Sort(folders, StringComparer.Ordinal);
            foreach (string folder in folders)
            {
                string driverFile = Path.Combine(folder, "driver");
                ManagementObject printer = new ManagementObject();
                printer.Properties["Name"] = new PropertyData { Value = Path.GetFileName(folder) };
                printer.Properties["DriverName"] = new PropertyData { Value = File.Exists(driverFile) ? File.ReadAllText(driverFile).Trim() : "" };
                found.Add(printer);
            }
            return found;
        }
    }
}
