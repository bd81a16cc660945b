/*
 * Holds the values for one row: an Excel address, a serial number and two flags, with no behavior
 * of its own.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.ComponentModel.Design;
using System.Data.Common;

namespace LanbeRio
{
    public class RowTagValue
    {
        public string linkelementExcelAddr { get; set; }
        public bool IsBottomPaint { get; set; }
        public int srno { get; set; }
        public bool IsBlnk { get; set; }
    }
}
