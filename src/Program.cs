/*
 * Builds a hardware fingerprint by reading the motherboard serial and the first disk's model,
 * signature and serial through WMI, joining them and printing their SHA-1 hash in hex. GetWmiQuery
 * writes the query text, GetPropertyValue runs it and returns one property as a string, and Main
 * calls it four times in a fixed order, so changing that order changes the hash.
 */
using System;
using System.Linq;
using System.Management;
using System.Security.Cryptography;
using System.Text;

namespace FingerPrint
{
    class Program
    {
        protected static String GetWmiQuery(String pClass, String pProperty, String pFilter = null)
        {
            // The filter is appended verbatim, e.g. ("Win32_DiskDrive", "Model", "Index=0") gives
            // "SELECT Model FROM Win32_DiskDrive WHERE Index=0".
            String sQuery = "SELECT " + pProperty + " FROM " + pClass;
            if (pFilter != null)
            {
                sQuery = sQuery + " WHERE " + pFilter;
            }

            return sQuery;
        }

        protected static String GetPropertyValue(String pClass, String pProperty, String pFilter = null) 
        {
        	String sResult = String.Empty;
            try
            {
                using ManagementObjectSearcher sSearcher = new ManagementObjectSearcher(GetWmiQuery(pClass, pProperty, pFilter));
                using var sObjects = sSearcher.Get();
                // Both branches return, so only the first result is read; a null property there
                // yields an empty string without looking at later objects.
                foreach (ManagementObject mObject in sObjects)
                {
                    using var sObject = mObject;
                    if (mObject[pProperty] != null)
                    {
                        sResult = mObject[pProperty].ToString();
                        return sResult;
                    }
                    else
                    {
                        return sResult;
                    }
                }
            }
            catch (Exception)
            {
                // WMI errors reach Main uncaught, so no hash is printed.
                throw;
            }

            // Reached when the query returns nothing, so the caller gets an empty string.
            return sResult;
        }
        static void Main()
        {
            String moboSerial = GetPropertyValue("Win32_BaseBoard", "SerialNumber");
            // Index=0 picks the first physical disk; absent values add empty strings and the hash
            // is still computed.
            String hddPassport = GetPropertyValue("Win32_DiskDrive", "Model", "Index=0") + GetPropertyValue("Win32_DiskDrive", "Signature", "Index=0") + GetPropertyValue("Win32_DiskDrive", "SerialNumber", "Index=0");

            using (var sha1 = new SHA1Managed())
            {
                String rawPassport = moboSerial + hddPassport;
                byte[] raw = sha1.ComputeHash(Encoding.UTF8.GetBytes(rawPassport));
                // "X2" gives two uppercase hex digits per byte, so the 20-byte SHA-1 prints as 40
                // characters.
                Console.WriteLine(String.Join("", raw.Select(b => b.ToString("X2"))));
            }
        }
    }
}
