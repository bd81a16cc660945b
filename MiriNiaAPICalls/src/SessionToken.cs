/*
 * Shapes for the session-token calls: RequestSessionToken goes out, and ReturnSessionToken comes
 * back with the token and the upload limits.
 */
using System;

namespace MiriNiaAPICalls
{
    /// <summary>
    /// Sent as JSON by GetSessionTokenFromMiriNia; GetSessionToken ignores it and uses client
    /// credentials instead.
    /// </summary>
    public class RequestSessionToken
    {
        public string Email { get; set; }
        public string UserName { get; set; }
        public string CorpPassID { get; set; }
        public string IPAddress { get; set; }
        public string MacAddress { get; set; }
        public string SenderPlaceholder { get; set; }
        public string Placeholder1 { get; set; }
        public string Placeholder2 { get; set; }
    }

    /// <summary>
    /// GetSessionToken fills only SessionToken, ReturnCode, Description and the two limits, leaving
    /// the rest at their defaults. GetSessionTokenFromMiriNia returns whatever the service sent.
    /// </summary>
    public class ReturnSessionToken
    {
        /// <summary>
        /// The later calls send this value as the "token" header.
        /// </summary>
        public string SessionToken { get; set; }
        public DateTime SessionActiveTime { get; set; }
        public Int32 ReturnCode { get; set; }
        public string Description { get; set; }
        public string SenderPlaceholder { get; set; }
        public string Placeholder1 { get; set; }
        public string Placeholder2 { get; set; }
        public int MaxNoOfFilesForMultiUpload { get; set; }
        public Int64 MaxFileSizeForUpload { get; set; }
    }

    public class MaxUploadLimit
    {
        public int MaxNoOfFilesForMultiUpload { get; set; }
        public Int64 MaxFileSizeForUpload { get; set; }        
    }
}
