// Stand-in for System.Management (WMI), whose Mono version throws NotImplementedException. It
// answers "SELECT * FROM <class>" for Win32_OperatingSystem and Win32_ComputerSystem with this
// machine's own values, read when the collection is enumerated; any other class or query throws
// ManagementException then, as WMI does.
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace System.Management
{
    /// <summary>
    /// Unlike WMI, which gives every instance many more properties, each object here carries only
    /// the four listed. NumberOfLogicalProcessors is an int here, where WMI gives a uint.
    /// </summary>
    public class ManagementException : SystemException
    {
        public ManagementException(string message) : base(message)
        {
        }
    }

    public class ManagementObjectSearcher
    {
        private string _queryString;

        public ManagementObjectSearcher(string queryString)
        {
            _queryString = queryString;
        }

        public ManagementObjectCollection Get()
        {
            return new ManagementObjectCollection(_queryString);
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private static readonly Dictionary<string, Func<ManagementObject>> _classes = new Dictionary<string, Func<ManagementObject>>(StringComparer.OrdinalIgnoreCase)
        {
            { "Win32_OperatingSystem", () => new ManagementObject(
                new PropertyData("Caption", Environment.OSVersion.VersionString),
                new PropertyData("Version", Environment.OSVersion.Version.ToString()),
                new PropertyData("CSName", Environment.MachineName),
                new PropertyData("OSArchitecture", Environment.Is64BitOperatingSystem ? "64-bit" : "32-bit")) },
            { "Win32_ComputerSystem", () => new ManagementObject(
                new PropertyData("Name", Environment.MachineName),
                new PropertyData("Domain", Environment.UserDomainName),
                new PropertyData("UserName", Environment.UserDomainName + "\\" + Environment.UserName),
                new PropertyData("NumberOfLogicalProcessors", Environment.ProcessorCount)) },
        };

        private string _queryString;

        internal ManagementObjectCollection(string queryString)
        {
            _queryString = queryString;
        }

        public IEnumerator GetEnumerator()
        {
            Match match = Regex.Match(_queryString, @"^\s*SELECT\s+\*\s+FROM\s+(\w+)\s*$", RegexOptions.IgnoreCase);
            if (!match.Success)
                throw new ManagementException("Invalid query");
            Func<ManagementObject> read;
            if (!_classes.TryGetValue(match.Groups[1].Value, out read))
                throw new ManagementException("Invalid class");
            yield return read();
        }
    }

    public class ManagementObject
    {
        internal ManagementObject(params PropertyData[] properties)
        {
            Properties = properties;
        }

        /// <summary>
        /// Properties can only be enumerated here. The real one is a PropertyDataCollection that
        /// can also be indexed by property name.
        /// </summary>
        public IEnumerable<PropertyData> Properties { get; private set; }
    }

    public class PropertyData
    {
        internal PropertyData(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public object Value { get; private set; }
    }
}
