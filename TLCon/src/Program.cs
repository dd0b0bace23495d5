/*
 * Fills a text template from tabular input and sends the result to a file or to the clipboard.
 * Main reads switches given in name/value pairs and checks them. It picks file mode (0) when -out
 * is given and clipboard mode (1) when it is not, then hands off to CsvToOutFile. A plain input
 * file is read as lines. A spreadsheet input needs a settings file from conf/xlsconf: SetExcelConf
 * loads it into static fields, and IsErrXls checks those fields and turns them into cell positions
 * before the workbook is read sheet by sheet. Each set of lines then reaches Make, which converts
 * it with CSVAnalysis and renders the template with OneOutCreateScript.
 */
using FileUtil;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using ObnoNo;
using ObnoNo.ExcelLibrary;
using ExcelLibrary;

namespace TLCon
{
    class Program
    {
        /// <summary>
        /// Folder prefix added to every -xlsconf name. It is stripped again when the name is
        /// echoed, so the console shows only the bare name.
        /// </summary>
        private const string PATH_CONF_EXCELCONF = "conf/xlsconf/";
        /// <summary>
        /// Shared reader and writer for the settings file, template, plain input and file output; a
        /// null list from OpenFile is treated everywhere as a missing file.
        /// </summary>
        private static FileIO io = new FileIO();
        /// <summary>
        /// Spreadsheet settings written by SetExcelConf and read by IsErrXls and CsvToOutFile;
        /// being static, they hold whatever the last SetExcelConf call left.
        /// </summary>
        private static bool rdoSheetPtnAll;
        private static bool rdoSheetPtnSelect;
        /// <summary>
        /// Extension used for per-sheet output names when all sheets are processed; IsErrXls
        /// rejects a value starting with a period.
        /// </summary>
        private static string txtKakutyoshi;
        private static string txtSheetName;
        private static string txtTitleStart;
        private static string txtTitleEnd;
        /// <summary>
        /// Gives two title rows to ReadBook only when the title range also spans more than one row.
        /// </summary>
        private static bool chkTitleTwo;
        private static string txtDataStart;
        /// <summary>
        /// Comma-separated list of extra cells, parsed into Cell objects by IsErrXls.
        /// </summary>
        private static string txtEtc;
        /// <summary>
        /// Comma-separated list of shape names; only the 11-line settings format sets it, the
        /// 9-line form leaves it empty.
        /// </summary>
        private static string txtShp;
        /// <summary>
        /// Passed unchanged to ReadBook; only the 11-line settings format sets it, otherwise it
        /// stays false.
        /// </summary>
        private static bool isDataRowBase;

        /// <summary>
        /// System.Windows.Forms.Clipboard, used by clipboard mode in Make, needs a single-threaded
        /// apartment thread.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Switches come as name/value pairs, so apart from the help cases only an even number
            // of arguments is accepted.
            if (args.Length == 0)
            {
                PrintHelp();
                return;
            }
            else if (args.Length == 1)
            {
                string arg = args[0];
                // A lone help switch prints usage; any other single argument is an error.
                if (arg == "?" || arg == "/?" || arg == "-?")
                {
                    PrintHelp();
                }
                else
                {
                    Console.WriteLine("パラメータの数が正しくありません。");
                    Console.WriteLine("エラー：処理を完了できませんでした。");
                    Console.WriteLine("パラメータ不正による終了。");
                }
                return;
            }
            else if (args.Length % 2 == 1)
            {
                Console.WriteLine("パラメータの数が正しくありません。");
                Console.WriteLine("エラー：処理を完了できませんでした。");
                Console.WriteLine("パラメータ不正による終了。");
                return;
            }

            // An empty string means "not given"; all later checks compare against "" rather than
            // null.
            string strIn     = "";
            string strTpl    = "";
            string strOut    = "";
            string strEnc    = "";
            string strConfig = "";
            bool isErr = false;

