/*
 * Request and reply for Calls.GetValidationResult, keyed by the ValidationKey and InstanceFileName
 * from an earlier upload.
 */
using System;

namespace MiriNiaAPICalls
{
    public class RequestValidationResult
    {
        public string SessionToken { get; set; }
        public string ValidationKey { get; set; }
        public string InstanceFileName { get; set; }
        public string FileCheckSum { get; set; }
        public string SenderPlaceholder { get; set; }
        public string Placeholder1 { get; set; }
        public string Placeholder2 { get; set; }
    }

    public class ReturnValidationResult
    {
        public string SessionToken { get; set; }
        public string ValidationKey { get; set; }
        public string InstanceFileName { get; set; }
        public string FileCheckSum { get; set; }
        public Int32 ReturnCode { get; set; }
        public string ErrorDescription { get; set; }
        public bool isValidated { get; set; }
        /// <summary>
        /// Must be non-empty when ReturnCode is 0, or GetValidationResult reports 503.
        /// </summary>
        public string ErrorType { get; set; }
        /// <summary>
        /// Arrives as a base64 string in the JSON reply and is read into bytes.
        /// </summary>
        public Byte[] ErrorFile { get; set; }
        public string ExemptionGranted { get; set; }
        public string UrlOfValidationResult { get; set; }
        public string UrlOfReviewCopy { get; set; }
        public string SenderPlaceholder { get; set; }
        public string Placeholder1 { get; set; }
        public string Placeholder2 { get; set; }
    }
}
