/*
 * Checks program pieces that need no form: the online update settings, company details read from
 * zipped packages, and the shipped rule messages. It also covers the installer's clean-up, the log
 * writer and letter/number column names. The update and rule tests point APIBaseURL at the local
 * service in their constructors, which xUnit runs before each test. Tests that read a log delete
 * it first, so what they read was written by that test alone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanbeRio.Class;
using LanbeRio.Classes;
using MiriNiaAPICalls;
using Xunit;

namespace LanbeRio.Tests
{
    public class UpdateCheckTests
    {
        public UpdateCheckTests()
        {
            TestSupport.SetApiBaseUrl(TestSupport.BaseUrl);
        }

        [Fact]
        public void ReadsTheOnlineSettingsFromUpdatePath()
        {
            Globals.updatePath = TestSupport.BaseUrl + "AppConfig.json";
            string downloadPath;
            // CheckForUpdate returns the version found at updatePath and passes back a download
            // path. It also sets both delay intervals, which the next asserts read back from
            // Globals.
            Assert.Equal("3.4.0", Globals.CheckForUpdate(out downloadPath));
            Assert.Equal(1000, Globals.ValidationResultDelayInterval);
            Assert.Equal(1000, Globals.DelayInterval);
            Assert.Equal("http://127.0.0.1:5080/AppConfig.json", downloadPath);
        }

        [Fact]
        public void UnreachableUpdateAddressIsLoggedAndNoUpdate()
        {
            string log = Constant.LogPath + string.Format("EX-{0:yyyy-MM-dd}.txt", DateTime.Now);
            File.Delete(log);
            // No update is expected, and the MUT_00_EM_005 message text must appear in today's
            // exception log.
            Assert.False(Globals.IsUpdateAvailable());
            Assert.Contains(MessageResource.MUT_00_EM_005, File.ReadAllText(log));
        }
    }

    public class PackageTests
    {
        [Fact]
        public void XbrlPackageIsValidAndGivesItsCompanyDetails()
        {
            byte[] package = TestSupport.Package("acme.xbrl", TestSupport.CleanXbrl);
            // Checking that the package is valid and reading its details are separate calls over
            // the same bytes.
            Assert.True(ExtensionMethods.UnZipFiles(package));
            CompanyDetails details = new ValidationWindowHelper().UnZipFilesAndLoadCompanyDetails(package);
            // The UEN is trimmed of the spaces around it in the instance, and the filing type,
            // written in capitals, comes back in sentence case.
            Assert.Equal("201912345A", details.CompanyUEN);
            Assert.Equal("Acme Pte Ltd (201912345A)", details.CompanyName);
            Assert.Equal("2025-12-31", details.PeriodEnd);
            Assert.Equal("Full set of financial statements", details.FilingType);
        }

        [Fact]
        public void JsonPackageIsValidAndGivesItsCompanyDetails()
        {
            byte[] package = TestSupport.Package("beta.json", TestSupport.PossibleJson);
            Assert.True(ExtensionMethods.UnZipFiles(package));
            CompanyDetails details = new ValidationWindowHelper().UnZipFilesAndLoadCompanyDetails(package);
            Assert.Equal("Beta Holdings", details.CompanyName);
            Assert.Equal("2025-06-30", details.PeriodEnd);
            Assert.Equal("Highlights", details.FilingType);
            // JSON facts are matched by their concept; with no UEN fact, the field is an empty
            // string rather than null.
            Assert.Equal("", details.CompanyUEN);
        }

        [Fact]
        public void PackagesWithoutAnInstanceAreRefused()
        {
            // Refused are bytes that are no zip, a JSON instance that is an array rather than an
            // object, and a zip whose only entry is a schema. Bad bytes still give details, with
            // an empty CompanyName.
            Assert.False(ExtensionMethods.UnZipFiles(new byte[] { 1, 2, 3 }));
            Assert.Equal("", new ValidationWindowHelper().UnZipFilesAndLoadCompanyDetails(new byte[] { 1, 2, 3 }).CompanyName);
            Assert.False(ExtensionMethods.UnZipFiles(TestSupport.Package("b.json", "[1, 2]")));
            Assert.False(ExtensionMethods.UnZipFiles(TestSupport.Package("schema.xsd", "<xs/>")));
        }
    }

    public class RuleMessageTests
    {
        public RuleMessageTests()
        {
            TestSupport.SetApiBaseUrl(TestSupport.BaseUrl);
        }

        [Fact]
        public void ReadsEveryRuleOfTheShippedFile()
        {
            List<RuleErrorMesg> rules = new ValidationWindowHelper().GetRuleErrorMesgFromXML();
            // The rules come back in file order, and each carries a short display id, an error
            // type, a message and a question.
            Assert.Equal(new[] { "MUT-F-001", "MUT-F-002", "MUT-P-001", "MUT-P-002", "MUT-P-003" }, rules.Select(rule => rule.RuleId));
            RuleErrorMesg rule3 = rules[2];
            Assert.Equal("P001", rule3.DispRuleId);
            Assert.Equal("Possible Error", rule3.ErrorType);
            Assert.Equal("The instance document has no \"Name of Company\".", rule3.ErrorMesg);
            Assert.Equal("Is the name of the company reported?", rule3.ErrorQuest);
        }
    }

    public class InstallerTests
    {
        [Fact]
        public void InstallKeepsLogTxtAndUninstallRemovesTheLogs()
        {
            string logFolder = Constant.LogPath;
            File.WriteAllText(Path.Combine(Constant.ApplicationDataPath, "ValidationResults"), "x");
            File.WriteAllText(logFolder + "Log.txt", "x");
            File.WriteAllText(logFolder + "EX-2020-01-01.txt", "x");

            // Install should delete the ValidationResults file and every log except Log.txt, dated
            // exception logs included; Uninstall should then remove the log folder itself.
            new MiriNiaInstaller().Install(new Hashtable());
            Assert.False(File.Exists(Path.Combine(Constant.ApplicationDataPath, "ValidationResults")));
            Assert.Equal(new[] { "Log.txt" }, Directory.GetFiles(logFolder).Select(Path.GetFileName));

            new MiriNiaInstaller().Uninstall(new Hashtable());
            Assert.False(Directory.Exists(logFolder));
        }
    }

    public class LogHelperTests
    {
        [Fact]
        public void WritesTheMethodAndMessage()
        {
            string log = Constant.LogPath + "test-log.txt";
            File.Delete(log);
            // WriteException writes to the path given to the constructor, with the method name and
            // the message.
            new LogHelper(log).WriteException("Something failed", "Upload()");
            string text = File.ReadAllText(log);
            Assert.Contains("Method Name: Upload()", text);
            Assert.Contains("Something failed", text);
        }

        [Fact]
        public void LogsTheFieldsOfACallButNotTheFiles()
        {
            RequestMultiUploadFile request = new RequestMultiUploadFile { SessionToken = "abc" };
            request.lstFiles.Add(new RequestFile { OriginalFileName = "secret.zip" });
            // Each property is expected as its name, a colon, a space and its value, while the
            // contents of the file list are left out. A dictionary is expected as key:value with
            // no space.
            string text = new LogHelper("unused").GenerateLogFromObject(request, "MultiUploadFileForValidation", "Request parameter");
            Assert.Contains("Call Name: MultiUploadFileForValidation", text);
            Assert.Contains("SessionToken: abc", text);
            Assert.DoesNotContain("secret.zip", text);
            Assert.Contains("token:xyz", new LogHelper("unused").GenerateLogFromObject(new Dictionary<string, string> { { "token", "xyz" } }, "Headers", "Call headers"));
        }
    }

    public class ColumnNameTests
    {
        [Fact]
        public void LettersAndNumbersConvertBothWays()
        {
            // Letters count from A = 1 whatever their case, and two letters give first × 26 +
            // second. So "AB" is 1 × 26 + 2 = 28 and "ZZ" is 26 × 26 + 26 = 702, while three
            // letters give -1. Chr maps back, and 703, one past ZZ, is expected to give "NA".
            Assert.Equal(1, "a".Asc());
            Assert.Equal(28, "AB".Asc());
            Assert.Equal(-1, "ABC".Asc());
            Assert.Equal("AB", 28.Chr());
            Assert.Equal("AZ", 52.Chr());
            Assert.Equal("ZY", "ZY".Asc().Chr());
            Assert.Equal("ZZ", 702.Chr());
            Assert.Equal("NA", 703.Chr());
        }
    }
}