            // Walks the pairs: with 6 arguments i is 5 and x takes 0, 2 and 4, so args[x + 1] is
            // always in range. Names match case-insensitively; values are kept as given.
            for (int i = args.Length - 1, x = 0; x < i; x += 2)
            {
                string strArg = args[x].ToLower();
                if (strArg == "-in")
                    strIn     = args[x + 1];
                else if (strArg == "-tpl")
                    strTpl    = args[x + 1];
                else if (strArg == "-out")
                    strOut    = args[x + 1];
                else if (strArg == "-enc")
                    strEnc    = args[x + 1];
                else if (strArg == "-xlsconf")
                    strConfig = args[x + 1];
                else
                {
                    // An unknown switch is reported but the loop goes on, so every bad name is
                    // listed before the run stops.
                    Console.WriteLine("パラメータが正しくありません。誤ったパラメータ：" + strArg);
                    isErr = true;
                }
            }

            // Empty is allowed and is later shown as the default, Shift-JIS.
            if (strEnc != "" && strEnc != "sjis" && strEnc != "utf8" && strEnc != "unicode")
            {
                Console.WriteLine("-enc エンコードの値が正しくありません：" + strEnc);
                isErr = true;
            }

            if (isErr)
            {
                Console.WriteLine("エラー：処理を完了できませんでした。");
                Console.WriteLine("パラメータ不正による終了。");
                return;
            }

            int mode = 0;
            // Giving -out selects file mode; leaving it out selects clipboard mode.
            if (strOut != "")
            {
                Console.WriteLine("□単一ファイルの場合で実行します。");
                if (strIn == "")
                {
                    Console.WriteLine("-in 読み込みファイルパスが指定されていません。");
                    isErr = true;
                }
                if (strTpl == "")
                {
                    Console.WriteLine("-tpl テンプレートファイルパスが指定されていません。");
                    isErr = true;
                }

                // Only an existing spreadsheet input triggers the settings checks; a missing input
                // passes this step and is reported when the file is opened later.
                if (strIn != "" && File.Exists(strIn))
                {
                    FileInfo f = new FileInfo(strIn);
                    if (IsExcelFile(f))
                    {
                        if (strConfig == "")
                        {
                            Console.WriteLine("\n-xlsconf ファイルがxls,xlsxの場合の設定のファイル名が指定されていません。");
                            Console.WriteLine("conf/xlsconf内のファイル名を指定してください。");
                            isErr = true;
                        }
                        else
                        {
                            // The config name is resolved against conf/xlsconf/ relative to the
                            // working directory, so the tool must be started from the folder that
                            // holds conf. For example, "一覧.xls.txt" becomes
                            // "conf/xlsconf/一覧.xls.txt".
                            strConfig = PATH_CONF_EXCELCONF + strConfig;
                            if (!File.Exists(strConfig))
                            {
                                Console.WriteLine("-xlsconfは、conf/xlsconf内のファイル名を指定してください。");
                                isErr = true;
                            }
                        }
                    }
                }

                if (isErr)
                {
                    Console.WriteLine("エラー：処理を完了できませんでした。");
                    Console.WriteLine("パラメータ不正による終了。");
                    return;
                }

                // Mode 0 makes Make write through io.WriteFile with the chosen encoding.
                mode = 0;
                Console.WriteLine("-in 読み込みファイルパス･･･" + strIn);
                Console.WriteLine("-tpl テンプレートファイルパス･･･" + strTpl);
                Console.WriteLine("-out 出力ファイルパス･･･" + strOut);
                Console.WriteLine("-enc エンコード･･･" + ((strEnc == "") ? "デフォルト（sjis）" : strEnc));
                if (strConfig != "")
                {
                    // Replace removes the folder prefix so only the name inside conf/xlsconf is
                    // printed.
                    Console.WriteLine("-xlsconf conf/xlsconf内のファイル名…" + strConfig.Replace(PATH_CONF_EXCELCONF,""));
                }

            }
            else
            {
                if (strIn == "")
                {
                    Console.WriteLine("-in 読み込みファイルパスが指定されていません。");
                    isErr = true;
                }
                if (strTpl == "")
                {
                    Console.WriteLine("-tpl テンプレートファイルパスが指定されていません。");
                    isErr = true;
                }

                if (isErr)
                {
                    Console.WriteLine("エラー：処理を完了できませんでした。");
                    Console.WriteLine("パラメータ不正による終了。");
                    return;
                }

                // Mode 1 makes Make put the rendered text on the clipboard; the encoding is not
                // used in this mode.
                mode = 1;
                Console.WriteLine("□クリップボードの場合で実行します。");
                Console.WriteLine("-in 読み込みファイルパス･･･" + strIn);
                Console.WriteLine("-tpl テンプレートファイルパス･･･" + strTpl);
                if (strConfig != "")
                {
                    // Prefixed the same way as in file mode so CsvToOutFile opens it from
                    // conf/xlsconf.
                    strConfig = PATH_CONF_EXCELCONF + strConfig;
                    Console.WriteLine("-xlsconf conf/xlsconf内のファイル名…" + strConfig.Replace(PATH_CONF_EXCELCONF, ""));
                }

            }
            // CsvToOutFile reads these values back by position, so the order input, template,
            // output, encoding, settings must be kept.
            CsvToOutFile(mode, strIn, strTpl, strOut, strEnc, strConfig);
        }

