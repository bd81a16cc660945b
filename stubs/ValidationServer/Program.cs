// Stand-in for the validation web API that MiriNiaAPICalls.Calls talks to, and for the API
// mall's sign-in service in front of it. It is not the real service: it listens on loopback
// only, keeps uploads in memory, and checks a package with the few rules listed in
// LanbeRio/ErrorDetails.xml. Usage: mono ValidationServer.exe PORT [AppConfig.json]
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using MiriNiaAPICalls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ValidationServer
{
    class UploadedFile
    {
        public byte[] Bytes;
        public string FileCheckSum;
    }

    static class Program
    {
        static readonly HashSet<string> tokens = new HashSet<string>();
        static readonly Dictionary<string, UploadedFile> files = new Dictionary<string, UploadedFile>();
        static readonly string[] requiredFacts = { "NameOfCompany", "UniqueEntityNumber", "CurrentPeriodEndDate" };
        static int serialNo = 0;
        static string appConfigPath;

        static void Main(string[] args)
        {
            appConfigPath = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AppConfig.json");
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
            listener.Prefixes.Add("http://localhost:" + args[0] + "/");
            listener.Start();
            Console.WriteLine("Validation API stand-in listening on port " + args[0]);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        static void Handle(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            try
            {
                if (path == "/AppConfig.json")
                    Reply(context, 200, File.ReadAllText(appConfigPath));
                else if (path == "/authorizeServer/oauth/token")
                {
                    string auth = context.Request.Headers["Authorization"];
                    if (auth == null || !auth.StartsWith("Basic "))
                        Reply(context, 401, "");
                    else if (!body.Contains("grant_type=client_credentials"))
                        Reply(context, 400, "");
                    else
                        Reply(context, 200, new JObject(new JProperty("access_token", NewToken())).ToString());
                }
                else if (path.EndsWith("/SessionToken/GenerateSessionToken"))
                    Reply(context, 200, JsonConvert.SerializeObject(new ReturnSessionToken
                    {
                        SessionToken = NewToken(),
                        SessionActiveTime = DateTime.Now,
                        ReturnCode = 200,
                        Description = "Session created for " + JsonConvert.DeserializeObject<RequestSessionToken>(body).UserName,
                        MaxNoOfFilesForMultiUpload = 5,
                        MaxFileSizeForUpload = 1050000
                    }));
                else if (!IsIssued(context.Request.Headers["token"]))
                    Reply(context, 401, "");
                else if (path.EndsWith("/MultiUploadFileForValidation"))
                    Reply(context, 200, JsonConvert.SerializeObject(Upload(JsonConvert.DeserializeObject<RequestMultiUploadFile>(body))));
                else if (path.EndsWith("/GetValidationResult"))
                    Reply(context, 200, JsonConvert.SerializeObject(GetValidationResult(JsonConvert.DeserializeObject<RequestValidationResult>(body))));
                else if (path.EndsWith("/AcknowledgePossibleErrors"))
                    Reply(context, 200, JsonConvert.SerializeObject(Acknowledge(JsonConvert.DeserializeObject<RequestAckPossibleErrors>(body))));
                else
                    Reply(context, 404, "");
            }
            catch (Exception ex)
            {
                Reply(context, 500, ex.ToString());
            }
        }

        static void Reply(HttpListenerContext context, int status, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        static string NewToken()
        {
            string token = Guid.NewGuid().ToString("N");
            lock (tokens) tokens.Add(token);
            return token;
        }

        static bool IsIssued(string token)
        {
            lock (tokens) return token != null && tokens.Contains(token);
        }

        static ReturnMultiUploadFile Upload(RequestMultiUploadFile request)
        {
            ReturnMultiUploadFile result = new ReturnMultiUploadFile { SessionToken = request.SessionToken, ValidationKey = Guid.NewGuid().ToString("N"), SenderPlaceholder = request.SenderPlaceholder };
            foreach (RequestFile file in request.lstFiles)
            {
                ReturnFile returned = new ReturnFile { OriginalFileName = file.OriginalFileName, FileCheckSum = file.FileCheckSum, UploadedTimeStamp = DateTime.Now };
                returned.IsUploaded = file.FileBytes != null && file.FileBytes.Length > 0;
                if (returned.IsUploaded)
                {
                    returned.InstanceFileName = Guid.NewGuid().ToString("N") + "_" + file.OriginalFileName;
                    lock (files) files[result.ValidationKey + "/" + returned.InstanceFileName] = new UploadedFile { Bytes = file.FileBytes, FileCheckSum = file.FileCheckSum };
                }
                else
                {
                    returned.ReturnCode = 105;
                    returned.ErrorDescription = "The file is empty.";
                }
                result.lstFiles.Add(returned);
            }
            return result;
        }

        static UploadedFile Find(string validationKey, string instanceFileName)
        {
            UploadedFile file;
            lock (files) files.TryGetValue(validationKey + "/" + instanceFileName, out file);
            return file;
        }

        /// <summary>
        /// The rules the file fails: a fatal one when its checksum differs or it holds no
        /// instance, else a possible error for each required fact the instance lacks.
        /// </summary>
        static List<string> FailedRules(UploadedFile file, out bool fatal)
        {
            fatal = true;
            string hash = string.Concat(SHA256.Create().ComputeHash(file.Bytes).Select(b => b.ToString("x2")));
            if (hash != file.FileCheckSum)
                return new List<string> { "MUT-F-001" };
            HashSet<string> facts = null;
            try
            {
                using (ZipArchive archive = new ZipArchive(new MemoryStream(file.Bytes)))
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        string name = entry.Name.ToLower();
                        if (name.EndsWith(".xbrl"))
                            using (Stream stream = entry.Open())
                                facts = new HashSet<string>(XDocument.Load(stream).Descendants().Select(x => x.Name.LocalName));
                        else if (name.EndsWith(".json"))
                            using (StreamReader reader = new StreamReader(entry.Open()))
                                facts = new HashSet<string>(JObject.Parse(reader.ReadToEnd())["facts"].Children().Select(f => ((string)f.First["dimensions"]["concept"]).Split(':').Last()));
                    }
            }
            catch (Exception)
            {
                facts = null;
            }
            if (facts == null)
                return new List<string> { "MUT-F-002" };
            fatal = false;
            return requiredFacts.Where(f => !facts.Contains(f)).Select(f => "MUT-P-00" + (Array.IndexOf(requiredFacts, f) + 1)).ToList();
        }

        static ReturnValidationResult GetValidationResult(RequestValidationResult request)
        {
            ReturnValidationResult result = new ReturnValidationResult { SessionToken = request.SessionToken, ValidationKey = request.ValidationKey, InstanceFileName = request.InstanceFileName, FileCheckSum = request.FileCheckSum };
            UploadedFile file = Find(request.ValidationKey, request.InstanceFileName);
            if (file == null)
            {
                result.ReturnCode = 106;
                result.ErrorDescription = "No file was uploaded under this validation key and name.";
                return result;
            }
            bool fatal;
            List<string> rules = FailedRules(file, out fatal);
            result.ErrorType = fatal ? "Fatal Errors" : rules.Count > 0 ? "Possible Errors" : "No Errors";
            result.ErrorDescription = rules.Count == 0 ? "The file passed validation." : string.Format("The file failed {0} rule(s).", rules.Count);
            result.ErrorFile = Encoding.UTF8.GetBytes(new XElement("RuleErrorMesgs", rules.Select(r => new XElement("RuleErrorMesg", new XAttribute("RuleId", r)))).ToString());
            result.isValidated = true;
            return result;
        }

        static ReturnAckPossibleErrors Acknowledge(RequestAckPossibleErrors request)
        {
            ReturnAckPossibleErrors result = new ReturnAckPossibleErrors { SessionToken = request.SessionToken, ValidationKey = request.ValidationKey, InstanceFileName = request.InstanceFileName };
            UploadedFile file = Find(request.ValidationKey, request.InstanceFileName);
            bool fatal = true;
            List<string> rules = file == null ? null : FailedRules(file, out fatal);
            if (file == null || fatal)
            {
                result.ReturnCode = 107;
                result.ErrorDescription = file == null ? "No file was uploaded under this validation key and name." : "The file has fatal errors and cannot be filed.";
                return result;
            }
            result.ReturnCode = rules.Count > 0 ? 109 : 108;
            result.ErrorDescription = rules.Count > 0 ? "The file has been filed with its possible errors acknowledged." : "The file has been filed.";
            result.FileCheckSum = Interlocked.Increment(ref serialNo).ToString("D6");
            result.Placeholder1 = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
            result.Placeholder2 = string.IsNullOrEmpty(request.Email) ? request.CorpPassID : request.Email;
            return result;
        }
    }
}
