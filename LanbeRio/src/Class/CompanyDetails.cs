namespace LanbeRio.Class
{
    /// <summary>
    /// Company details read from a filing package's instance document.
    /// </summary>
    public class CompanyDetails
    {
        public string CompanyUEN { get; set; }
        public string CompanyName { get; set; }
        public string PeriodEnd { get; set; }
        public string FilingType { get; set; }

        /// <summary>
        /// Starts with empty strings, so a package that lacks a field still shows and formats.
        /// </summary>
        public CompanyDetails()
        {
            CompanyUEN = string.Empty;
            CompanyName = string.Empty;
            PeriodEnd = string.Empty;
            FilingType = string.Empty;
        }
    }
}
