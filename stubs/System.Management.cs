// Stand-in for WMI (System.Management), used off Windows where WMI does not exist.
// It answers "SELECT <property> FROM <class>" with an optional "WHERE <property>=<value>" from the JSON
// repository named by the environment variable WMI_REPOSITORY: { "<class>": [ { "<property>": "<value>" } ] }.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementObjectSearcher : ComponentModel.Component
    {
        private readonly String mQuery;

        public ManagementObjectSearcher(String pQuery)
        {
            mQuery = pQuery;
        }

        public ManagementObjectCollection Get()
        {
            Match sQuery = Regex.Match(mQuery, @"^SELECT \S+ FROM (\w+)(?: WHERE (\w+)=(.*))?$");
            var sRepository = JsonSerializer.Deserialize<Dictionary<String, List<Dictionary<String, String>>>>(
                File.ReadAllText(Environment.GetEnvironmentVariable("WMI_REPOSITORY")));
            if (!sRepository.TryGetValue(sQuery.Groups[1].Value, out var sInstances))
            {
                return [];
            }

            return [.. sInstances
                .Select(p => new ManagementObject(p))
                .Where(p => !sQuery.Groups[2].Success || p[sQuery.Groups[2].Value] == sQuery.Groups[3].Value)];
        }
    }

    public class ManagementObjectCollection : List<ManagementObject>, IDisposable
    {
        public void Dispose() { }
    }

    public class ManagementObject : ComponentModel.Component
    {
        private readonly Dictionary<String, String> mProperties;

        public ManagementObject(Dictionary<String, String> pProperties)
        {
            mProperties = pProperties;
        }

        public String this[String pProperty]
        {
            get { return mProperties.TryGetValue(pProperty, out String sValue) ? sValue : null; }
        }
    }
}