        /// <summary>
        /// Prints usage for both output modes, the allowed encodings and the -xlsconf rule, and
        /// changes no state.
        /// </summary>
        private static void PrintHelp()
        {
            Console.WriteLine("□パラメータ（ファイルへ出力する場合）");
            Console.WriteLine("-in 読み込みファイルパス（必須）");
            Console.WriteLine("-tpl テンプレートファイルパス（必須）");
            Console.WriteLine("-out 出力ファイルパス（必須）");
            Console.WriteLine("-enc エンコード（指定しない場合はsjis（Shift-JIS））");
            Console.WriteLine("例：tl.exe -in c:\\一覧.csv -tpl VOTmple.txt -out FormVO.java");
            Console.WriteLine("");
            Console.WriteLine("□パラメータ（クリップボードへ出力する場合）");
            Console.WriteLine("-in 読み込みファイルパス（必須）");
            Console.WriteLine("-tpl テンプレートファイルパス（必須）");
            Console.WriteLine("例：tl.exe -in c:\\一覧.csv -tpl VOTmple.txt");
            Console.WriteLine("");
            Console.WriteLine("□in, tplで指定するファイルはエンコードをShift-JISにしてください。");
            Console.WriteLine("□encには以下のエンコードを指定できます。");
            Console.WriteLine("・sjis    ・utf8    ・unicode");
            Console.WriteLine("□inにxls,xlsxファイルを指定する場合は-xlsconfを指定する。");
            Console.WriteLine("　指定内容については、conf/xlsconf内のxls,xlsxの設定ファイル名を指定する。");
            Console.Write("　例：tl.exe -in c:\\一覧.xls -tpl VOTmple.txt -out FormVO.java -xlsconf 一覧.xls.txt");
        }

        /// <summary>
        /// The extension comparison ignores case, so a file ending in ".XLS" is a spreadsheet too.
        /// </summary>
        private static bool IsExcelFile(FileInfo f)
        {
            return f.Extension.ToLower() == ".xls" || f.Extension.ToLower() == ".xlsx";
        }

        /// <summary>
        /// Returns true when the cell text is invalid; on success the out parameters carry its row
        /// and column.
        /// </summary>
        private static bool IsErrCellStringFormat(string str, out int row, out int col)
        {
            return ExcelUtil.IsErrCellStringFormat(str, out row, out col);
        }

