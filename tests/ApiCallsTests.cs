/*
 * Exercises the session-token and validation calls directly against the HTTP service whose address
 * each test first writes into APIBaseURL. SessionTokenTests cover both URL layouts and a host with
 * nothing listening. ValidationApiTests get a token, upload one zipped package, fetch its
 * validation result and then acknowledge it. Those calls must run in that order and share the same
 * token, validation key and instance file name.
 */
using System.Linq;
using System.Text;
using System.Xml.Linq;
using MiriNiaAPICalls;
using Xunit;

namespace LanbeRio.Tests
{
    public class SessionTokenTests
    {
        [Fact]
        public void LocalLayoutAsksTheServiceForItsToken()
        {
            TestSupport.SetApiBaseUrl(TestSupport.BaseUrl);
            ReturnSessionToken token = Globals.GetSessionToken(Globals.reqSession);
            Assert.False(string.IsNullOrEmpty(token.SessionToken));
            Assert.Equal(5, token.MaxNoOfFilesForMultiUpload);
        }

        [Fact]
        public void ApiMallLayoutGetsAnOAuthTokenFromTheHostRoot()
        {
            TestSupport.SetApiBaseUrl(TestSupport.BaseUrl + "apimall/");
            ReturnSessionToken token = Globals.GetSessionToken(Globals.reqSession);
            Assert.Equal(200, token.ReturnCode);
            Assert.False(string.IsNullOrEmpty(token.SessionToken));
            Assert.Equal(1050000, token.MaxFileSizeForUpload);
        }

        // The service's own layout and the API mall's, each asking a port with no server.
        [Theory]
        [InlineData("http://127.0.0.1:9/")]
        [InlineData("http://127.0.0.1:9/apimall/")]
        public void NoServerGives103AndNoToken(string baseUrl)
        {
            TestSupport.SetApiBaseUrl(baseUrl);
            // A failed connection must yield ReturnCode 103 and a null SessionToken rather than an
            // exception.
            ReturnSessionToken token = Globals.GetSessionToken(Globals.reqSession);
            Assert.Equal(103, token.ReturnCode);
            Assert.Null(token.SessionToken);
        }
    }

    public class ValidationApiTests
    {
        /// <summary>
        /// Sends the package as a one-file bulk upload, then asks for the result of the first
        /// instance file name the upload returned. FirstOrDefault gives null when the upload
        /// returned no files, as with a refused token, so the validation call is still made and its
        /// own return code can be checked.
        /// </summary>
        private static ReturnValidationResult UploadAndValidate(string token, byte[] bytes, string checkSum, out ReturnMultiUploadFile upload)
        {
            RequestMultiUploadFile request = new RequestMultiUploadFile { IsBulkUpload = true, SessionToken = token };
            request.lstFiles.Add(new RequestFile { OriginalFileName = "package.zip", FileCheckSum = checkSum, FileBytes = bytes });
            upload = Calls.Upload(request).Result;
            return Calls.GetValidationResult(new RequestValidationResult { SessionToken = token, ValidationKey = upload.ValidationKey, InstanceFileName = upload.lstFiles.Select(file => file.InstanceFileName).FirstOrDefault() }).Result;
        }

        /// <summary>
        /// Each row pairs a package with the expected error type, the expected count of
        /// RuleErrorMesg elements in the error file, and the expected acknowledge code. The clean
        /// package gives 108 with no rules, the possible one 109 with one rule, and the fatal one
        /// 107 with one rule.
        /// </summary>
        [Theory]
        [InlineData("a.xbrl", TestSupport.CleanXbrl, "No Errors", 0, 108)]
        [InlineData("b.json", TestSupport.PossibleJson, "Possible Errors", 1, 109)]
        [InlineData("c.xbrl", TestSupport.FatalXbrl, "Fatal Errors", 1, 107)]
        public void UploadValidateAndAcknowledge(string entry, string content, string errorType, int rules, int ackCode)
        {
            TestSupport.SetApiBaseUrl(TestSupport.BaseUrl);
            string token = Globals.GetSessionToken(Globals.reqSession).SessionToken;
            byte[] bytes = TestSupport.Package(entry, content);
            ReturnMultiUploadFile upload;
            ReturnValidationResult result = UploadAndValidate(token, bytes, TestSupport.CheckSum(bytes), out upload);
            Assert.True(upload.lstFiles[0].IsUploaded);
            Assert.Equal(errorType, result.ErrorType);
            // The error file comes back as UTF-8 bytes of an XML document, so it is decoded and
            // parsed before its rule elements are counted.
            Assert.Equal(rules, XDocument.Parse(Encoding.UTF8.GetString(result.ErrorFile)).Descendants("RuleErrorMesg").Count());

            ReturnAckPossibleErrors ack = Calls.AcknowledgePossibleErrors(new RequestAckPossibleErrors
            {
                SessionToken = token, ValidationKey = upload.ValidationKey, InstanceFileName = upload.lstFiles[0].InstanceFileName, CorpPassID = "BFX_MUT"
            }).Result;
            Assert.Equal(ackCode, ack.ReturnCode);
            // Only the fatal case, 107, returns no Placeholder2; the other two echo back the
            // CorpPassID that was sent.
            Assert.Equal(ackCode == 107 ? null : "BFX_MUT", ack.Placeholder2);
        }

        [Fact]
        public void UnknownTokenGives401()
        {
            TestSupport.SetApiBaseUrl(TestSupport.BaseUrl);
            ReturnMultiUploadFile upload;
            ReturnValidationResult result = UploadAndValidate("unknown", TestSupport.Package("a.xbrl", TestSupport.CleanXbrl), "0", out upload);
            // The upload and the validation call that follows it must both refuse the unknown
            // token.
            Assert.Equal(401, upload.ReturnCode);
            Assert.Equal(401, result.ReturnCode);
        }
    }
}
