/*
 * Loads rule error-message definitions from the XML file named by the ErrorDetails app setting,
 * and reads company details from a zipped filing that holds an XBRL instance or a JSON file.
 * UnZipFilesAndLoadCompanyDetails walks every zip entry and passes .xbrl or .json streams to the
 * matching loader. Each loader returns a new CompanyDetails, so the last matching entry decides
 * the result. In the company-details path, failures are written to a dated exception log and leave
 * an empty or partly filled CompanyDetails. GetRuleErrorMesgFromXML lets its exceptions reach the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Configuration;
using LanbeRio.Class;


namespace LanbeRio
{
    public class ValidationWindowHelper
    {
        public ValidationWindowHelper()
        {
        }

        public List<RuleErrorMesg> GetRuleErrorMesgFromXML()
        {
            List<RuleErrorMesg> lstRuleErrMesg = new List<RuleErrorMesg>();

            // The ErrorDetails setting must name a loadable XML file. XDocument.Load throws if the
            // setting is missing or the file can't be read, and nothing here catches that.
            XDocument xdoc = XDocument.Load(ConfigurationManager.AppSettings["ErrorDetails"]);

            if (xdoc == null) return null;

            // Matches RuleErrorMesg elements at any depth. Each one adds exactly one entry, and
            // any missing attribute leaves its field null.
            foreach (XElement xRuleErrorMesg in xdoc.Descendants("RuleErrorMesg"))
            {
                RuleErrorMesg RuleErrorMesgRow = new RuleErrorMesg();

                if (xRuleErrorMesg.Attribute("RuleId") != null)
                    RuleErrorMesgRow.RuleId = xRuleErrorMesg.Attribute("RuleId").Value;

                if (xRuleErrorMesg.Attribute("DispRuleId") != null)
                    RuleErrorMesgRow.DispRuleId = xRuleErrorMesg.Attribute("DispRuleId").Value;

                if (xRuleErrorMesg.Attribute("ErrorType") != null)
                    RuleErrorMesgRow.ErrorType = xRuleErrorMesg.Attribute("ErrorType").Value;

                if (xRuleErrorMesg.Attribute("ErrorMesg") != null)
                    RuleErrorMesgRow.ErrorMesg = System.Web.HttpUtility.HtmlDecode(xRuleErrorMesg.Attribute("ErrorMesg").Value);

                if (xRuleErrorMesg.Attribute("ErrorQuest") != null)
                {
                    RuleErrorMesgRow.ErrorQuest = System.Web.HttpUtility.HtmlDecode(xRuleErrorMesg.Attribute("ErrorQuest").Value);
                    // Replace removes every occurrence of "Question: ", not only a leading one.
                    RuleErrorMesgRow.ErrorQuest = RuleErrorMesgRow.ErrorQuest.Replace("Question: ", "");
                }

                if (xRuleErrorMesg.Attribute("ElementToDisp") != null)
                    RuleErrorMesgRow.ElementToDisp = xRuleErrorMesg.Attribute("ElementToDisp").Value;

                if (xRuleErrorMesg.Attribute("FieldNeedToShow") != null)
                    RuleErrorMesgRow.FieldNeedToShow = xRuleErrorMesg.Attribute("FieldNeedToShow").Value;

                // Walks all descendants of the rule at any depth. The element name decides which
                // list the ElementID goes into, and other element names are ignored.
                foreach (XElement xRuleMesg in xRuleErrorMesg.Descendants())
                {
                    if (xRuleMesg.Name == "Elements" || xRuleMesg.Name == "Precondition")
                    {
                        if (xRuleMesg.Attribute("ElementID") != null)
                        {
                            if (xRuleMesg.Attribute("ElementID").ToNullString() != null && xRuleMesg.Attribute("ElementID").ToNullString() != string.Empty)
                            {
                                if (xRuleMesg.Name == "Elements")
                                    RuleErrorMesgRow.lstErrElements.Add(xRuleMesg.Attribute("ElementID").Value);

                                if (xRuleMesg.Name == "Precondition")
                                    RuleErrorMesgRow.lstPrecondElements.Add(xRuleMesg.Attribute("ElementID").Value);
                            }
                        }
                    }
                }
                lstRuleErrMesg.Add(RuleErrorMesgRow);
            }
            return lstRuleErrMesg;
        }

        /// <summary>
        /// For each listed local name, takes the first matching descendant anywhere in the
        /// document. The namespace is ignored, so any prefix matches. A missing element leaves its
        /// field unset.
        /// </summary>
        private CompanyDetails LoadCompanyDetails(System.IO.Stream stream)
        {
            CompanyDetails CompDetails = new CompanyDetails();
            try
            {
                var xdoc = XDocument.Load(stream);
                // Order matters: TypeOfXBRLFiling comes after TypeOfXBRLInstanceDocumentPrepared,
                // so when both exist, the filing value overwrites FilingType.
                var elementIds = new[] { "CurrentPeriodEndDate", "UniqueEntityNumber", "NameOfCompany", "TypeOfXBRLInstanceDocumentPrepared", "TypeOfXBRLFiling" };
                foreach (var elementId in elementIds)
                {
                    var node = xdoc.Root.Descendants().Where(x => x.Name.LocalName == elementId).FirstOrDefault();
                    if (node != null)
                    {
                        // PeriodEnd and CompanyUEN are trimmed, while the company name and filing
                        // type keep their raw text.
                        string value = node.Value;
                        if (elementId == "CurrentPeriodEndDate")
                            CompDetails.PeriodEnd = value.Trim();
                        else if (elementId == "UniqueEntityNumber")
                            CompDetails.CompanyUEN = value.Trim();
                        else if (elementId == "NameOfCompany")
                            CompDetails.CompanyName = value;
                        else if (elementId == "TypeOfXBRLFiling")
                            CompDetails.FilingType = value;
                        else if (elementId == "TypeOfXBRLInstanceDocumentPrepared")
                        {
                            // Matching is case-insensitive and stores a fixed casing. Any other
                            // value leaves FilingType unchanged.
                            if (value.ToLower() == "financial statements highlights")
                            {
                                CompDetails.FilingType = "Financial statements highlights";
                            }
                            else if (value.ToLower() == "full set of financial statements")
                            {
                                CompDetails.FilingType = "Full set of financial statements";
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // Fields read before the failure are kept, so the caller can get a partly filled
                // result.
                Classes.LogHelper logHelper = new Classes.LogHelper(Constant.LogPath + string.Format("EX-{0:yyyy-MM-dd}.txt", DateTime.Now));
                logHelper.WriteException(Ex.ToString(), "LoadCompanyDetails()");
            }
            return CompDetails;
        }

        /// <summary>
        /// Any entry whose name contains ".xbrl" or ".json" anywhere, in any case, is loaded. A zip
        /// with several matching entries ends with the details from the last one. A corrupt or
        /// non-zip byte array is logged and returns an empty CompanyDetails.
        /// </summary>
        public CompanyDetails UnZipFilesAndLoadCompanyDetails(byte[] fileBytes)
        {
            CompanyDetails CompDetails = new CompanyDetails();
            try
            {
                using (var memoryStream = new System.IO.MemoryStream(fileBytes))
                using (var archive = new System.IO.Compression.ZipArchive(memoryStream))
                    foreach (var entry in archive.Entries)
                        if (!string.IsNullOrEmpty(entry.FullName) && entry.FullName.ToLower().Contains(".xbrl"))
                        {
                            // The entry stream is disposed as soon as the loader returns, so the
                            // loader must read everything it needs before then.
                            using (var stream = entry.Open())
                            {
                                CompDetails = LoadCompanyDetails(stream);
                            }
                        }
                        else if (!string.IsNullOrEmpty(entry.FullName) && entry.FullName.ToLower().Contains(".json"))
                        {
                            using (var stream = entry.Open())
                            {
                                CompDetails = LoadCompanyDetailsFromJSON(stream);
                            }
                        }
            }
            catch (Exception Ex)
            {
                Classes.LogHelper logHelper = new Classes.LogHelper(Constant.LogPath + string.Format("EX-{0:yyyy-MM-dd}.txt", DateTime.Now));
                logHelper.WriteException(Ex.ToString(), "UnZipFilesAndLoadCompanyDetails()");
            }

            return CompDetails;
        }

        /// <summary>
        /// Rewinds to the start before reading, so the stream must support seeking. Disposing the
        /// reader also closes the stream.
        /// </summary>
        public static string StreamToString(System.IO.Stream stream)
        {
            stream.Position = 0;
            using (System.IO.StreamReader reader = new System.IO.StreamReader(stream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        private CompanyDetails LoadCompanyDetailsFromJSON(System.IO.Stream stream)
        {
            CompanyDetails CompDetails = new CompanyDetails();
            try
            {
                //read the stream as string variable
                System.IO.StreamReader reader = new System.IO.StreamReader(stream);
                // The reader is not disposed here; the entry stream is closed by the caller's
                // using block.
                string json_content = reader.ReadToEnd();

                Newtonsoft.Json.Linq.JObject json = Newtonsoft.Json.Linq.JObject.Parse(json_content);

                // Expects a "facts" object. Each child is a property whose value is one fact, and
                // inner Children() yields that fact object. A missing "facts" key throws, and the
                // catch below handles it.
                foreach (Newtonsoft.Json.Linq.JToken factProperty in json["facts"].Children())
                {
                    foreach (Newtonsoft.Json.Linq.JToken fact in factProperty.Children())
                    {
                        string elementID = (string)fact["dimensions"]["concept"];

                        // The concept name is the part after the first colon, so
                        // "prefix:NameOfCompany" matches. A concept with no colon throws
                        // IndexOutOfRangeException, which ends the scan but keeps the fields
                        // already set.
                        if (elementID.Split(':')[1].Equals("NameOfCompany"))
                            CompDetails.CompanyName = (string)fact["value"];
                        else if (elementID.Split(':')[1].Equals("UniqueEntityNumber"))
                            CompDetails.CompanyUEN = (string)fact["value"];
                        else if (elementID.Split(':')[1].Equals("CurrentPeriodEndDate"))
                            CompDetails.PeriodEnd = (string)fact["value"];
                        else if (elementID.Split(':')[1].Equals("TypeOfXBRLFiling") || elementID.Split(':')[1].Equals("TypeOfXBRLInstanceDocumentPrepared"))
                            CompDetails.FilingType = (string)fact["value"];
                    }
                }
            }
            catch (Exception Ex)
            {
                Classes.LogHelper logHelper = new Classes.LogHelper(Constant.LogPath + string.Format("EX-{0:yyyy-MM-dd}.txt", DateTime.Now));
                logHelper.WriteException(Ex.ToString(), "LoadCompanyDetailsFromJSON()");
            }
            return CompDetails;
        }



    }
}