        /// <summary>
        /// Defaults are set first: single-sheet mode, empty texts and false flags. Only a settings
        /// file of exactly 9 or 11 lines replaces them; any other count, or null from OpenFile,
        /// keeps the defaults.
        /// </summary>
        private static void SetExcelConf(string txtXlsConf)
        {
            rdoSheetPtnAll = false;
            rdoSheetPtnSelect = true;
            txtKakutyoshi = "";
            txtSheetName = "";
            txtTitleStart = "";
            txtTitleEnd = "";
            chkTitleTwo = false;
            txtDataStart = "";
            txtEtc = "";
            txtShp = "";
            isDataRowBase = false;

            // Line order: 0 all-sheets flag, 1 single-sheet flag, 2 extension, 3 sheet name, 4
            // title start, 5 title end, 6 two-title-rows flag, 7 data start, 8 extra cells; the
            // 11-line form adds 9 shapes and 10 the data-row flag.
            List<string> lstXlsConf = io.OpenFile(txtXlsConf);
            // The 9-line form has no shape or data-row entries, so those two fields keep their
            // empty and false values.
            if (lstXlsConf != null && lstXlsConf.Count == 9)
            {
                try
                {
                    rdoSheetPtnAll = bool.Parse(lstXlsConf[0]);
                    rdoSheetPtnSelect = bool.Parse(lstXlsConf[1]);
                    txtKakutyoshi = lstXlsConf[2];
                    txtSheetName = lstXlsConf[3];
                    txtTitleStart = lstXlsConf[4];
                    txtTitleEnd = lstXlsConf[5];
                    chkTitleTwo = bool.Parse(lstXlsConf[6]);
                    txtDataStart = lstXlsConf[7];
                    txtEtc = lstXlsConf[8];
                    txtShp = "";
                    isDataRowBase = false;
                }
                catch (Exception)
                {
                    // bool.Parse throws on any flag line that is not true or false (in any case).
                    // Every field then returns to its default, discarding values already read.
                    rdoSheetPtnAll = false;
                    rdoSheetPtnSelect = true;
                    txtKakutyoshi = "";
                    txtSheetName = "";
                    txtTitleStart = "";
                    txtTitleEnd = "";
                    chkTitleTwo = false;
                    txtDataStart = "";
                    txtEtc = "";
                    txtShp = "";
                    isDataRowBase = false;
                }
            }
            // Only one of the two count checks can match, so at most one block runs.
            if (lstXlsConf != null && lstXlsConf.Count == 11)
            {
                try
                {
                    rdoSheetPtnAll = bool.Parse(lstXlsConf[0]);
                    rdoSheetPtnSelect = bool.Parse(lstXlsConf[1]);
                    txtKakutyoshi = lstXlsConf[2];
                    txtSheetName = lstXlsConf[3];
                    txtTitleStart = lstXlsConf[4];
                    txtTitleEnd = lstXlsConf[5];
                    chkTitleTwo = bool.Parse(lstXlsConf[6]);
                    txtDataStart = lstXlsConf[7];
                    txtEtc = lstXlsConf[8];
                    txtShp = lstXlsConf[9];
                    isDataRowBase = bool.Parse(lstXlsConf[10]);
                }
                catch (Exception)
                {
                    rdoSheetPtnAll = false;
                    rdoSheetPtnSelect = true;
                    txtKakutyoshi = "";
                    txtSheetName = "";
                    txtTitleStart = "";
                    txtTitleEnd = "";
                    chkTitleTwo = false;
                    txtDataStart = "";
                    txtEtc = "";
                    txtShp = "";
                    isDataRowBase = false;
                }
            }
        }

