/*
 * Pairs a sheet name with its cell text, held as nested string lists.
 */
using System.Collections.Generic;

namespace ExcelLibrary
{
    public class Sheet
    {
        public string name { get; set; }
        public List<List<string>> cells { get; set; }        
    }
}
