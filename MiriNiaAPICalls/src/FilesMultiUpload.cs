/*
 * Request and reply shapes for Calls.Upload, serialized to and from JSON. A request carries one
 * RequestFile per file, with its bytes and checksum. The reply gives one ValidationKey for the
 * whole batch plus a ReturnFile per file with its InstanceFileName. Those are the fields the
 * validation-result and acknowledgement requests carry.
 */
using System;
using System.Collections.Generic;

namespace MiriNiaAPICalls
{
    public class RequestFile
    {
        public string OriginalFileName { get; set; }
        public string FileCheckSum { get; set; }
        /// <summary>
        /// The JSON serializer writes byte arrays as base64 strings.
        /// </summary>
        public byte[] FileBytes { get; set; }

        public RequestFile()
        {
        }
    }

    public class RequestMultiUploadFile
    {
        public bool IsBulkUpload { get; set; }
        public List<RequestFile> lstFiles { get; set; }
        public string SessionToken { get; set; }
        public string Email { get; set; }
        public string SenderPlaceholder { get; set; }
        public string Placeholder1 { get; set; }
        public string Placeholder2 { get; set; }

        public RequestMultiUploadFile()
        {
            // Starts with an empty list so callers can add files without a null check.
            lstFiles = new List<RequestFile>();
        }
    }

    public class ReturnFile
    {
        public string OriginalFileName { get; set; }
        public string FileCheckSum { get; set; }
        public string InstanceFileName { get; set; }
        public bool IsUploaded { get; set; }
        public DateTime UploadedTimeStamp { get; set; }
        public Int32 ReturnCode { get; set; }
        public string ErrorDescription { get; set; }

        public ReturnFile()
        {
        }
    }

    public class ReturnMultiUploadFile
    {
        public string SessionToken { get; set; }
        public string ValidationKey { get; set; }
        public List<ReturnFile> lstFiles { get; set; }
        public Int32 ReturnCode { get; set; }
        public string ErrorDescription { get; set; }
        public string SenderPlaceholder { get; set; }
        public string Placeholder1 { get; set; }
        public string Placeholder2 { get; set; }
        /// <summary>
        /// The empty-string defaults feed Calls.Upload, which treats an empty ValidationKey with
        /// ReturnCode 0 as a failure. On a readable reply the whole object is replaced by the
        /// deserialized one.
        /// </summary>
        public ReturnMultiUploadFile()
        {
            SessionToken = "";
            ValidationKey = "";
            lstFiles = new List<ReturnFile>();
            SenderPlaceholder = "";
            Placeholder1 = "";
            Placeholder2 = "";
        }
    }
}