        /// <summary>
        /// Returns true at the first problem, after printing one message, and false when all
        /// settings are usable. Every out value is assigned first so early returns leave them
        /// defined; positions not yet parsed stay 0.
        /// </summary>
        private static bool IsErrXls(FileInfo f, string outFile,
            out int titleStartRow, out int titleStartCol, out int titleEndRow, out int titleEndCol,
            out int dataStartRow, out int dataStartCol, out List<Cell> lstEtcCell, out List<string> lstShp)
        {
            titleStartRow = 0; titleStartCol = 0; titleEndRow = 0; titleEndCol = 0;
            dataStartRow = 0; dataStartCol = 0;
            lstEtcCell = new List<Cell>();
            lstShp = new List<string>();
            if (!f.Exists)
            {
                Console.WriteLine("CSVファイル（Excelファイル）が存在しません。");
                return true;
            }
            if (rdoSheetPtnAll)
            {
                // All-sheets mode writes one file per sheet into the -out folder, so clipboard
                // mode, where the output is empty, is refused here.
                if (outFile == "")
                {
                    Console.WriteLine("出力先をファイルにしてください。");
                    return true;
                }

                if (txtKakutyoshi == "")
                {
                    Console.WriteLine("拡張子を入力してください。");
                    return true;
                }

                // The empty case has already returned, so Substring always has a character to
                // read; a leading period is refused because one is inserted when file names are
                // built.
                if (txtKakutyoshi.Substring(0, 1) == ".")
                {
                    Console.WriteLine("拡張子の先頭一文字目にピリオドを入力する必要はありません。");
                    return true;
                }
            }
            else
            {
                if (txtSheetName == "")
                {
                    Console.WriteLine("シート名を入力してください。");
                    return true;
                }
            }

            // These three cells are required in both sheet modes.
            if (txtTitleStart == "")
            {
                Console.WriteLine("タイトル行開始セルを入力してください");
                return true;
            }

            if (txtTitleEnd == "")
            {
                Console.WriteLine("タイトル行終了セルを入力してください");
                return true;
            }

            if (txtDataStart == "")
            {
                Console.WriteLine("データ行開始セルを入力してください");
                return true;
            }

            // Each parse fills its matching row and column; later cells are parsed only if the
            // earlier ones passed.
            if (IsErrCellStringFormat(txtTitleStart, out titleStartRow, out titleStartCol))
            {
                Console.WriteLine("タイトル行開始セルが正しくありません。");
                return true;
            }

            if (IsErrCellStringFormat(txtTitleEnd, out titleEndRow, out titleEndCol))
            {
                Console.WriteLine("タイトル行終了セルが正しくありません。");
                return true;
            }

            if (IsErrCellStringFormat(txtDataStart, out dataStartRow, out dataStartCol))
            {
                Console.WriteLine("データ行開始セルが正しくありません。");
                return true;
            }

            // その他データのチェック
            if (!String.IsNullOrEmpty(txtEtc))
            {
                string[] arrStrEtc = txtEtc.Split(',');
                int _row;
                int _col;

                // Blank entries from stray or trailing commas are skipped. The first invalid entry
                // stops the check, and each valid one becomes a Cell holding its row, column and
                // the trimmed text as Location.
                foreach (string str in arrStrEtc)
                {
                    string trimStr = str.Trim();
                    if (trimStr == "")
                    {
                        continue;
                    }

                    if (IsErrCellStringFormat(trimStr, out _row, out _col))
                    {
                        Console.WriteLine("その他データセルが正しくありません。（" + trimStr + "）");
                        return true;
                    }
                    Cell c = new Cell();
                    c.Row = _row;
                    c.Col = _col;
                    c.Location = trimStr;
                    lstEtcCell.Add(c);
                }
            }

            // シェイプのチェック
            if (!String.IsNullOrEmpty(txtShp))
            {
                // Shape names are only trimmed, with blanks dropped, and not parsed: " Box1,
                // ,Box2," yields Box1 and Box2.
                string[] arrStrShp = txtShp.Split(',');
                foreach (string str in arrStrShp)
                {
                    string trimStr = str.Trim();
                    if (trimStr == "")
                    {
                        continue;
                    }

                    lstShp.Add(trimStr);
                }
            }

            return false;
        }

