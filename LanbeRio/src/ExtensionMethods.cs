using LanbeRio.Classes;
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;

namespace LanbeRio
{
    public static class ExtensionMethods
    {
        private const string alphabets = @"ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        private const string Na = "NA";

        /// <summary>
        /// An extension method, which converts a one or two letter column name into its column number.
        /// </summary>
        /// <param name="p_strChar">Column letters, one or two characters long.</param>
        /// <returns>Column number for the given letters, or -1 for any other length.</returns>
        public static int Asc(this string p_strChar)
        {
            if (p_strChar != null &&
                p_strChar.Length == 1)
            {
                // An unknown single character returns 0, not -1.
                return alphabets.IndexOf(p_strChar, StringComparison.CurrentCultureIgnoreCase) + 1;
            }
            else if (p_strChar != null &&
                p_strChar.Length == 2)
            {
                // A letter outside A-Z yields 0 from IndexOf + 1, so "A?" gives 26 rather than an
                // error. Example: "AB" gives 1 * 26 + 2 = 28, the inverse of Chr.
                var tmp1 = alphabets.IndexOf(p_strChar[0].ToString(), StringComparison.CurrentCultureIgnoreCase) + 1;
                var tmp2 = alphabets.IndexOf(p_strChar[1].ToString(), StringComparison.CurrentCultureIgnoreCase) + 1;
                return ((tmp1 * 26) + tmp2);
            }
            else return -1;
        }

        /// <summary>
        /// ObjectExtension, checks if object is null converts it into string.
        /// </summary>
        /// <param name="obj">Object, whose string format is required.</param>
        /// <returns>Null if object is null otherwise actual string.</returns>
        public static string ToNullString(this Object obj)
        {
            if (obj == null)
                return null;
            return obj.ToString();
        }

        /// <summary>
        /// An extension method, which converts a column number into its one or two letter column name.
        /// </summary>
        /// <param name="p_intByte">Column number, from 1 to 702.</param>
        /// <returns>Column letters for the given number, or "NA" when out of range.</returns>
        public static string Chr(this int p_intByte)
        {
            // Numbers of 0 or below and above 702 fall through to "NA"; 702 is the largest value
            // that still yields two letters ("ZZ").
            if (p_intByte > 0 &&
                !(p_intByte > 26))
            {
                return alphabets[p_intByte - 1].ToString();
            }
            else if (p_intByte > 26 &&
                !(p_intByte > 702))
            {
                // Worked example: 28 gives key1 = floor(27 / 26) = 1 and key2 = 2, so "AB"; 52
                // gives key2 = 0, mapped to 26, so "AZ".
                var key1 = Convert.ToInt32(Math.Floor(((double)(p_intByte - 1) / 26)));
                var key2 = p_intByte % 26;
                if (key2 == 0)
                    key2 = 26;
                return alphabets[key1 - 1].ToString() + alphabets[key2 - 1].ToString();
            }
            else return Na;
        }

        public static string GetIPAddress()
        {
            try
            {
                IPHostEntry host;
                host = Dns.GetHostEntry(Dns.GetHostName());
                foreach (IPAddress ip in host.AddressList)
                {
                    // Only the first IPv4 address is returned; IPv6 addresses are skipped, and an
                    // empty string means none was found or lookup failed.
                    if (ip.AddressFamily == AddressFamily.InterNetwork)
                    {
                        return ip.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper logHelper = new LogHelper(Constant.LogPath + string.Format("EX-{0:yyyy-MM-dd}.txt", DateTime.Now));
                logHelper.WriteException(ex.ToString(), "ExtensionMethods.cs - GetIPAddress()");
                return "";
            }
            return "";
        }

        public static string GetMACAddress()
        {
            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
            String sMacAddress = string.Empty;

            foreach (NetworkInterface adapter in nics)
            {
                // Only the first adapter that is up supplies the address; the empty-string check
                // stops later adapters from overwriting it.
                if (String.IsNullOrEmpty(sMacAddress) && adapter.OperationalStatus == OperationalStatus.Up)
                {
                    sMacAddress = adapter.GetPhysicalAddress().ToString();
                }
            }

            return sMacAddress;
        }

        /// <summary>
        /// This function is to unzip the file and check the content in side the xml files are correct or not.
        /// </summary>
        /// <param name="fileBytes">file bytes</param>
        /// <returns>boolean value</returns>
        public static bool UnZipFiles(byte[] fileBytes)
        {
            try
            {
                bool isXsdExists = false, isXmlExists = false, isXbrlExists = false, isJsonExists = false;

                using (var zipData = new MemoryStream(fileBytes))
                {
                    using (var archive = new ZipArchive(zipData))
                    {
                        foreach (ZipArchiveEntry entry in archive.Entries)
                        {
                            // Matching uses Contains, so a name such as "report.xbrl.bak" also
                            // counts as xbrl; the else-if order means each entry sets at most one
                            // flag, checked xbrl first.
                            if (!string.IsNullOrEmpty(entry.Name) && entry.Name.ToLower().Contains(".xbrl"))
                                isXbrlExists = true;
                            else if (!string.IsNullOrEmpty(entry.Name) && entry.Name.ToLower().Contains(".xsd"))
                                isXsdExists = true;
                            else if (!string.IsNullOrEmpty(entry.Name) && entry.Name.ToLower().Contains(".xml"))
                                isXmlExists = true;
                            else if (!string.IsNullOrEmpty(entry.Name) && entry.Name.ToLower().Contains(".json"))
                            {
                                using (Stream stream = entry.Open()) // Open file from archive
                                {
                                    // Each JSON entry overwrites the flag, so with several JSON
                                    // entries only the last one read decides the result.
                                    isJsonExists = IsValidJson(stream);
                                }
                            }
                        }
                    }
                }

                // A package passes when it holds a readable JSON entry that parses as an object,
                // or any .xbrl entry; the full xbrl/xsd/xml triple is therefore already covered by
                // the xbrl check alone.
                return ((isXbrlExists && isXsdExists && isXmlExists) || isJsonExists || isXbrlExists);

            }
            catch (Exception ex)
            {
                // Any failure opening or reading the archive, including bytes that are not a zip,
                // is logged and reported as an invalid package.
                LogHelper logHelper = new LogHelper(Constant.LogPath + string.Format("EX-{0:yyyy-MM-dd}.txt", DateTime.Now));
                logHelper.WriteException(ex.ToString(), "ExtensionMethods.cs - UnZipFiles()");
                return false;
            }
        }

        /// <summary>
        /// This function used to returns a string of file content
        /// </summary>
        /// <param name="stream">File stream</param>
        /// <returns>string value</returns>
        public static string StreamToString(Stream stream)
        {
            // Rewinds before reading, so the stream must be seekable; the reader disposes the
            // stream when done.
            stream.Position = 0;
            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// This function is to check whether the file content is valid json content
        /// </summary>
        /// <param name="stream">file stream</param>
        /// <returns>boolean value</returns>
        public static bool IsValidJson(Stream stream)
        {
            try
            {
                StreamReader reader = new StreamReader(stream);
                string receivedData = reader.ReadToEnd();

                try
                {                    
                    // Only a JSON object is accepted; a top-level array or plain value fails the
                    // parse and counts as invalid.
                    Newtonsoft.Json.Linq.JObject.Parse(receivedData);
                    return true;
                }
                catch
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }
    }
}
