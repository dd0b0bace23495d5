/*
 * Drives an installed Excel through late-bound COM calls, to report its version and to read sheet
 * cells as displayed text. Every COM access goes through Method, Property or CreateObject, which
 * call members by name through reflection and register each returned object with the
 * ComAutoReleasePool passed in. ReadBook opens a workbook, selects sheets by exact name or by the
 * \\all marker, and passes each one to GetSheetContent. GetSheetContent walks from a start cell to
 * the last used cell and steps over merged areas. Both public methods call Quit on the application
 * in a finally block and turn reflection failures into ExcelLibraryException.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ExcelLibrary
{
    public class ExcelBase
    {
        /// <summary>
        /// Excelのバージョンを取得する
        /// </summary>
        /// <returns>Excelのバージョン</returns>
        public virtual string GetVersion()
        {
            string version = "";

            using (ComAutoReleasePool cp = new ComAutoReleasePool())
            {
                // CreateObject returns null when no type can be found for the ProgID, and that
                // case becomes a library exception before any property is read.
                object excelApp = CreateObject(cp, "Excel.Application");
                if (excelApp == null)
                {
                    throw new ExcelLibraryException("Excelがインストールされていません。");
                }
                try
                {
                    // Version arrives as a string, and only the three values checked here get a
                    // year label. For example, "15.0" yields "other(Version:15.0)".
                    string ver = (string)Property(cp, excelApp, "Version");
                    if ("11.0".Equals(ver))
                    {
                        version = "2003";
                    }
                    else if ("12.0".Equals(ver))
                    {
                        version = "2007";
                    }
                    else if ("14.0".Equals(ver))
                    {
                        version = "2010";
                    }
                    else
                    {
                        version = "other(Version:" + ver + ")";
                    }
                }
                catch (TargetInvocationException e)
                {
                    throw new ExcelLibraryException(e, "Excel読み込み中に異常終了しました");
                }
                finally
                {
                    if (excelApp != null)
                    {
                        // Quit runs even when reading the version failed, so the Excel instance
                        // started above is told to close.
                        Method(cp, excelApp, "Quit");
                    }
                }
            }
            return version;
        }


        /// <summary>
        /// Excel上のデータを読み込む
        /// </summary>
        /// <param name="path">読み込み対象Excelファイルパス</param>
        /// <param name="sheetName">読み込み対象シート名</param>
        /// <returns>シート上のデータ</returns>
        public virtual List<List<List<string>>> ReadBook(string path, string sheetName, string startRow, string startCol)
        {
            // Holds one entry per matching sheet, each a list of rows, each row a list of cell
            // texts. It stays empty if no sheet name matches.
            List<List<List<string>>> sheetConts = new List<List<List<string>>>();

            using (ComAutoReleasePool cp = new ComAutoReleasePool())
            {
                // Declared outside the try so the finally block can tell whether the application
                // was started.
                object excelApp = null;
                try
                {

                    object[] paras = null;
                    excelApp = CreateObject(cp, "Excel.Application");

                    if (excelApp == null)
                    {
                        throw new ExcelLibraryException("Excelがインストールされていません。");
                    }

                    object books = Property(cp, excelApp, "Workbooks");

                    // Workbooks.Open takes 15 arguments here: the path first and Type.Missing for
                    // the other 14, so Excel uses its defaults for every optional parameter.
                    paras = new object[15];
                    paras[0] = path;
                    for (int i = 1; i < 15; i++)
                    {
                        paras[i] = Type.Missing;
                    }

                    object book = Method(cp, books, "Open", paras);
                    object sheets = Property(cp, book, "Sheets");
                    System.Collections.IEnumerable enms = (System.Collections.IEnumerable)sheets;
                    // The enumerator and each enumerated sheet do not come from Property or
                    // Method, so they are added to cp by hand.
                    cp.AddObject(enms);
                    string objShtName;
                    foreach (object sheet in enms)
                    {
                        cp.AddObject(sheet);
                        objShtName = (string)Property(cp, sheet, "name");
                        // The name match is exact and case-sensitive, while the \\all marker is
                        // compared after ToLower and selects every sheet. A null sheetName throws
                        // here, and the general catch below wraps it.
                        if (objShtName == sheetName || sheetName.ToLower() == "\\all")
                        {
                            // startRow and startCol are parsed for each matching sheet. Text that
                            // is not a number throws FormatException, which also ends up wrapped.
                            sheetConts.Add(this.GetSheetContent(sheet, int.Parse(startRow), int.Parse(startCol)));
                        }
                    }
                }
                catch (ExcelLibraryException)
                {
                    // Rethrows the library's own exceptions unchanged, so the "not installed"
                    // message is not wrapped again by the general catch.
                    throw;
                }
                catch (TargetInvocationException e)
                {
                    throw new ExcelLibraryException(e, "Excel読み込み中に異常終了しました");
                }
                catch (Exception e)
                {
                    throw new ExcelLibraryException(e, "Excel読み込み中に異常終了しました");
                }
                finally
                {
                    if (excelApp != null)
                    {
                        Method(cp, excelApp, "Quit");
                    }
                }
            }
            return sheetConts;
        }


        /// <summary>
        /// シート上の値を返す
        /// </summary>
        /// <param name="sheet">シート</param>
        /// <returns>シート上の値</returns>
        protected virtual List<List<string>> GetSheetContent(object sheet, int startRow, int startCol)
        {
            List<List<string>> sheetContent = new List<List<string>>();
            using (ComAutoReleasePool cp = new ComAutoReleasePool())
            {
                object cells = this.Property(cp, sheet, "Cells");

                int maxRow = 0;
                int maxCol = 0;
                // SpecialCells with xlCellTypeLastCell gives the last used cell. Its Row and
                // Column bound the walk, so the result covers startRow..maxRow by
                // startCol..maxCol.
                object range = Method(cp, cells, "SpecialCells",
                     (int)ExcelConst.SpecialCells.xlCellTypeLastCell, System.Type.Missing);

                maxRow = (int)Property(cp, range, "Row");
                maxCol = (int)Property(cp, range, "Column");

                // The row counter is advanced at the bottom by the tallest merge found in the row,
                // not by one.
                for (int row = startRow; row <= maxRow; )
                {
                    List<string> valueList = new List<string>();

                    int maxRowOfMerge = 0;
                    for (int col = startCol; col <= maxCol; )
                    {
                        int incCol = 0;
                        string value = null;

                        // A separate pool for each cell limits that cell's COM objects to this
                        // block, instead of collecting them for the whole sheet in cp.
                        using (ComAutoReleasePool cellPool = new ComAutoReleasePool())
                        {
                            object cell = Property(cellPool, cells, "Item", row, col);
                            object mergeRange = Property(cellPool, cell, "MergeArea");
                            // Text is the cell's displayed text, so number and date formats are
                            // applied to the value.
                            value = (string)Property(cellPool, cell, "Text");
                            object mergeRows = Property(cellPool, mergeRange, "Rows");
                            int rowCountOfMerge = (int)Property(cellPool, mergeRows, "Count");

                            /* 最も大きい結合行数を求める*/
                            if (maxRowOfMerge < rowCountOfMerge)
                            {
                                maxRowOfMerge = rowCountOfMerge;
                            }
                            object mergeCols = Property(cellPool, mergeRange, "Columns");
                            // The column step equals the merge width. A cell merged across 3
                            // columns adds one value and moves col by 3, and an unmerged cell
                            // moves it by 1.
                            incCol = (int)Property(cellPool, mergeCols, "Count");
                        }

                        valueList.Add(value);
                        col += incCol;
                    }
                    sheetContent.Add(valueList);
                    // Falls back to 1 so the loop always advances. For example, when startCol
                    // exceeds maxCol the inner loop never runs, and each row gets an empty list.
                    if (maxRowOfMerge < 1)
                    {
                        maxRowOfMerge = 1;
                    }
                    // If any cell in row 2 is merged over 3 rows, the next list read is row 5.
                    // Rows 3 and 4 are not read at all, including their cells outside that merge.
                    row += maxRowOfMerge;
                }
            }
            return sheetContent;
        }


        /// <summary>
        /// メソッドを実行する
        /// </summary>
        /// <param name="cp">管理コンテナ</param>
        /// <param name="obj">対象オブジェクト</param>
        /// <param name="name">メソッド名</param>
        /// <param name="para">メソッドのパラメータ</param>
        /// <returns>実行したメソッドの戻り値</returns>
        protected object Method(ComAutoReleasePool cp, object obj, string name, params object[] para)
        {
            // Late-bound call by name. para supplies positional arguments, and an exception thrown
            // by the invoked member surfaces as TargetInvocationException, which the public
            // methods wrap. The result is registered with cp whatever its type.
            object retObj = obj.GetType().InvokeMember(name, BindingFlags.InvokeMethod, null, obj, para);
            cp.AddObject(retObj);
            return retObj;
        }


        /// <summary>
        /// プロパティを取得する
        /// </summary>
        /// <param name="cp">管理コンテナ</param>
        /// <param name="obj">対象オブジェクト</param>
        /// <param name="name">プロパティ名</param>
        /// <param name="para">プロパティのパラメータ</param>
        /// <returns>取得した結果</returns>
        protected object Property(ComAutoReleasePool cp, object obj, string name, params object[] para)
        {
            // Works like Method but with GetProperty. Extra para values act as property indexes,
            // as in Cells.Item(row, col) in GetSheetContent.
            object retObj = obj.GetType().InvokeMember(name, BindingFlags.GetProperty, null, obj, para);
            cp.AddObject(retObj);

            return retObj;
        }


        /// <summary>
        /// COMを生成する
        /// </summary>
        /// <param name="cp">管理コンテナ</param>
        /// <param name="name">COM名</param>
        /// <returns>生成したCOM。未インストールの場合null。</returns>
        protected object CreateObject(ComAutoReleasePool cp, string name)
        {
            Type type;
            try
            {
                // This overload returns null for an unregistered ProgID, and the null check below
                // passes that on to the caller.
                type = Type.GetTypeFromProgID(name);
            }
            catch (NotImplementedException)
            {
                // MonoはProgIDからの型取得を実装していないので、VBランタイムに[ProgId]のクラスを探させる
                try
                {
                    object vbObj = Microsoft.VisualBasic.Interaction.CreateObject(name);
                    // Objects from both creation paths go through AddComObject, not AddObject.
                    cp.AddComObject(vbObj);
                    return vbObj;
                }
                catch (Exception)
                {
                    //見つからない場合は、インストールされていない場合と同じくnullを返す
                    return null;
                }
            }

            //インストールされていない場合は、nullを返す
            if(type == null)
            {
                return null;
            }

            // Activator starts the COM server for the resolved type.
            object obj = Activator.CreateInstance(type);
            cp.AddComObject(obj);
            return obj;
        }
    }
}
