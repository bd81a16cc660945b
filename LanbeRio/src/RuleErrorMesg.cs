/*
 * Plain data classes for validation errors. RuleErrorMesg holds one rule's message as read from
 * the error-details XML. ErrorsToDisplay holds an error prepared for display, with its elements
 * and links. The constructors create empty lists so callers can add to them without null checks,
 * while string fields start as null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.ComponentModel.Design;

namespace LanbeRio
{
    public class RuleErrorMesg
    {
        public String RuleId { get; set; }
        public String DispRuleId { get; set; }
        public String ErrorType { get; set; }
        public String ErrorMesg { get; set; }
        /// <summary>
        /// When loaded by GetRuleErrorMesgFromXML, this holds the HTML-decoded question with every
        /// "Question: " removed.
        /// </summary>
        public String ErrorQuest { get; set; }
        public String ElementToDisp { get; set; }
        public String FieldNeedToShow { get; set; }

        /// <summary>
        /// Filled from the "Elements" descendants of a rule, while lstPrecondElements is filled
        /// from the "Precondition" descendants. Each list keeps only ElementID values that pass the
        /// loader's non-empty check.
        /// </summary>
        public List<string> lstErrElements { get; set; }
        public List<string> lstPrecondElements { get; set; }

        public RuleErrorMesg()
        {
            lstErrElements = new List<string>();
            lstPrecondElements = new List<string>();
        }
    }

    public class ErrorsToDisplay
    {
        public String errorId { get; set; }
        public String errorType { get; set; }
        public String errorMesg { get; set; }
        public String errorQuest { get; set; }
        public String elementId { get; set; }
        public String elementContext { get; set; }
        public String elrNamePart { get; set; }

        /// <summary>
        /// Created empty by the constructor, like lstEleLink, so a freshly built instance never has
        /// a null list.
        /// </summary>
        public List<ErrorElement> AllElementId { get; set; }
        public List<ErrorElementLinks> lstEleLink { get; set; }

        public ErrorsToDisplay()
        {
            lstEleLink = new List<ErrorElementLinks>();
            AllElementId = new List<ErrorElement>();
        }
    }

    public class ErrorElement
    {
        public String elementId { get; set; }
        public String elementContext { get; set; }
    }

    public class ErrorElementLinks
    {
        public String linkelementId { get; set; }
        public String linkelementContext { get; set; }
        public String linkelementExcelAddr { get; set; }
        public String linkelementLabel { get; set; }
        public String linkelementVal { get; set; }
        public String linkelrName { get; set; }
        public String linkTextToDisp { get; set; }
    }
}
