// Stand-in for the maker's EMCommunication library (its OPC UA client for the controller), which
// no registry here serves. The controller is a device, so this plain replacement reads its
// variables from PlcVariables.txt beside the program, one "name=value" line each, and throws
// when the file or the name is missing, as a read from an unreachable controller does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace EMCommunication
{
    public class PLC62541Connection
    {
        public static string VariablesFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PlcVariables.txt");

        public string Url { get; private set; }

        public void Connect62541OPCUA(string url, bool secure)
        {
            Url = url;
        }

        public T ReadPlcPinVariable<T>(string name)
        {
            return Read<T>(name);
        }

        public T ReadPlcGlobalVariable<T>(string name)
        {
            return Read<T>(name);
        }

        private T Read<T>(string name)
        {
            foreach (string line in File.ReadAllLines(VariablesFile))
            {
                int equals = line.IndexOf('=');
                if (equals > 0 && line.Substring(0, equals).Trim() == name)
                {
                    return (T)Convert.ChangeType(line.Substring(equals + 1).Trim(), typeof(T), CultureInfo.InvariantCulture);
                }
            }
            throw new KeyNotFoundException(name + " is not in " + VariablesFile);
        }
    }
}
