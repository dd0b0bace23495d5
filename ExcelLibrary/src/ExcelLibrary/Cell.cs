/*
 * Holds one cell's row, column, text value and location string.
 */
namespace ExcelLibrary
{
    public class Cell
    {
        public int Row { get; set; }
        public int Col { get; set; }
        public string Value { get; set; }
        public string Location { get; set; }
    }
}
