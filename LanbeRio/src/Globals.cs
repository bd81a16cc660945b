/*
 * Keeps process-wide static state: cached validation results, the session token and user details,
 * update-check settings, and retry and delay tuning. IsUpdateAvailable picks the update URL from
 * the APIBaseURL setting and calls CheckForUpdate(out), which downloads a JSON file. That call
 * overwrites the retry and delay values, fills ServerUpdatePath and returns the server version,
 * which is then compared with ToolVersionNumber. The parameterless CheckForUpdate reads
 * ServerVersion and ServerUpdatePath, so it needs IsUpdateAvailable to have run first. When the
 * user agrees, it opens the download page in the browser found in the registry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;
using LanbeRio.Classes;
using System.Configuration;                // for ConfigurationManager to read from *.config
using Newtonsoft.Json.Linq;
using Microsoft.Win32;
using System.ComponentModel;
using MiriNiaAPICalls;

namespace LanbeRio
{
    public static class Globals
    {
        public static Dictionary<string, ReturnValidationResult> dicValidationResults = new Dictionary<string, ReturnValidationResult>(); //for storing validation results

        //For Session Token
        public static ReturnSessionToken sessionToken = null;
        public static string UserName = string.Empty;
        public static string Email = string.Empty;

        //For version update
        public static string ServerVersion = String.Empty;
        /// <summary>
        /// Download page URL, filled through the out parameter of CheckForUpdate(out string) and
        /// later passed to the browser.
        /// </summary>
        public static string ServerUpdatePath = String.Empty;

        //For Tool version number
        public static string ToolVersionNumber = "3.4.0";

        /// <summary>
        /// Set by IsUpdateAvailable before it calls CheckForUpdate(out string), which requests this
        /// URL.
        /// </summary>
        public static string updatePath = String.Empty;

        /// <summary>
        /// These defaults stay in effect until a successful CheckForUpdate(out string) replaces
        /// them with values from the server JSON.
        /// </summary>
        public static int DelayInterval = 5000;
        public static int ValidationResultDelayInterval = 15000;
        public static int RetryCount = 2;

        //For auto update indication
        public static bool isAvail = false;

        /// <summary>
        /// Reads APIBaseURL from the app config on each call, so that setting must be present.
        /// </summary>
        public static ReturnSessionToken GetSessionToken(RequestSessionToken reqSession)
        {
            // A base URL with "localhost", or one without "apimall", uses
            // GetSessionTokenFromMiriNia; every other base URL uses Calls.GetSessionToken.
            if (ConfigurationManager.AppSettings["APIBaseURL"].ToLower().Contains("localhost") ||
                    !ConfigurationManager.AppSettings["APIBaseURL"].ToLower().Contains("apimall"))
            {
                return Calls.GetSessionTokenFromMiriNia(reqSession);
            }
            else
            {
                return Calls.GetSessionToken(reqSession);
            }
        }
        /// <summary>
        /// Built once when the class is first initialized, so the IP and MAC addresses are taken at
        /// that moment and not refreshed.
        /// </summary>
        public static RequestSessionToken reqSession = new RequestSessionToken
            {
                Email = String.Empty,
                UserName = "BFX_MUT",
                CorpPassID = "BFX_MUT",
                IPAddress = ExtensionMethods.GetIPAddress(),
                MacAddress = ExtensionMethods.GetMACAddress(),
                SenderPlaceholder = "MultiUploadToolSPHV3.4",
                Placeholder1 = "MultiUploadToolPH1", 
                Placeholder2 = "MultiUploadToolPH2"
            };

        /// <summary>
        /// Description : Check update for new version
        /// </summary>
        /// <returns></returns>
        public static string CheckForUpdate(out string webPath)
        {
            webPath = string.Empty;
            // The log file name carries the current date in year-month-day form, so each day gets
            // its own exception log.
            LogHelper objLog = new LogHelper(Constant.LogPath + String.Format("EX-{0:yyyy-MM-dd}.txt", DateTime.Now));

            // Sets TLS 1.2 for the whole process before the request is made.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

            HttpWebRequest webRequest = (HttpWebRequest)System.Net.WebRequest.Create(updatePath);
            webRequest.Timeout = 5000;//5 seconds
            try
            {
                // Reads the body only when the final response URI equals updatePath exactly; a
                // redirect to another address goes to the "page not present" branch.
                using (HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse())
                if (!string.IsNullOrEmpty(webResponse.ResponseUri.AbsoluteUri) && updatePath.Equals(webResponse.ResponseUri.AbsoluteUri))
                {
                    using (var streamReader = new System.IO.StreamReader(webResponse.GetResponseStream()))
                    {
                        dynamic jsonData = JObject.Parse(streamReader.ReadToEnd());
                        // These assignments happen before webPath and the version are read, so if
                        // a later field fails to convert, the values already set stay changed.
                        RetryCount = Convert.ToInt32(jsonData.MUT.RetryCount);
                        DelayInterval = Convert.ToInt32(jsonData.MUT.RetryDelayInterval);
                        ValidationResultDelayInterval = Convert.ToInt32(jsonData.MUT.ValidationResultDelayInterval);
                        webPath = Convert.ToString(jsonData.MUT.DownloadPath);
                        return Convert.ToString(jsonData.MUT.VersionNo);
                    }
                }
                else
                {
                    objLog.WriteException("Error while checking version update for MiriNia tools - page not present.", "CheckForUpdate()");
                }

            }
            catch (Exception e)
            {
                // Network errors, the 5-second timeout and JSON parse failures all end here and
                // fall through to the empty return.
                objLog.WriteException(MessageResource.MUT_00_EM_005 + Environment.NewLine + e.ToString(), "CheckForUpdate()");
            }

            // An empty string tells IsUpdateAvailable that no version could be obtained.
            return string.Empty;
        }

        /// <summary>
        /// Description : Check whether a newer version is available
        /// </summary>
        /// <returns></returns>
        public static bool IsUpdateAvailable()
        {
            //check whether uat or production path
            if (ConfigurationManager.AppSettings["APIBaseURL"].ToLower().Contains("uat"))
                updatePath = "https://uat-internet-aws.filingportal.example/AppConfig.json";
            else
                updatePath = "https://www.filingportal.example/AppConfig.json";

            // Reset first so a failed or unparsable check reports no update.
            isAvail = false;

            // check for new update
            // 1. get the selected version number
            // 2. get latest/updated version number
            // 3. checkk if there is new version
            ServerVersion = CheckForUpdate(out ServerUpdatePath);
            if (!string.IsNullOrEmpty(ServerVersion)) //got latest version number from link
            {
                try
                {
                    System.Version v1 = new System.Version(Globals.ToolVersionNumber);
                    System.Version v2 = new System.Version(ServerVersion.Trim());

                    // Version compares each part in turn: for example, "3.4.0" against "3.4.1"
                    // gives -1, so an update is flagged. Against "3.4", the missing build counts
                    // as -1, so 3.4.0 is treated as newer and nothing is flagged.
                    if (v1.CompareTo(v2) < 0)
                    {
                        isAvail = true;
                    }
                } catch
                {
                    // Reached when either version string is not in a format System.Version
                    // accepts.
                    MsgBox.Show(MessageResource.MUT_00_EM_005, MessageBoxIcon.Error);
                }

            }
            return isAvail;
        }
        /// <summary>
        /// Prompt user to download the new version if available
        /// </summary>
        public static void CheckForUpdate()
        {
            // ServerVersion is expected to come from an earlier IsUpdateAvailable call; this
            // method does not contact the server itself.
            if (!string.IsNullOrEmpty(ServerVersion)) //got latest version number from link
            {
                try
                {
                    System.Version v1 = new System.Version(Globals.ToolVersionNumber);
                    System.Version v2 = new System.Version(ServerVersion.Trim());

                    if (v1.CompareTo(v2) < 0)
                    {
                        //prompt user to update new version 
                        string l_message = MessageResource.MUT_00_EM_004;
                        // Caption and body are both derived from the same resource message through
                        // the MsgBox helpers.
                        string l_captionText = MsgBox.GetCaptionText(l_message);
                        string l_errorCodeAndMsg = MsgBox.GetErrorCodeAndMessage(l_message);

                        DialogResult dlg = MessageBox.Show(l_errorCodeAndMsg, l_captionText, MessageBoxButtons.OKCancel,
                            MessageBoxIcon.Asterisk);

                        // Only OK continues; Cancel or closing the dialog leaves the method
                        // without further action.
                        if (dlg == DialogResult.OK)
                        {
                            string myBrowser = GetSystemDefaultBrowser();
                            if (myBrowser != null && myBrowser != "")
                            {
                                // Starts the browser executable with the download URL as its
                                // argument; an empty browser path skips the launch silently.
                                Process.Start(myBrowser, ServerUpdatePath);
                            }
                        }
                    } else
                    {
                        MsgBox.Show(MessageResource.MUT_00_EM_004, MessageBoxIcon.Information);
                    }
                }
                catch
                {
                    MsgBox.Show(MessageResource.MUT_00_EM_005, MessageBoxIcon.Error);
                }
            }
            else
            {
                MsgBox.Show(MessageResource.MUT_00_EM_004, MessageBoxIcon.Error);
            }
        }

        //Default browser call for MiriNia web
        internal static string GetSystemDefaultBrowser()
        {
            string name = string.Empty;
            RegistryKey regKey = null;

            try
            {
                // Opened read-only; the key's default value holds the command line used to open
                // http links.
                regKey = Registry.ClassesRoot.OpenSubKey("HTTP\\\\shell\\\\open\\\\command", false);

                //get default browser path
                name = regKey.GetValue(null).ToString().ToLower().Replace("\"", "");
                // Quotes have already been stripped, so a value such as c:\apps\web.exe %1 is cut
                // just after the last ".exe" to give c:\apps\web.exe.
                if (!name.EndsWith("exe"))
                    name = name.Substring(0, name.LastIndexOf(".exe") + 4);
            }
            catch
            {
                // If the read fails before name is assigned, name stays empty and the caller skips
                // launching.
                if (regKey != null) regKey.Close();
            }
            finally
            {
                if (regKey != null) regKey.Close();
            }

            //convert full path to process path
            return name;
        }
    }
}
