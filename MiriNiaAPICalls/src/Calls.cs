/*
 * Wraps the HTTP calls to the filing service: getting a session token, uploading files for
 * validation, fetching a validation result and acknowledging possible errors. Each method builds a
 * Constant from the APIBaseURL app setting, which supplies the endpoint path and a proxy-enabled
 * handler. It then opens a short-lived HttpClient, posts its request object and maps the reply
 * onto a Return object. Failures are never thrown to the caller. Instead they become a ReturnCode
 * plus a description: 401 is passed through, and each method has its own code for other HTTP
 * errors and exceptions. The upload, result and acknowledgement calls send the session token as a
 * "token" header.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Configuration;
using Newtonsoft.Json.Linq;

namespace MiriNiaAPICalls
{
    /// <summary>
    /// Holds no state. Each method reads the base URL from configuration and creates its own
    /// Constant and HttpClient.
    /// </summary>
    public static class Calls
    {
        /// <summary>
        /// Gets a token with the client-credentials grant and ignores reqSession. It blocks until
        /// the reply arrives. Codes are 200 with access_token on success, 401 with the reason
        /// phrase, 501 for any other HTTP status, and 103 for any exception, including faults
        /// raised inside the continuation.
        /// </summary>
        public static ReturnSessionToken GetSessionToken(RequestSessionToken reqSession)
        {
            ReturnSessionToken sessionToken = new ReturnSessionToken();

            try
            {
                // A fresh Constant per call also gives a fresh handler. The HttpClient built on it
                // disposes the handler along with itself, so no handler is reused across calls.
                Constant cons = new Constant(ConfigurationManager.AppSettings[Constant.APIBaseURL]);

                Uri url = new Uri(ConfigurationManager.AppSettings[Constant.APIBaseURL]);

                // Unlike the other calls, this keeps only the scheme, host and port of the base
                // URL and drops any path, so the token path hangs off the server root.
                string reqUrl = url.GetLeftPart(UriPartial.Authority) + "/" + cons.GenerateSessionToken;

                // This is a process-wide ServicePointManager setting, not one scoped to this
                // client, and it is reassigned before every request.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                using (HttpClient httpClient = new HttpClient(cons.httpClientHandler))
                {
                    httpClient.DefaultRequestHeaders.Accept.Clear();
                    httpClient.DefaultRequestHeaders.Add("cache-control", "no-cache");
                    httpClient.DefaultRequestHeaders.Add("User-Agent", "MiriNia");
                    // The Basic credentials depend on whether the base URL contains "uat"
                    // anywhere, ignoring case. Every other URL gets the second header.
                    if (ConfigurationManager.AppSettings[Constant.APIBaseURL].ToLower().Contains("uat"))
                        httpClient.DefaultRequestHeaders.Add("authorization", "Basic <UAT_CLIENT_CREDENTIALS>");
                    else
                        httpClient.DefaultRequestHeaders.Add("authorization", "Basic <PROD_CLIENT_CREDENTIALS>");

                    // The body is form-encoded rather than JSON, unlike every other call here.
                    string grant_type = "grant_type=client_credentials";
                    var content = new StringContent(grant_type, System.Text.Encoding.UTF8, "application/x-www-form-urlencoded");

                    // The continuation reads the reply when the request completed; a fault or
                    // cancel is rethrown, so the catch below reports it as 103.
                    var res = httpClient.PostAsync(reqUrl, content).ContinueWith((task) =>
                    {

                        if (task.Status == TaskStatus.RanToCompletion)
                        {

                            // Result does not block here because the task has already run to
                            // completion.
                            var response = task.Result;

                            var hCode = (int)response.StatusCode;

                            if (response.IsSuccessStatusCode)
                            {
                                // The body is read synchronously and access_token is pulled
                                // through a dynamic JObject. A body that is not JSON makes
                                // JObject.Parse throw, which faults the continuation and ends in
                                // the catch below as 103.
                                var jsonTokenStr = response.Content.ReadAsStringAsync().Result;
                                dynamic jsonToken = JObject.Parse(jsonTokenStr);
                                sessionToken.SessionToken = jsonToken.access_token;
                                // The upload limits are fixed values set here, not read from the
                                // reply.
                                sessionToken.MaxNoOfFilesForMultiUpload = 5;
                                sessionToken.ReturnCode = 200;
                                sessionToken.MaxFileSizeForUpload = 1050000;
                            }
                            else if (hCode.Equals(401))
                            {
                                sessionToken.ReturnCode = 401;
                                sessionToken.Description = response.ReasonPhrase;
                            }
                            else
                            {
                                // Any other failing status, for example 500, becomes 501.
                                // Description then holds the numeric status, the reason phrase and
                                // the full response text.
                                sessionToken.ReturnCode = 501;
                                sessionToken.Description = string.Format("An error occurred while trying to communicate with ACRA API Mall. Please try again later. If issue persists, contact ACRA helpdesk with the following error description - {0} : {1}.{2}{3}", (int)response.StatusCode, response.ReasonPhrase, System.Environment.NewLine, response.ToString());
                            }
                        }
                        else
                            task.Wait();

                    });
                    // Blocks the calling thread until the continuation ends, so the method is
                    // synchronous even though the post is asynchronous.
                    res.Wait();

                    httpClient.Dispose();
                }
            }
            catch (Exception ex)
            {
                sessionToken.ReturnCode = 103;
                // The full exception text, stack trace included, becomes the description.
                sessionToken.Description = ex.ToString();
            }

            return sessionToken;
        }

        /// <summary>
        /// Posts reqSession as JSON and, on success, returns the service's own ReturnSessionToken,
        /// including whatever ReturnCode it set. It uses the full base URL plus the path, unlike
        /// GetSessionToken. Every failure, whether an HTTP error or an exception, is reported as
        /// 103.
        /// </summary>
        public static ReturnSessionToken GetSessionTokenFromMiriNia(RequestSessionToken reqSession)
        {
            ReturnSessionToken sessionToken = new ReturnSessionToken();

            try
            {
                Constant cons = new Constant(ConfigurationManager.AppSettings[Constant.APIBaseURL]);

                // This is plain concatenation, so the configured base URL must end with a slash
                // for the path to join correctly. The same holds for the three calls below.
                var reqUrl = ConfigurationManager.AppSettings[Constant.APIBaseURL] + cons.GenerateSessionToken;

                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                using (HttpClient httpClient = new HttpClient(cons.httpClientHandler))
                {
                    httpClient.DefaultRequestHeaders.Accept.Clear();
                    httpClient.DefaultRequestHeaders.Accept.Add(
                       new MediaTypeWithQualityHeaderValue(Constant.MediaType));

                    var res = httpClient.PostAsJsonAsync(reqUrl, reqSession).ContinueWith((task) =>
                    {

                        if (task.Status == TaskStatus.RanToCompletion)
                        {

                            var resp = task.Result;

                            if (resp.IsSuccessStatusCode)
                            {
                                // Assigning the captured local from inside the lambda replaces the
                                // object the method returns.
                                sessionToken = resp.Content.ReadAsAsync<ReturnSessionToken>().Result;
                            }
                            else
                            {
                                sessionToken.ReturnCode = 103;
                                sessionToken.Description = string.Format("HTTP Error from MiriNia: {0} : {1}.{2}{3}", resp.StatusCode, resp.ReasonPhrase, System.Environment.NewLine, resp.ToString());
                            }
                        }
                        else
                            task.Wait();

                    });
                    // Blocks in the same way as GetSessionToken, so this call is synchronous too.
                    res.Wait();

                    httpClient.Dispose();
                }
            }
            catch (Exception ex)
            {
                sessionToken.ReturnCode = 103;
                sessionToken.Description = ex.ToString();
            }

            return sessionToken;
        }

        //--- Start: ACRA Validation API ---//

        public static async Task<ReturnMultiUploadFile> Upload(RequestMultiUploadFile multiFilesUpload)
        {
            // Posts all files in one request and returns the ValidationKey for the later calls.
            // Codes are 401 passed through and 103 when a success body cannot be read as
            // ReturnMultiUploadFile. Other HTTP statuses, exceptions and a reply with ReturnCode 0
            // but no ValidationKey all become 502.
            ReturnMultiUploadFile uploadResult = new ReturnMultiUploadFile();

            try
            {
                // Constant chooses between the apimall paths and the plain Validation/ paths based
                // on the base URL.
                Constant cons = new Constant(ConfigurationManager.AppSettings[Constant.APIBaseURL]);

                var url = ConfigurationManager.AppSettings[Constant.APIBaseURL] + cons.MultiUploadFileForValidation;

                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                using (HttpClient httpClient = new HttpClient(cons.httpClientHandler))
                {
                    httpClient.DefaultRequestHeaders.Accept.Clear();
                    httpClient.DefaultRequestHeaders.Accept.Add(
                       new MediaTypeWithQualityHeaderValue(Constant.MediaType));
                    // The session token travels both in this header and inside the JSON body.
                    httpClient.DefaultRequestHeaders.Add("token", multiFilesUpload.SessionToken);
                    httpClient.DefaultRequestHeaders.Add("cache-control", "no-cache");
                    httpClient.DefaultRequestHeaders.Add("User-Agent", "MiriNia");

                    // Sent through the JSON formatter, so each file's FileBytes goes out as a
                    // base64 string.
                    HttpResponseMessage response = await httpClient.PostAsJsonAsync(url, multiFilesUpload);
                    var hCode = (int)response.StatusCode;
                    if (response.IsSuccessStatusCode)
                    {
                        try
                        {
                            uploadResult = response.Content.ReadAsAsync<ReturnMultiUploadFile>().Result;
                        }
                        catch
                        {
                            // On a parse failure the raw body text is kept as the description, so
                            // the caller can see what came back.
                            uploadResult.ReturnCode = 103;
                            uploadResult.ErrorDescription = response.Content.ReadAsStringAsync().Result;
                        }
                    }
                    else if (hCode.Equals(401))
                    {
                        uploadResult.ReturnCode = 401;
                        uploadResult.ErrorDescription = response.ReasonPhrase;
                    }
                    else
                    {
                        uploadResult.ReturnCode = 502;
                        uploadResult.ErrorDescription = string.Format("An error occurred while trying to communicate with ACRA API Mall. Please try again later. If issue persists, contact ACRA helpdesk with the following error description - {0} : {1}.{2}{3}", (int)response.StatusCode, response.ReasonPhrase, System.Environment.NewLine, response.ToString());
                    }
                }

                // Catches a success reply that parsed but carried no key. For example, ReturnCode
                // 0 with an empty ValidationKey becomes 502, while a nonzero code set by the
                // service is left as it is.
                if (uploadResult.ReturnCode == 0 && String.IsNullOrEmpty(uploadResult.ValidationKey))
                {
                    uploadResult.ReturnCode = 502;
                    uploadResult.ErrorDescription = "An error occurred while trying to communicate with ACRA API Mall. Please try again later. If issue persists, contact ACRA helpdesk.";
                }
            }
            catch (Exception ex)
            {
                uploadResult.ReturnCode = 502;
                uploadResult.ErrorDescription = ex.ToString();
            }

            return uploadResult;
        }

        /// <summary>
        /// Fetches the result for one uploaded file, using the ValidationKey and InstanceFileName
        /// from an earlier upload. It follows the same pattern as Upload, with 503 as its own code.
        /// </summary>
        public static async Task<ReturnValidationResult> GetValidationResult(RequestValidationResult reqValidationResult)
        {
            ReturnValidationResult retResults = new ReturnValidationResult();

            try
            {
                Constant cons = new Constant(ConfigurationManager.AppSettings[Constant.APIBaseURL]);

                var url = ConfigurationManager.AppSettings[Constant.APIBaseURL] + cons.GetValidationResult;

                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                using (HttpClient httpClient = new HttpClient(cons.httpClientHandler))
                {
                    httpClient.DefaultRequestHeaders.Accept.Clear();
                    httpClient.DefaultRequestHeaders.Accept.Add(
                       new MediaTypeWithQualityHeaderValue(Constant.MediaType));
                    httpClient.DefaultRequestHeaders.Add("token", reqValidationResult.SessionToken);
                    httpClient.DefaultRequestHeaders.Add("cache-control", "no-cache");
                    httpClient.DefaultRequestHeaders.Add("User-Agent", "MiriNia");

                    HttpResponseMessage response = await httpClient.PostAsJsonAsync(url, reqValidationResult);
                    var hCode = (int)response.StatusCode;
                    if (response.IsSuccessStatusCode)
                    {
                        try
                        {
                            retResults = response.Content.ReadAsAsync<ReturnValidationResult>().Result;
                        }
                        catch
                        {
                            retResults.ReturnCode = 103;
                            retResults.ErrorDescription = response.Content.ReadAsStringAsync().Result;
                        }
                    }
                    else if (hCode.Equals(401))
                    {
                        retResults.ReturnCode = 401;
                        retResults.ErrorDescription = response.ReasonPhrase;
                    }
                    else
                    {
                        retResults.ReturnCode = 503;
                        retResults.ErrorDescription = string.Format("An error occurred while trying to communicate with ACRA API Mall. Please try again later. If issue persists, contact ACRA helpdesk with the following error description - {0} : {1}.{2}{3}", (int)response.StatusCode, response.ReasonPhrase, System.Environment.NewLine, response.ToString());
                    }
                }

                // ErrorType must be present for a zero ReturnCode to count as a real result. For
                // example, ReturnCode 0 with ErrorType null or empty becomes 503.
                if (retResults.ReturnCode == 0 && String.IsNullOrEmpty(retResults.ErrorType))
                {
                    retResults.ReturnCode = 503;
                    retResults.ErrorDescription = "An error occurred while trying to communicate with ACRA API Mall. Please try again later. If issue persists, contact ACRA helpdesk.";
                }
            }
            catch (Exception ex)
            {
                retResults.ReturnCode = 503;
                retResults.ErrorDescription = ex.ToString();
            }

            return retResults;
        }

        /// <summary>
        /// Sends the acknowledgement of a file's possible errors. It follows the same pattern as
        /// Upload, with 504 as its code.
        /// </summary>
        public static async Task<ReturnAckPossibleErrors> AcknowledgePossibleErrors(RequestAckPossibleErrors reqAckPossibleErrors)
        {
            ReturnAckPossibleErrors retAckPossibleErrors = new ReturnAckPossibleErrors();

            try
            {
                Constant cons = new Constant(ConfigurationManager.AppSettings[Constant.APIBaseURL]);

                var url = ConfigurationManager.AppSettings[Constant.APIBaseURL] + cons.AcknowledgePossibleErrors;

                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                using (HttpClient httpClient = new HttpClient(cons.httpClientHandler))
                {
                    httpClient.DefaultRequestHeaders.Accept.Clear();
                    httpClient.DefaultRequestHeaders.Accept.Add(
                       new MediaTypeWithQualityHeaderValue(Constant.MediaType));
                    httpClient.DefaultRequestHeaders.Add("token", reqAckPossibleErrors.SessionToken);
                    httpClient.DefaultRequestHeaders.Add("cache-control", "no-cache");
                    httpClient.DefaultRequestHeaders.Add("User-Agent", "MiriNia");

                    HttpResponseMessage response = await httpClient.PostAsJsonAsync(url, reqAckPossibleErrors);
                    var hCode = (int)response.StatusCode;
                    if (response.IsSuccessStatusCode)
                    {
                        try
                        {
                            retAckPossibleErrors = response.Content.ReadAsAsync<ReturnAckPossibleErrors>().Result;
                        }
                        catch
                        {
                            retAckPossibleErrors.ReturnCode = 103;
                            retAckPossibleErrors.ErrorDescription = response.Content.ReadAsStringAsync().Result;
                        }
                    }
                    else if (hCode.Equals(401))
                    {
                        retAckPossibleErrors.ReturnCode = 401;
                        retAckPossibleErrors.ErrorDescription = response.ReasonPhrase;
                    }
                    else
                    {
                        retAckPossibleErrors.ReturnCode = 504;
                        retAckPossibleErrors.ErrorDescription = string.Format("An error occurred while trying to communicate with ACRA API Mall. Please try again later. If issue persists, contact ACRA helpdesk with the following error description - {0} : {1}.{2}{3}", (int)response.StatusCode, response.ReasonPhrase, System.Environment.NewLine, response.ToString());
                    }
                }

                // Unlike the two calls above, this needs no missing field to fail. Any reply left
                // with ReturnCode 0 is reported as 504.
                if (retAckPossibleErrors.ReturnCode == 0)
                {
                    retAckPossibleErrors.ReturnCode = 504;
                    retAckPossibleErrors.ErrorDescription = "An error occurred while trying to communicate with ACRA API Mall. Please try again later. If issue persists, contact ACRA helpdesk.";
                }
            }
            catch (Exception ex)
            {
                retAckPossibleErrors.ReturnCode = 504;
                retAckPossibleErrors.ErrorDescription = ex.ToString();
            }

            return retAckPossibleErrors;
        }

        //--- End: ACRA Validation API ---//
    }
}