        /// <summary>
        /// A non-empty settings name selects the spreadsheet path; otherwise the input and template
        /// are read as plain lines. Both paths end in Make.
        /// </summary>
        private static void CsvToOutFile(int mode, params string[] args)
        {
            string strIn = args[0];
            string strTpl = args[1];
            string strOut = args[2];
            string enc = args[3];
            string xlsconf = args[4];

            if (xlsconf != "")
            {
                // Excelファイルの場合
                FileInfo file = new FileInfo(strIn);
                strIn = file.FullName;
                // Must run before IsErrXls, which checks the static fields it sets.
                SetExcelConf(xlsconf);
                int titleStartRow;
                int titleStartCol;
                int titleEndRow;
                int titleEndCol;
                int dataStartRow;
                int dataStartCol;
                List<Cell> lstEtcCell = null;
                List<string> lstShp = null;
                Console.WriteLine(xlsconf + "ファイル チェック開始。");
                if (IsErrXls(file, strOut, out titleStartRow, out titleStartCol, out titleEndRow, out titleEndCol,
                                out dataStartRow, out dataStartCol, out lstEtcCell, out lstShp))
                {
                    Console.WriteLine("エラー：処理を完了できませんでした。");
                    return;
                }
                Console.WriteLine(xlsconf + "ファイル チェック完了。");
                ObnoNo.ExcelLibrary.ExcelByTL excelTL = new ObnoNo.ExcelLibrary.ExcelByTL();
                ExcelLibrary.Range _title = new ExcelLibrary.Range()
                {
                    StartRow = titleStartRow,
                    StartCol = titleStartCol,
                    EndRow = titleEndRow,
                    EndCol = titleEndCol,
                };
                // The data range starts at the configured cell and ends in the title's last
                // column; EndRow 0 is passed to ReadBook as is.
                ExcelLibrary.Range _data = new ExcelLibrary.Range()
                {
                    StartRow = dataStartRow,
                    StartCol = dataStartCol,
                    EndRow = 0,
                    EndCol = _title.EndCol,
                };
                // "\\all" is the text \all, sent in place of a sheet name when every sheet is
                // wanted. Two title rows are used only when the flag is set and the title spans
                // rows. Title rows 3 to 4 give 2; start and end both on row 3 give 1, even with
                // the flag set.
                List<ExcelLibrary.Sheet> sheets = excelTL.ReadBook(strIn, rdoSheetPtnAll ? "\\all" : txtSheetName, _title, chkTitleTwo && titleStartRow < titleEndRow ? 2 : 1, _data, lstEtcCell, lstShp, isDataRowBase);
                if (sheets.Count == 0)
                {
                    Console.WriteLine("指定されたシート名は存在しません。");
                    return;
                }

                string outTxtPath = null;
                // In all-sheets mode -out names a folder that must already exist; in single-sheet
                // mode outTxtPath stays null and -out remains a file path.
                if (rdoSheetPtnAll)
                {
                    if (!Directory.Exists(strOut))
                    {
                        Console.WriteLine("指定されたフォルダ名は存在しません。");
                        return;
                    }
                    outTxtPath = strOut;
                }

                // テンプレートファイルデータ取得
                List<string> lstLineTpl = io.OpenFile(strTpl);
                List<string> lstLineRep = null;
                if (lstLineTpl == null)
                {
                    Console.WriteLine("テンプレートファイルが存在しません。");
                    Console.WriteLine("エラー：処理を完了できませんでした。");
                    Console.WriteLine("読み込みファイルが存在しないため終了。");
                    return;
                }

                bool result = true;
                // Each sheet gets its own list of tab-joined lines and its own Make call. The loop
                // stops at the first sheet whose Make fails, so later sheets are not written.
                foreach (Sheet wkSheet in sheets)
                {
                    lstLineRep = new List<string>();
                    foreach (List<string> lstLine in wkSheet.cells)
                    {
                        StringBuilder tmpSb = new StringBuilder();
                        foreach (string strData in lstLine)
                        {
                            tmpSb.Append(strData).Append("\t");
                        }
                        // Every cell is followed by a tab and the last tab is then removed: cells
                        // "id" and "name" give "id\tname".
                        lstLineRep.Add(tmpSb.Remove(tmpSb.Length - 1, 1).ToString());
                    }
                    if (rdoSheetPtnAll)
                    {
                        // The name is built as folder, backslash, sheet name, period, extension:
                        // folder out, sheet Users and extension java give out\Users.java.
                        result = Make(mode, enc, lstLineTpl, lstLineRep, outTxtPath + @"\" + wkSheet.name + "." + txtKakutyoshi, wkSheet.name);
                    }
                    else
                    {
                        // In single-sheet mode every returned sheet is written to the same -out
                        // value, which is empty in clipboard mode.
                        result = Make(mode, enc, lstLineTpl, lstLineRep, strOut, wkSheet.name);
                    }

                    if (!result)
                    {
                        return;
                    }
                }
            }
            else
            {
                // ファイル読み込み
                List<string> lstLineRep = io.OpenFile(strIn);
                List<string> lstLineTpl = io.OpenFile(strTpl);
                if (lstLineRep == null)
                {
                    Console.WriteLine("CSVファイルが存在しません。");
                }
                if (lstLineTpl == null)
                {
                    Console.WriteLine("テンプレートファイルが存在しません。");
                }

                if (lstLineTpl == null || lstLineRep == null)
                {
                    Console.WriteLine("エラー：処理を完了できませんでした。");
                    Console.WriteLine("読み込みファイルが存在しないため終了。");
                    return;
                }
                // strOut becomes fileName and sheetname stays null, so messages name no sheet; in
                // clipboard mode strOut is empty and no output path is printed. The returned
                // result is not used.
                Make(mode, enc, lstLineTpl, lstLineRep, strOut);
            }
        }

        /// <summary>
        /// Converts one set of lines and renders the template with it. Returns false, after
        /// printing a message, when a step throws.
        /// </summary>
        private static bool Make(int mode, string enc, List<string> lstLineTpl, List<string> lstLineRep, string fileName = null, string sheetname = null)
        {
            bool result = true;
            // CSVAnalysis
            CSVAnalysis csvAna = new CSVAnalysis(lstLineRep);

            try
            {
                // プレースホルダと置換要素を分離
                List<ReplaceValue> lstReplaceGuruGuru = csvAna.Convert();

                // TL解析
                if (sheetname == null)
                {
                    Console.WriteLine("変換開始");
                }
                else
                {
                    Console.WriteLine("変換開始（シート名：" + sheetname + "）");
                }
                // Both modes build the same OneOutCreateScript and differ only in where the text
                // goes. Any other mode value renders nothing but still prints the finish message.
                switch (mode)
                {
                    case 0:
                        ObnoNo.TLAnalysis.OneOutCreateScript out0 = new ObnoNo.TLAnalysis.OneOutCreateScript(lstReplaceGuruGuru, lstLineTpl);
                        io.WriteFile(fileName, out0.Make(), enc);
                        break;
                    case 1:
                        ObnoNo.TLAnalysis.OneOutCreateScript out1 = new ObnoNo.TLAnalysis.OneOutCreateScript(lstReplaceGuruGuru, lstLineTpl);
                        System.Windows.Forms.Clipboard.SetText(out1.Make());
                        break;
                }
                Console.WriteLine("変換終了");
                // Clipboard runs pass a null or empty file name, so no path is printed for them.
                if (!string.IsNullOrEmpty(fileName))
                {
                    Console.WriteLine("出力パス：" + (new FileInfo(fileName)).FullName);
                }
            }
            catch (CSVAnalysisException csvAnaEx)
            {
                StringBuilder strErr = new StringBuilder("エラー：処理を完了できませんでした。");
                strErr.Append("\r\n").Append(csvAnaEx.Message);
                Console.WriteLine(strErr.ToString());
                result = false;
            }
            catch (System.UnauthorizedAccessException)
            {
                // Raised when the output location may not be written; the message shows the full
                // path that was tried.
                StringBuilder strErr = new StringBuilder("エラー：処理を完了できませんでした。");
                strErr.Append("\r\nファイルを出力することができませんでした。");
                strErr.Append("\r\n出力パス：" + new FileInfo(fileName).FullName);
                Console.WriteLine(strErr);
                result = false;
            }
            catch (Exception)
            {
                StringBuilder strErr = new StringBuilder("エラー：処理を完了できませんでした。");
                // When getWkLineNo is positive, the failure is reported against that input line,
                // plus the sheet name when one was given; otherwise the message blames the
                // template.
                if (csvAna.getWkLineNo > 0)
                {
                    strErr.Append("\r\n・CSVファイルが正しくありません。"
                                    + csvAna.getWkLineNo + "行目"
                                    + (sheetname != null ? "\r\n　シート名：" + sheetname : ""));
                }
                else
                {
                    strErr.Append("\r\nテンプレートファイルが正しくありません。");
                }
                Console.WriteLine(strErr.ToString());
                result = false;
            }
            return result;
        }
    }
}
