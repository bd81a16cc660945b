/*
 * Holds the endpoint paths and per-call HTTP setup that Calls uses. The constructor points the
 * handler at the system default proxy with the default credentials of the current security
 * context. It then picks a path set from the base URL: the declared apimall paths, or
 * SessionToken/ and Validation/ paths for any other host.
 */
using System;
using System.Linq;

namespace MiriNiaAPICalls
{
    public class Constant
    {
        //Base URL
        public const string APIBaseURL = "APIBaseURL";
        //Media Type
        public const string MediaType = "application/json";

        public string KeepAliveSessionToken = "SessionToken/KeepAliveSessionToken";
        public string GetMaxUploadLimits = "SessionToken/GetMaxUploadLimits";
        public string GenerateSessionToken = "authorizeServer/oauth/token";
        //API for ACRA Validation
        public string MultiUploadFileForValidation = "api/acra/xbrl/MultiUploadFileForValidation";
        public string GetValidationResult = "api/acra/xbrl/GetValidationResult";
        public string AcknowledgePossibleErrors = "api/acra/xbrl/AcknowledgePossibleErrors";

        public System.Net.IWebProxy defaultWebProxy = null;
        /// <summary>
        /// Each instance has its own handler, and Calls gives it to an HttpClient that disposes it,
        /// so one Constant should serve only one client.
        /// </summary>
        public System.Net.Http.HttpClientHandler httpClientHandler = new System.Net.Http.HttpClientHandler();

        public Constant(String APIBaseURL)
        {
            defaultWebProxy = System.Net.WebRequest.DefaultWebProxy;
            defaultWebProxy.Credentials = System.Net.CredentialCache.DefaultCredentials;
            httpClientHandler.Proxy = defaultWebProxy;

            //Check if it is localhost. If yes, then URLs are '../SessionToken/..' or '../Validation/..'
            //Check if it is other LIVE URLs like 'http://apimall(uat).acra.gov.sg:8080/acraMiriNia/..'

            if (APIBaseURL.ToLower().Contains("localhost") || (!APIBaseURL.ToLower().Contains("apimall")))
            {
                GenerateSessionToken = "SessionToken/GenerateSessionToken";
                KeepAliveSessionToken = "SessionToken/KeepAliveSessionToken";
                GetMaxUploadLimits = "SessionToken/GetMaxUploadLimits";
                MultiUploadFileForValidation = "Validation/MultiUploadFileForValidation";
                GetValidationResult = "Validation/GetValidationResult";
                AcknowledgePossibleErrors = "Validation/AcknowledgePossibleErrors";
            }
        }
    }
}
