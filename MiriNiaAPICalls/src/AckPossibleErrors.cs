/*
 * Request and reply shapes for Calls.AcknowledgePossibleErrors. The file is identified by its
 * ValidationKey, InstanceFileName and FileCheckSum, and the session token is also sent as the
 * "token" header.
 */
using System;

namespace MiriNiaAPICalls
{
    public class RequestAckPossibleErrors
    {
        public string SessionToken { get; set; }
        public string ValidationKey { get; set; }
        public string InstanceFileName { get; set; }
        public string FileCheckSum { get; set; }
        public string Email { get; set; }
        public string CorpPassID { get; set; }
        public string SenderPlaceholder { get; set; }
        public string Placeholder1 { get; set; }
        public string Placeholder2 { get; set; }
    }

    public class ReturnAckPossibleErrors
    {
        public string SessionToken { get; set; }
        public string ValidationKey { get; set; }
        public string InstanceFileName { get; set; }
        public string FileCheckSum { get; set; }
        /// <summary>
        /// AcknowledgePossibleErrors reports a reply left at 0 as 504, so only a nonzero code sent
        /// by the service passes through unchanged.
        /// </summary>
        public Int32 ReturnCode { get; set; }
        public string ErrorDescription { get; set; }
        public string SenderPlaceholder { get; set; }
        public string Placeholder1 { get; set; }
        public string Placeholder2 { get; set; }
    }
}
