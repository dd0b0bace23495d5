/*
 * Reads Excel workbooks through late-bound COM calls and returns, for each selected sheet, a table
 * of strings whose first row is the title list and whose other rows are data. ReadBook starts
 * Excel, opens the file, and for each sheet whose name matches (or for every sheet with "\all")
 * calls GetSheetContentByTitle and then GetSheetContentByData. Both flatten merged cells, strip
 * line breaks, write commas and tabs as %CMA% and %TAB%, and drop entries marked OTHER_CELL. Each
 * row then gets extra cell values and shape texts appended, in the order their names were appended
 * to the title row.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ObnoNo.ExcelLibrary
{
    /// <summary>
    /// Excel I/O を提供します。
    /// </summary>
    public class ExcelByTL : global::ExcelLibrary.ExcelBase
    {
        /// <summary>
        /// Placeholder for title or data slots that should not become a column; rows are assembled
        /// by skipping every entry equal to it.
        /// </summary>
        private const string OTHER_CELL = "$._.$";

        /// <summary>
        /// Excel から読み込みます。
        /// </summary>
        /// <param name="path">パス</param>
        /// <param name="sheetName">シート名。対象シートを「\all」にすると、全シートをヒットさせます。</param>
        /// <param name="titleCells">タイトル行属性</param>
        /// <param name="baseLineNo">変換の基本となるタイトル行</param>
        /// <param name="dataCells">データ行属性</param>
        /// <param name="lstEtcDataCell">一連のデータ行以外で必要な属性（All($.Filename.$ 等）</param>
        /// <param name="isDataRowBase">データ行をベースにするか</param>
        /// <returns>シートリスト</returns>
        public new List<global::ExcelLibrary.Sheet> ReadBook(string path, string sheetName, global::ExcelLibrary.Range titleCells, int baseLineNo, global::ExcelLibrary.Range dataCells, List<global::ExcelLibrary.Cell> lstEtcDataCell, List<string> lstShp, bool isDataRowBase)
        {
            var lstSheet = new List<global::ExcelLibrary.Sheet>();
            // Objects registered with this pool live until the end of the using block; the
            // cell-level reads below use nested pools that end with each iteration.
            using (var pool = new global::ExcelLibrary.ComAutoReleasePool())
            {
                object excelObj = null;
                try
                {
                    object[] parameters = null;
                    // Excel を開く
                    excelObj = CreateObject(pool, "Excel.Application");
                    if (excelObj == null)
                    {
                        throw new global::ExcelLibrary.ExcelLibraryException("Excelがインストールされていません。");
                    }

                    var workbooks = Property(pool, excelObj, "Workbooks");
                    // Workbooks.Open takes fifteen positional arguments; only the file name is
                    // given, and the other fourteen are Type.Missing so Excel uses its defaults.
                    parameters = new object[15];
                    parameters[0] = path;
                    for (int i = 1; i < 15; i++)
                    {
                        parameters[i] = System.Type.Missing;
                    }
                    var workbook = Method(pool, workbooks, "Open", parameters);
                    var sheets = Property(pool, workbook, "Sheets");
                    var sheetEnu = (System.Collections.IEnumerable)sheets;
                    pool.AddObject(sheetEnu);
                    foreach (var sheet in sheetEnu)     // no using
                    {
                        pool.AddObject(sheet);
                        // The "\all" check lowers only the requested name, so "\ALL" also selects
                        // every sheet, while an ordinary name must match exactly, case included.
                        var sheetName1 = (string)Property(pool, sheet, "name");
                        // 対象シート？
                        if (sheetName1 == sheetName || sheetName.ToLower() == "\\all")
                        {
                            var lstArrCell = new List<List<string>>();
                            // The title list is added before the data rows, so cells[0] of each
                            // Sheet is the title list; each failure is wrapped with the sheet
                            // name.
                            try { lstArrCell.AddRange(GetSheetContentByTitle(sheet, titleCells, baseLineNo, lstEtcDataCell, lstShp, dataCells, isDataRowBase)); }
                            catch (Exception ex) { throw new global::ExcelLibrary.ExcelLibraryException(ex, "Excel読み込み中に異常終了しました（タイトル行が不正です）\r\n　シート名：" + sheetName1); }
                            try { lstArrCell.AddRange(GetSheetContentByData(sheet, dataCells, lstEtcDataCell, lstShp)); }
                            catch (Exception ex) { throw new global::ExcelLibrary.ExcelLibraryException(ex, "Excel読み込み中に異常終了しました（データ行が不正です）\r\n　シート名：" + sheetName1); }
                            lstSheet.Add(new global::ExcelLibrary.Sheet { name = sheetName1, cells = lstArrCell });
                        }
                    }
                }
                catch (global::ExcelLibrary.ExcelLibraryException)
                {
                    // Errors already wrapped with a sheet name pass through unchanged; the
                    // handlers below wrap anything else with a generic message.
                    throw;
                }
                catch (TargetInvocationException tex)
                {
                    throw new global::ExcelLibrary.ExcelLibraryException(tex, "Excel読み込み中に異常終了しました");
                }
                catch (Exception ex)
                {
                    throw new global::ExcelLibrary.ExcelLibraryException(ex, "Excel読み込み中に異常終了しました");
                }
                finally
                {
                    // Quit runs on success and on failure once Excel was created; it is skipped
                    // when CreateObject returned null.
                    if (excelObj != null)
                    {
                        Method(pool, excelObj, "Quit");
                    }
                }
            }

            return lstSheet;
        }

        /// <summary>
        /// タイトル行を取得する
        /// </summary>
        private List<List<string>> GetSheetContentByTitle(object sheet, global::ExcelLibrary.Range titleCells, int baseLineNo, List<global::ExcelLibrary.Cell> lstEtcDataCell, List<string> lstShp, global::ExcelLibrary.Range dataCells, bool isDataRowBase)
        {
            // Fills arrTitles with one slot per title cell, row by row; slots already set by the
            // two-row copy below are not overwritten, and getTitleCells later picks the row given
            // by baseLineNo.
            var titleRow1 = titleCells.StartRow;
            var titleCol1 = titleCells.StartCol;
            var titleRow2 = titleCells.EndRow;
            var titleCol2 = titleCells.EndCol;
            var lstArrCell = new List<List<string>>();

            var titleRowCount = titleRow2 - titleRow1 + 1;
            var titleColCount = titleCol2 - titleCol1 + 1;
            var arrTitles = new string[titleRowCount, titleColCount];
            using (var pool = new global::ExcelLibrary.ComAutoReleasePool())
            {
                var cells = Property(pool, sheet, "Cells");
                var i = 0;
                for (var row = titleRow1; row <= titleRow2; row++)
                {
                    var col = titleCol1;
                    var arrCol = 0;

                    // データ行の開始列をベースにする
                    var dataCol1 = dataCells.StartCol;
                    // In data-row-base mode dataCol1 advances with col along the first data row,
                    // so each title column is compared with the merge width of the data cell
                    // beneath it.
                    var dataColCount = 1;
                    var wkColCount = 1;
                    string before = null;
                    var suffixNo = 0;

                    while (col <= titleCol2)
                    {
                        var rowSpan = 0;
                        var colCount = 0;  // 色々なロジックで値を同じにしておく
                        string str = null;

                        using (var pool2 = new global::ExcelLibrary.ComAutoReleasePool())
                        {
                            // Text is the cell's displayed text; line breaks are removed and
                            // commas and tabs are encoded so the value can later be split on those
                            // characters.
                            var cell = Property(pool2, cells, "Item", row, col);
                            var mergeArea = Property(pool2, cell, "MergeArea");
                            str = (string)Property(pool2, cell, "Text");
                            str = str.Replace("\r", "").Replace("\n", "");
                            str = str.Replace(",", "%CMA%");
                            str = str.Replace("\t", "%TAB%");
                            var mergeRows = Property(pool2, mergeArea, "Rows");
                            var lineCount = (int)Property(pool2, mergeRows, "Count");
                            rowSpan = lineCount;

                            if (isDataRowBase)
                            {
                                var mergeColumns = Property(pool2, mergeArea, "Columns");
                                var mergeColInCell = (int)Property(pool2, mergeColumns, "Count");
                                colCount = mergeColInCell;
                            }
                        }
                        // データ行のタイトルより、項目数が増えた時の処理
                        if (isDataRowBase)
                        {
                            // When a title merge is wider than the data merges under it, the title
                            // is numbered per data group. E.g. "Item" merged over 4 columns, each
                            // column reporting width 4, above data cells merged 2 wide: column 1
                            // saves before "Item", and because dataColCount is reset to 2 it
                            // becomes "Item1"; column 2 counts wkColCount to 3 and dataColCount to
                            // 1 and keeps its own text; column 3 resets dataColCount to 2 and
                            // gives "Item2"; column 4 keeps its own text.
                            int cnt;
                            using (var pool3 = new global::ExcelLibrary.ComAutoReleasePool())
                            {
                                var cell2 = Property(pool3, cells, "Item", dataCells.StartRow, dataCol1);
                                var mergeArea2 = Property(pool3, cell2, "MergeArea");
                                var mergeColumns2 = Property(pool3, mergeArea2, "Columns");
                                var mergeColInCell2 = (int)Property(pool3, mergeColumns2, "Count"); // 1行当たりの項目数
                                cnt = mergeColInCell2;
                            }

                            // wkColCount counts down through the columns of the current title
                            // merge; after its last column the next cell starts a new title,
                            // saving its text in before and restarting suffixNo.
                            if (wkColCount > 1)
                            {
                                wkColCount--;
                            }
                            else
                            {
                                wkColCount = colCount;
                                before = str;
                                suffixNo = 0;
                            }

                            // dataColCount does the same for the data merge below; it is reset to
                            // cnt on the first column of each data merge, which is when a suffix
                            // is added.
                            if (dataColCount > 1)
                            {
                                dataColCount--;
                            }
                            else
                            {
                                dataColCount = cnt;
                            }

                            // ベースを超えたら、番号を随時足していく
                            if (colCount > cnt)
                            {
                                if (dataColCount == cnt)
                                {
                                    suffixNo++;
                                    str = before + suffixNo;
                                }
                            }

                            dataCol1++;
                        }

                        // Empty text becomes OTHER_CELL, so that column is dropped from the title
                        // list.
                        if (string.IsNullOrEmpty(arrTitles[i, arrCol]))
                        {
                            if (str == "")
                            {
                                arrTitles[i, arrCol] = OTHER_CELL;
                            }
                            else
                            {
                                arrTitles[i, arrCol] = str;
                            }
                        }

                        // タイトル行が２行以上存在し、
                        // ２行目にタイトル名が存在する場合、２行目に１行目の情報を設定する処理
                        if (i == 0 && rowSpan == 2 && titleRowCount > 1)
                        {
                            // A first-row title spanning two rows is also written into the second
                            // row, which keeps it because filled slots are not overwritten; a
                            // vertically merged "No" is therefore kept whether baseLineNo is 1 or
                            // 2.
                            if (str == "")
                            {
                                arrTitles[1, arrCol] = OTHER_CELL;
                            }
                            else
                            {
                                arrTitles[1, arrCol] = str;
                            }
                        }

                        col++;
                        arrCol++;
                    }

                    i++;
                }
            }

            lstArrCell.Add(getTitleCells(baseLineNo, arrTitles, lstEtcDataCell, lstShp));
            return lstArrCell;
        }

        /// <summary>
        /// baseLineNoを基に、不要な行（ファイル名を属性に設定した場合等に、ファイル名が入った列）を削除する
        /// </summary>
        private static List<string> getTitleCells(int baseLineNo, string[,] arr, List<global::ExcelLibrary.Cell> lstEtcDataCell, List<string> lstShp)
        {
            // baseLineNo is 1-based, so baseLineNo 2 reads array row 1; a value outside 1 to the
            // title row count throws an index error.
            var wkRowCount = baseLineNo - 1;
            var lstCells = new List<string>();
            for (var col = 0; col < arr.GetLongLength(1); col++)
            {
                if (arr[wkRowCount, col] != OTHER_CELL)
                {
                    lstCells.Add(arr[wkRowCount, col]);
                }
            }

            // Extra cells add their Location and shapes their names, in the same order
            // GetSheetContentByData appends their values to each data row.
            foreach (var cell in lstEtcDataCell)
            {
                lstCells.Add(cell.Location);
            }

            foreach (var shp in lstShp)
            {
                lstCells.Add(shp);
            }

            return lstCells;
        }

        /// <summary>
        /// データを取得する
        /// </summary>
        private List<List<string>> GetSheetContentByData(object sheet, global::ExcelLibrary.Range dataCells, List<global::ExcelLibrary.Cell> lstEtcDataCell, List<string> lstShp)
        {
            var dataRow1 = dataCells.StartRow;
            var dataCol1 = dataCells.StartCol;
            var dataCol2 = dataCells.EndCol;
            var lstArrCell = new List<List<string>>();

            string[,] arrData = null;
            var lstShpText = new List<string>();
            var row = dataRow1;

            using (var pool = new global::ExcelLibrary.ComAutoReleasePool())
            {
                var cells = Property(pool, sheet, "Cells");
                // The last used cell sets the upper row bound and the array size; a last row above
                // the first data row gives no rows.
                var lastCell = Method(pool, cells, "SpecialCells", (int)global::ExcelLibrary.ExcelConst.SpecialCells.xlCellTypeLastCell, Type.Missing);
                var dataRow2 = (int)Property(pool, lastCell, "Row");

                var dataRowCount = Math.Max(dataRow2 - dataRow1 + 1, 0);
                var dataColCount = dataCol2 - dataCol1 + 1;
                arrData = new string[dataRowCount, dataColCount];

                // wkDataRowCount is the array row for the current sheet row; flg turns false at
                // the first row whose first data column is empty, ending the scan.
                var wkDataRowCount = 0;
                var flg = true;
                while (row <= dataRow2 && flg)
                {
                    var col = dataCol1;
                    var arrCol = 0;
                    // wkColCount counts down through the columns of the current horizontal merge;
                    // at 0 the next cell starts a new group, and flgCol marks that group's first
                    // column.
                    var wkColCount = 0;
                    var flgCol = true;
                    while (col <= dataCol2)
                    {
                        var rowSpan = 0;
                        string str = null;
                        using (var pool2 = new global::ExcelLibrary.ComAutoReleasePool())
                        {
                            var cell = Property(pool2, cells, "Item", row, col);
                            var mergeArea = Property(pool2, cell, "MergeArea");
                            str = (string)Property(pool2, cell, "Text");
                            str = str.Replace("\r", "").Replace("\n", "");
                            str = str.Replace(",", "%CMA%");
                            str = str.Replace("\t", "%TAB%");
                            var mergeRows = Property(pool2, mergeArea, "Rows");
                            var lineCount = (int)Property(pool2, mergeRows, "Count");
                            if (wkColCount == 0)
                            {
                                flgCol = true;
                                var mergeColumns = Property(pool2, mergeArea, "Columns");
                                wkColCount = (int)Property(pool2, mergeColumns, "Count");
                            }
                            rowSpan = lineCount;
                        }

                        // Only the first column of a merge group keeps an empty text; later empty
                        // columns of the group become OTHER_CELL and are dropped. E.g. A and B
                        // merged with text "x": A stores "x" and B stores OTHER_CELL, giving one
                        // field. A slot already filled by a vertical merge above is kept.
                        if (string.IsNullOrEmpty(arrData[wkDataRowCount, arrCol]))
                        {
                            if (str == "" && !flgCol)
                            {
                                arrData[wkDataRowCount, arrCol] = OTHER_CELL;
                            }
                            else
                            {
                                arrData[wkDataRowCount, arrCol] = str;
                                flgCol = false;
                            }
                        }
                        else
                        {
                            flgCol = false;
                        }

                        // 現在行 + rowSpan が対象シートの最終行より大きい場合は改ページ終了と判定する
                        if (row - 1 + rowSpan <= dataRow2)
                        {
                            // A cell merged over rowSpan rows copies its non-empty text into the
                            // next rowSpan-1 array rows only when the merge ends within the last
                            // used row, which keeps each index inside arrData; at array row 0 with
                            // rowSpan 3, rows 1 and 2 get the text.
                            for (var wkRow = wkDataRowCount + 1; wkRow < wkDataRowCount + rowSpan; wkRow++)
                            {
                                if (str != "")
                                {
                                    arrData[wkRow, arrCol] = str;
                                }
                            }
                        }

                        //　対象シートのa3のデータが見えなくなったら抜ける　Start
                        if (col == dataCol1)
                        {
                            // An empty first column not filled from a merge above ends the data;
                            // this row is not counted, because row and wkDataRowCount advance only
                            // while flg stays true.
                            if (arrData[wkDataRowCount, arrCol] == "")
                            {
                                flg = false;
                                wkColCount = 0;
                                break;
                                //(wkRow - 1 + rowSpan個  すると、未入力行が現れた時に typemismatchエラーになるからbreak  )
                            }
                        }
                        //　対象シートのa3のデータが見えなくなったら抜ける　End
                        wkColCount--;
                        col++;
                        arrCol++;
                    }

                    if (flg)
                    {
                        row++;
                        wkDataRowCount++;
                    }
                }

                // Each extra cell's text is stored back into the caller's Cell object and then
                // appended to every data row, so all rows carry the same values.
                foreach (var cell in lstEtcDataCell)
                {
                    using (var pool2 = new global::ExcelLibrary.ComAutoReleasePool())
                    {
                        var cell2 = Property(pool2, cells, "Item", cell.Row, cell.Col);
                        Property(pool2, cell2, "MergeArea");
                        var str = (string)Property(pool2, cell2, "Text");
                        str = str.Replace("\r", "").Replace("\n", "");
                        str = str.Replace(",", "%CMA%");
                        str = str.Replace("\t", "%TAB%");
                        cell.Value = str;
                    }
                }

                // SHP
                for (var shpNo = 0; shpNo < lstShp.Count; shpNo++)
                {
                    var shpStr = lstShp[shpNo];
                    using (var pool2 = new global::ExcelLibrary.ComAutoReleasePool())
                    {
                        // Shapes are looked up by name; a name missing from the sheet makes the
                        // COM call fail, and ReadBook reports it as an invalid data row.
                        var shapes = Property(pool2, sheet, "Shapes");
                        var shape = Method(pool2, shapes, "Item", shpStr);
                        var textFrame = Property(pool2, shape, "TextFrame");
                        var characters = Method(pool2, textFrame, "Characters", 0, 200);
                        var text = Property(pool2, characters, "Text");
                        // The text goes to its own list, so the names stay for the next sheet.
                        lstShpText.Add(text.ToString());
                    }
                }
            }

            // row - dataRow1 is the number of rows accepted before the scan stopped, so unused
            // array rows are not emitted; each row is its non-OTHER_CELL fields, then the extra
            // cell values, then the shape texts.
            for (var lineNo = 0; lineNo < row - dataRow1; lineNo++)
            {
                var lineCells = new List<string>();
                for (var col = 0; col < arrData.GetLongLength(1); col++)
                {
                    if (arrData[lineNo, col] != OTHER_CELL)
                    {
                        lineCells.Add(arrData[lineNo, col]);
                    }
                }

                foreach (var cell in lstEtcDataCell)
                {
                    lineCells.Add(cell.Value);
                }

                foreach (var shp in lstShpText)
                {
                    lineCells.Add(shp);
                }

                lstArrCell.Add(lineCells);
            }

            return lstArrCell;
        }
    }
}
