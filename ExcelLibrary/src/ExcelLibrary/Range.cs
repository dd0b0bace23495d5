/*
 * Describes a block of cells by its first and last row and column.
 */
using System;

namespace ExcelLibrary
{
    public class Range
    {
        public int StartRow { get; set; }
        public int StartCol { get; set; }
        public int EndRow { get; set; }
        public int EndCol { get; set; }
    }
}
