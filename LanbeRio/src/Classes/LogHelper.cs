/*
 * Builds plain-text log entries and appends them to the file named at construction, and turns a
 * few known request and response objects, or a string dictionary, into one text line per value.
 * WriteException formats a block with a timestamp, the method name and the details. It then
 * appends the block while holding a lock on the LogHelper type, so writes from every instance in
 * the process take turns. If the write fails, the error goes to the Windows Application event log
 * instead. GenerateLogFromObject uses reflection to list public properties. On any exception it
 * logs to a dated EX- file and returns whatever text it had built so far.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using MiriNiaAPICalls;

namespace LanbeRio.Classes
{
    class LogHelper
    {
        /// <summary>
        /// Path given to the StreamWriter in append mode, so the file is created on the first write
        /// and added to after that; the path is not checked here.
        /// </summary>
        string _filename;
        public const string LOG_WRITTEN_AT_TITLE = "Log written at: ";
        public const string CALL_NAME_TITLE = "Call Name: ";
        public const string LOG_DETAILS_TITLE = "Log Details: ";
        public const string DATE_TIME_FORMAT = "dd-MM-yyyy HH:mm:ss.fff";
        public const string SINGLE_LINE = "------------------------------------------------------------------------------------------------------";
        public const string DOUBLE_LINE = "======================================================================================================";

		public LogHelper(string fileName)
        {
            this._filename = fileName;
        }

        /// <summary>
        /// Returns four lines, each ending in a newline. WriteException's WriteLine then adds one
        /// more newline, so each entry in the file is followed by a blank line.
        /// </summary>
        private string BuildLogLine(DateTime currentDateTime, string logMessage, string methodName)
        {
            StringBuilder _logLine = new StringBuilder();

            _logLine.AppendLine("Log Time: " + LogFileEntryDateTime(currentDateTime));
            _logLine.AppendLine("Method Name: " + methodName);
            _logLine.AppendLine(LOG_DETAILS_TITLE);
            _logLine.AppendLine(logMessage);
            return _logLine.ToString();
        }

        private string LogFileEntryDateTime(DateTime currentDateTime)
        {
            // Precision stops at whole seconds and uses the day-month-year order; DATE_TIME_FORMAT
            // is not used here.
            return currentDateTime.ToString("dd-MM-yyyy HH:mm:ss");
        }

        public void WriteException(string logMsg,string methodName)
        {
            // The time is taken before the lock is acquired. Under contention, entries can land in
            // the file slightly out of time order.
            DateTime currentDateTime = DateTime.Now;
            string logLine = BuildLogLine(currentDateTime, logMsg, methodName); 

            // Locking on the type, not on this instance, makes every LogHelper in the process
            // share one lock, even when they write to different files.
            lock (typeof(LogHelper))
            {
                // Opening the file sits outside the try. An exception such as a missing directory
                // or access denied goes to the caller instead of the event log.
                using (StreamWriter _writer = new StreamWriter(_filename, true))
                {
                    try
                    {
                        _writer.WriteLine(logLine);
                    }
                    catch (Exception exception)
                    {
                        // This event source is registered under the Application log the first time
                        // a write fails and is reused after that.
                        const string sourceName = "MiriNia Multi Upload Tool";
                        const string sourceType = "Application";
                        
                        // If the event view source doesn't exist, create it
                        if (!EventLog.SourceExists(sourceName))
                            EventLog.CreateEventSource(sourceName, sourceType);

                        // Write the Problem Report Generator Exception to the Event viewer Application Log. 
                        EventLog.WriteEntry(sourceName, exception.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Writes the header lines first, then either the properties of a recognized API type or
        /// the entries of a Dictionary&lt;string,string&gt;. An object of any other type produces
        /// only the header.
        /// </summary>
        public String GenerateLogFromObject(Object objLog, String CallName, String callHeader)
        {
            StringBuilder sbLogBuilder = new StringBuilder();
            try
            {
                sbLogBuilder.AppendLine(CALL_NAME_TITLE + CallName);
                sbLogBuilder.AppendLine(LOG_DETAILS_TITLE + callHeader);
                sbLogBuilder.AppendLine(SINGLE_LINE);

                PropertyInfo[] properties = null;

                // The two session-token checks are separate ifs, and the chain below starts again
                // with RequestMultiUploadFile. If an object matched checks in both parts, the
                // later assignment would win.
                if (objLog is RequestSessionToken)
                {
                    // The properties come from the type named in the check, not from
                    // objLog.GetType(), so properties declared only on a subclass are not listed.
                    properties = typeof(RequestSessionToken).GetProperties(BindingFlags.Instance | BindingFlags.Public);
                }
                if (objLog is ReturnSessionToken)
                {
                    properties = typeof(ReturnSessionToken).GetProperties(BindingFlags.Instance | BindingFlags.Public);
                }
                if (objLog is RequestMultiUploadFile)
                {
                    properties = typeof(RequestMultiUploadFile).GetProperties(BindingFlags.Instance | BindingFlags.Public);
                }
                else if (objLog is ReturnMultiUploadFile)
                {
                    properties = typeof(ReturnMultiUploadFile).GetProperties(BindingFlags.Instance | BindingFlags.Public);
                }
                else if (objLog is RequestFile)
                {
                    properties = typeof(RequestFile).GetProperties(BindingFlags.Instance | BindingFlags.Public);
                }
                else if (objLog is ReturnFile)
                {
                    properties = typeof(ReturnFile).GetProperties(BindingFlags.Instance | BindingFlags.Public);
                }
                else if (objLog is RequestValidationResult)
                {
                    properties = typeof(RequestValidationResult).GetProperties(BindingFlags.Instance | BindingFlags.Public);
                }
                else if (objLog is ReturnValidationResult)
                {
                    properties = typeof(ReturnValidationResult).GetProperties(BindingFlags.Instance | BindingFlags.Public);
                }
                else if (objLog is RequestAckPossibleErrors)
                {
                    properties = typeof(RequestAckPossibleErrors).GetProperties(BindingFlags.Instance | BindingFlags.Public);
                }
                else if (objLog is ReturnAckPossibleErrors)
                {
                    properties = typeof(ReturnAckPossibleErrors).GetProperties(BindingFlags.Instance | BindingFlags.Public);
                }

                // properties stays null when no type matched, and the loop is skipped.
                if (properties != null && properties.Length > 0)
                {
                    // Convert.ToString turns a null property value into an empty string. Any other
                    // object prints through its ToString, so nested objects show as whatever that
                    // method returns.
                    foreach (PropertyInfo property in properties)
                    {
                        // Skip the filebytes field in all conditions....
                        if (!property.PropertyType.Equals(typeof(byte[])) && !property.PropertyType.Equals(typeof(List<RequestFile>)) && !property.PropertyType.Equals(typeof(List<ReturnFile>)))
                            sbLogBuilder.AppendLine(property.Name + ": " + Convert.ToString(property.GetValue(objLog, null)));
                    }
                }

                // Dictionary lines use "key:value" with no space, unlike the "Name: value"
                // property lines. Only this branch closes the block with DOUBLE_LINE.
                if (objLog is Dictionary<string, string>)
                {
                    Dictionary<string, string> dicCallHeaders = (Dictionary<string, string>)objLog;
                    foreach (KeyValuePair<string, string> callHeaders in dicCallHeaders)
                    {
                        sbLogBuilder.AppendLine(callHeaders.Key + ":" + callHeaders.Value);
                    }
                    sbLogBuilder.AppendLine(DOUBLE_LINE);
                }
            }
            catch (Exception Ex)
            {
                // Errors go to one file per day named EX-yyyy-MM-dd.txt. Constant.LogPath is
                // joined by plain concatenation, so it has to end with a path separator.
                LogHelper logHelper = new LogHelper(Constant.LogPath + string.Format("EX-{0:yyyy-MM-dd}.txt", DateTime.Now));
                logHelper.WriteException(Ex.ToString(), "GenerateLogFromObject()");
            }                        
            // Reached after a caught exception as well, so the caller gets the text built up to
            // the point of failure.
            return sbLogBuilder.ToString();
        }
    }
}
