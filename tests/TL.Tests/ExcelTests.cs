/*
 * Checks the spreadsheet readers on small .xlsx books written into a fresh working folder.
 * ExcelByTL.ReadBook turns a title range, a data range, extra cells and named shapes into rows of
 * strings whose first row holds the titles. ExcelBase.ReadBook reads cells from a start row and
 * column. ExcelUtil.IsErrCellStringFormat returns false for a good address and gives its row and
 * column.
 */
using System.Collections.Generic;
using System.Linq;
using ExcelLibrary;
using ObnoNo.ExcelLibrary;
using Xunit;

namespace TL.Tests
{
    public class ExcelTests
    {
        private static List<List<string>> ReadByTL(string path, Range titles, int baseLineNo, Range data, List<Cell> etc, List<string> shapes, bool isDataRowBase)
        {
            // Reads sheet S1 only; Single throws unless exactly one sheet comes back, so callers
            // get that sheet's rows directly.
            return new ExcelByTL().ReadBook(path, "S1", titles, baseLineNo, data, etc, shapes, isDataRowBase).Single().cells;
        }

        private static Range R(int startRow, int startCol, int endRow, int endCol)
        {
            return new Range { StartRow = startRow, StartCol = startCol, EndRow = endRow, EndCol = endCol };
        }

        [Fact]
        public void MergedTitlesTwoTitleRowsAndTheStopRow()
        {
            using (var w = new WorkFolder())
            {
                string book = w.Book("b.xlsx", WorkFolder.Sheet("S1", new[]
                {
                    new[] { "商品", null, "色" },
                    new[] { "コード", "名前", null },
                    new[] { "001", "りんご", "赤,白" },
                    new[] { "002", "いちご", null },
                    new string[0],
                    new[] { "003", "みかん", "橙" },
                }, new[] { "A1:B1", "C1:C2", "C3:C4" }));

                // The first title row drops the columns that a merge covers; the vertical merge
                // gives its title to the second row too; a vertically merged data cell fills
                // both rows; reading stops at the empty row 5.
                Assert.Equal(new[] { "商品", "色" }, ReadByTL(book, R(1, 1, 2, 3), 1, R(3, 1, 0, 3), new List<Cell>(), new List<string>(), false)[0]);
                // A one-row title range keeps a vertically merged title in that row alone.
                Assert.Equal(new[] { "商品", "色" }, ReadByTL(book, R(1, 1, 1, 3), 1, R(3, 1, 0, 3), new List<Cell>(), new List<string>(), false)[0]);
                var cells = ReadByTL(book, R(1, 1, 2, 3), 2, R(3, 1, 0, 3), new List<Cell>(), new List<string>(), false);
                Assert.Equal(new[] { "コード,名前,色", "001,りんご,赤%CMA%白", "002,いちご,赤%CMA%白" }, cells.Select(r => string.Join(",", r)));
            }
        }

        [Fact]
        public void DataRowBaseNumbersATitleThatSpansSeveralDataColumns()
        {
            using (var w = new WorkFolder())
            {
                string book = w.Book("b.xlsx", WorkFolder.Sheet("S1", new[]
                {
                    new[] { "名前", "電話", null, null },
                    new[] { "佐藤", "03", "1234", "5678" },
                }, new[] { "B1:D1" }));

                // With isDataRowBase set, 電話 merged over B1:D1 covers three data columns, so it is
                // numbered 電話1 to 電話3, while 名前 over one column stays as it is.
                var cells = ReadByTL(book, R(1, 1, 1, 4), 1, R(2, 1, 0, 4), new List<Cell>(), new List<string>(), true);
                Assert.Equal(new[] { "名前", "電話1", "電話2", "電話3" }, cells[0]);
                Assert.Equal(new[] { "佐藤", "03", "1234", "5678" }, cells[1]);
            }
        }

