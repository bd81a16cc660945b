using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MiriNiaAPICalls;
using LanbeRio;
using System.Collections.Generic;

namespace LanbeRio
{
    /// <summary>
    /// Searches an error grid and returns, for each matching row, the indexes of the cells that
    /// matched every term.
    /// </summary>
    class TextSearch
    {
        /// <summary>
        /// Method to make the cloned dictionary object to be updated 
        /// as result of multiple searchs
        /// </summary>
        /// <param name="tobeSearch">String as entered in textbox</param>
        /// <param name="dgViewError">Control on where the search has to be made</param>
        /// <returns></returns>
        public Dictionary<DataGridViewRow, List<int>> Search(string tobeSearch, DataGridView dgViewError)
        {

            Dictionary<DataGridViewRow, List<int>> srchRes = new Dictionary<DataGridViewRow, List<int>>();
            // Terms separated by '+' are applied one after another, so a row must match all of
            // them. For example, "tax + \"2019\"" keeps only cells that contain "tax" and that
            // equal "2019".
            List<string> srchKeys = Regex.Split(tobeSearch, @"[+]").ToList();

            //make a clone of the controls datagridview
            srchRes = GetClone(dgViewError);

            //for multiple searches do the same in cloned view
            foreach (string sKey in srchKeys)
            {
                string strTobeSrch = sKey.Trim();

                bool exactMatch = false;

                // A term wrapped in double quotes must equal the whole cell value, case included.
                if ((strTobeSrch.StartsWith("\"")) && (strTobeSrch.EndsWith("\"")))
                {
                    exactMatch = true;
                    strTobeSrch = strTobeSrch.Trim('"');
                }
                srchRes = GetSearchResult(srchRes, strTobeSrch, exactMatch);
            }
            return srchRes;
        }

        /// <summary>
        /// Get clone of searched error rows with all the cell indexes
        /// </summary>
        /// <param name="dgViewError"></param>
        /// <returns>Dictionary of Row and List of Error cell indexes</returns>
        private Dictionary<DataGridViewRow, List<int>> GetClone(DataGridView dgViewError)
        {
            Dictionary<DataGridViewRow, List<int>> srchRes = new Dictionary<DataGridViewRow, List<int>>();
            var Rowcount = dgViewError.Rows.Count;
            // Row 0 and cell 0 are left out of the search, which starts at index 1 for both.
            for (int row = 1; row < Rowcount; row++)
            {
                List<int> cellIndex = new List<int>();
                for (int cell = 1; cell < dgViewError.Rows[row].Cells.Count; cell++)
                {
                    cellIndex.Add(cell);
                }
                srchRes.Add(dgViewError.Rows[row], cellIndex);
            }
            return srchRes;
        }

        /// <summary>
        /// Method to check the searched text match with the cell values
        /// </summary>
        /// <param name="srchRes">Srch result</param>
        /// <param name="searchText">Text tobe searched</param>
        /// <param name="exactMatch">search type exact or fuzzy</param>
        /// <returns></returns>
        private Dictionary<DataGridViewRow, List<int>> GetSearchResult(Dictionary<DataGridViewRow, List<int>> srchRes, string searchText, bool exactMatch)
        {
            //DataGridViewRow as Key, List of cell indexes as Value
            Dictionary<DataGridViewRow, List<int>> finalRslt = new Dictionary<DataGridViewRow, List<int>>();
            List<int> lstCells = new List<int>();

            // The list for each row is narrowed in place, so the result of each term limits what
            // the next term can match.
            foreach (DataGridViewRow dgViewRow in srchRes.Keys)
            {
                if (dgViewRow != null)
                {
                    lstCells = srchRes[dgViewRow];
                    for (int cellVal = 1; cellVal < dgViewRow.Cells.Count; cellVal++)
                    {
                        //if search text  not present in cell consider as Discrepancy and remove from cell index list
                        var match = MatchString(dgViewRow.Cells[cellVal].Value.ToNullString(), searchText, exactMatch);
                        if (!match)
                        {
                            // Cells with a null or empty value never match, so they are always
                            // dropped.
                            lstCells.Remove(cellVal);
                        }
                    }
                    // Rows with no matching cell left are removed from the result.
                    if (lstCells.Count != 0)
                        finalRslt.Add(dgViewRow, lstCells);
                }
            }
            return finalRslt;
        }

        /// <summary>
        /// Method that Compares Two strings to confirm containment
        /// </summary>
        /// <param name="Source">Value of the cell</param>
        /// <param name="strMatch">srch text</param>
        /// <param name="exactMatch">type of match</param>
        /// <returns></returns>
        private bool MatchString(string Source, string strMatch, bool exactMatch)
        {
            if (string.IsNullOrEmpty(Source) || string.IsNullOrEmpty(strMatch))
            {
                return false;
            }

            //check exactMatch as true
            if (exactMatch)
            {
                if (Source == strMatch)
                    return true;
                else return false;
            }
            else
            {
                //make both Cell value and srchText to LowerCase
                Source = Source.ToLower();
                // Each space-separated word must appear in the cell in its own place. For example,
                // "a a" needs two separate "a"s, because each found word is cut out of the cell
                // text before the next word is checked.
                string[] strings = strMatch.ToLower().Split(' ');
                int strcont = strings.Count();
                for (int i = 0; i < strcont; i++)
                {
                    //check exact String is present or not
                    if (!Source.ToLower().Contains(strings[i]))
                    {
                        return false;
                    }
                    //remove Text from cellValue after each iteration
                    Source = Source.Remove(Source.IndexOf(strings[i]), strings[i].Length);
                }
                return true;
            }

        }

    }
}