        [Fact]
        public void OtherCellsAndShapesAreAppendedToEveryRow()
        {
            using (var w = new WorkFolder())
            {
                string book = w.Book("b.xlsx", WorkFolder.Sheet("S1", new[]
                {
                    new[] { "一覧表" },
                    new[] { "A", "B" },
                    new[] { "1", "2" },
                    new[] { "3", "4" },
                }, null, new[] { "Rectangle 1", "メモ" }));

                var etc = new List<Cell> { new Cell { Row = 1, Col = 1, Location = "A1" } };
                // After the data columns come the extra cell, then the shape. In the title row
                // they give A1's Location and the shape's name; in each data row they give A1's
                // text and the shape's text.
                var cells = ReadByTL(book, R(2, 1, 2, 2), 1, R(3, 1, 0, 2), etc, new List<string> { "Rectangle 1" }, false);
                Assert.Equal(new[] { "A,B,A1,Rectangle 1", "1,2,一覧表,メモ", "3,4,一覧表,メモ" }, cells.Select(r => string.Join(",", r)));
            }
        }

        [Fact]
        public void AllSheetsFindTheShapesByNameAndASheetEndingAboveTheDataGivesItsTitlesOnly()
        {
            using (var w = new WorkFolder())
            {
                string book = w.Book("b.xlsx",
                    WorkFolder.Sheet("S1", new[] { new[] { "A" }, new[] { "-" }, new[] { "1" } }, null, new[] { "Rectangle 1", "メモ" }),
                    WorkFolder.Sheet("S2", new[] { new[] { "A" } }, null, new[] { "Rectangle 1", "メモ" }));

                // "\\all" in place of a sheet name reads every sheet in order; S2 has nothing
                // below row 1, so its result is the title row alone.
                var sheets = new ExcelByTL().ReadBook(book, "\\all", R(1, 1, 1, 1), 1, R(3, 1, 0, 1), new List<Cell>(), new List<string> { "Rectangle 1" }, false);
                Assert.Equal(new[] { "A,Rectangle 1", "1,メモ" }, sheets[0].cells.Select(r => string.Join(",", r)));
                Assert.Equal(new[] { "A,Rectangle 1" }, sheets[1].cells.Select(r => string.Join(",", r)));
            }
        }

        [Fact]
        public void ExcelBaseReadsEveryCellFromTheStartAndAMergedAreaOnce()
        {
            using (var w = new WorkFolder())
            {
                string book = w.Book("b.xlsx",
                    WorkFolder.Sheet("S1", new[] { new[] { "AB", null, "c" }, new[] { "1", "2", "3" } }, new[] { "A1:B1" }),
                    WorkFolder.Sheet("S2", new[] { new[] { "x" } }));

                var excel = new ExcelBase();
                // Starting at row 1, column 1, the merged A1:B1 gives "AB" once, and the empty B1
                // gets no column of its own.
                var one = excel.ReadBook(book, "S1", "1", "1").Single();
                Assert.Equal(new[] { "AB|c", "1|2|3" }, one.Select(r => string.Join("|", r)));
                // Starting at row 2, column 2 skips row 1 and column A, leaving B2 and C2.
                Assert.Equal(new[] { "2|3" }, excel.ReadBook(book, "S1", "2", "2").Single().Select(r => string.Join("|", r)));
                Assert.Equal(2, excel.ReadBook(book, "\\ALL", "1", "1").Count);
                Assert.Equal("2007", excel.GetVersion());
            }
        }

        [Fact]
        public void CellAddressesGiveTheirRowAndColumnOrAnError()
        {
            int row, col;
            Assert.False(ExcelUtil.IsErrCellStringFormat("A1", out row, out col));
            Assert.Equal(new[] { 1, 1 }, new[] { row, col });
            Assert.False(ExcelUtil.IsErrCellStringFormat("AA10", out row, out col));
            // Column letters count in base 26 from A = 1, so AA is 26 + 1 = 27.
            Assert.Equal(new[] { 10, 27 }, new[] { row, col });
            Assert.False(ExcelUtil.IsErrCellStringFormat("IV65536", out row, out col));
            // Column IV is 9 × 26 + 22 = 256; with row 65536 this is the largest address accepted.
            Assert.Equal(new[] { 65536, 256 }, new[] { row, col });
            // Each of these returns true: IW is column 257, rows 0 and 65537 are out of range, and
            // lower-case letters or letters after the row number are refused.
            foreach (string bad in new[] { "IW1", "A0", "A65537", "a1", "A1B" })
            {
                Assert.True(ExcelUtil.IsErrCellStringFormat(bad, out row, out col), bad);
            }
        }
    }
}
