/*
 * Drives a Windows Forms tool that fills a template file with rows taken from a delimited text
 * file or from cells of an Excel workbook, and writes the result to a file or to the clipboard.
 * The run button checks both paths and reads the template. A workbook is turned into tab-joined
 * lines through ExcelByTL, while any other file is read as lines. Both paths end in Make, which
 * parses the lines with CSVAnalysis and renders them with OneOutCreateScript. Two FilePathList
 * instances hold recent paths: they are loaded from conf/path when the form is built, pushed into
 * the combo boxes when a path is picked or focus leaves, and written back when the form closes.
 * Per-workbook Excel settings are saved under conf/xlsconf after a successful run and reloaded by
 * SetExcelConf whenever the input path text changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using FileUtil;
using ObnoNo;
using ObnoNo.TLAnalysis;
using ExcelLibrary;
using ObnoNo.ExcelLibrary;

namespace TLWin
{
    /// <summary>
    /// フォームクラス。
    /// </summary>
    public partial class Form1 : Form
    {
        /// <summary>
        /// Excelコンフィグファイルのパス
        /// </summary>
        private const string PATH_CONF_EXCELCONF = "conf/xlsconf/";

        /// <summary>
        /// パス一覧ファイルのパス
        /// </summary>
        private const string PATH_CONF_PATH = "conf/path/";

        /// <summary>
        /// 入力ファイルのパス
        /// </summary>
        private const string FILE_INFILE_LIST = "lst1.txt";

        /// <summary>
        /// テンプレートファイルのパス
        /// </summary>
        private const string FILE_TPLFILE_LIST = "lst2.txt";

        /// <summary>
        /// ファイル保存ダイアログ
        /// </summary>
        private SaveFileDialog sfd = new SaveFileDialog();

        /// <summary>
        /// フォルダ選択ダイアログ
        /// </summary>
        private FolderBrowserDialog folderBrowserDialog1 = new FolderBrowserDialog();

        /// <summary>
        /// ファイル操作
        /// </summary>
        private FileUtil.FileIO io = new FileIO();

        /// <summary>
        /// 入力ファイルのパス一覧
        /// </summary>
        private FilePathList lstTxtInputFilePath = new FilePathList();

        /// <summary>
        /// テンプレートファイルのパス一覧
        /// </summary>
        private FilePathList lstTxtTemplateFilePath = new FilePathList();


        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public Form1()
        {
            //
            // Windows フォーム デザイナ サポートに必要です。
            //
            InitializeComponent();

            // Make reuses this one dialog, so its FileName survives between runs and becomes the
            // suggested name for the next save.
            sfd.Filter = "すべてのファイル(*.*)|*.*";

            // Matches the designer default, where rdoSheetPtnSelect is checked: the extension box
            // is used only in all-sheets mode and the sheet name only in select mode.
            // rdoSheetPtnAll_CheckedChanged keeps this pairing from then on.
            this.txtKakutyoshi.Enabled = false;
            this.txtSheetName.Enabled = true;

            // パス一覧ファイルを取得する
            List<string> _lstInput = null;
            // The recent-path lists load from relative paths under conf/path. That makes them
            // depend on the current working directory, not the executable's folder.
            _lstInput = io.OpenFile(PATH_CONF_PATH + FILE_INFILE_LIST);
            this.lstTxtInputFilePath.AddFileNameRange(_lstInput);

            List<string> _lstTemplate = null;
            _lstTemplate = io.OpenFile(PATH_CONF_PATH + FILE_TPLFILE_LIST);
            this.lstTxtTemplateFilePath.AddFileNameRange(_lstTemplate);

            // コンボボックスへセット
            SetComboboxItemsByInputFile("");
            // Called with an empty path so that both drop-downs are filled from the lists just
            // loaded; later calls to the same helpers add real paths.
            SetComboboxItemsByTemplateFile("");
        }


        #region イベント

        /// <summary>
        /// フォームが閉じられたとき発生。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form1_FormClosed(object sender, FormClosedEventArgs e)
        {

            // CSVファイル、テンプレートファイルそれぞれにパスを追加し、フォームを閉じる際にリストと一覧ファイルを更新する。
            SetComboboxItemsByInputFile(this.txtInputFile.Text);
            // The paths still in the boxes are added before writing, so the last used paths reach
            // the saved lists even when no Leave event ran for them.
            SetComboboxItemsByTemplateFile(this.txtTemplateFile.Text);

            // 再度パスリストファイルを作成する
            io.WriteFile(PATH_CONF_PATH + FILE_INFILE_LIST, this.lstTxtInputFilePath.GetFilePathListKey());
            // Both lists are written from the same key sequence that fills the combo boxes, so the
            // next start reloads what the drop-downs showed.
            io.WriteFile(PATH_CONF_PATH + FILE_TPLFILE_LIST, this.lstTxtTemplateFilePath.GetFilePathListKey());
        }

        /// <summary>
        /// 実行ボタンがクリックされたとき発生。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRun_Click(object sender, EventArgs e)
        {
            // lstTemplate holds the template lines and lstInput holds the lines handed to Make;
            // for a workbook, lstInput is rebuilt once per sheet.
            List<string> lstTemplate = null;
            List<string> lstInput = null;
            // Stays true unless a Make call fails or its save dialog is cancelled. The completion
            // message and the per-workbook settings at the end are produced only while it is true.
            bool isCheckOk = true;

            try
            {

                // Disabled for the whole run. Every early return below still passes through
                // finally, which enables it again, so a failed check never leaves the button
                // greyed out.
                this.btnRun.Enabled = false;

                #region 入力チェック

                // ファイルパスチェック（入力ファイル）
                if (this.txtInputFile.Text == "")
                {

                    ErrorMessageBox("CSVファイルが指定されていません。");

                    // テキストボックスにフォーカスを合わせ、入力済みの値は選択状態にする
                    this.txtInputFile.SelectAll();
                    this.txtInputFile.Focus();
                    return;
                }

                // ファイルパスチェック（テンプレートファイル）
                if (this.txtTemplateFile.Text == "")
                {

                    ErrorMessageBox("テンプレートファイルが指定されていません。");

                    // テキストボックスにフォーカスを合わせ、入力済みの値は選択状態にする
                    this.txtTemplateFile.SelectAll();
                    this.txtTemplateFile.Focus();
                    return;
                }

                // ファイルチェック
                lstTemplate = io.OpenFile(this.txtTemplateFile.Text);

                // ファイル存在チェック
                if (lstTemplate == null)
                {
                    // A null result from OpenFile is taken to mean the template does not exist.
                    // The template is read before the input file, so this check runs for both
                    // kinds of input.
                    ErrorMessageBox("テンプレートファイルが存在しません。");

                    // テキストボックスにフォーカスを合わせ、入力済みの値は選択状態にする
                    this.txtTemplateFile.SelectAll();
                    this.txtTemplateFile.Focus();
                    return;
                }
                #endregion

                // Excel読み込み機能には、ExcelLibraryを使用している

                string inputFilePath = this.txtInputFile.Text;
                // The FileInfo is used here only to classify the path by its extension, and again
                // after the run to name the settings file; the input file itself is opened later.
                FileInfo f = new FileInfo(inputFilePath);

                #region Excel ファイルの場合

                // Only .xls and .xlsx take the workbook branch. Any other extension, including
                // none, is read as a text file through OpenFile.
                if (IsExcelFile(f))
                {

                    // 設定内容取得
                    int titleStartRow, titleStartCol, titleEndRow, titleEndCol, dataStartRow, dataStartCol;
                    // IsErrXls fills these from the text boxes: extra single cells and shape names
                    // for ReadBook. Each is an empty list when its box is blank.
                    List<Cell> lstEtcCell = null;
                    List<string> lstShp = null;

                    // When IsErrXls returns true it has already shown the message and focused the
                    // box at fault, so this only needs to stop.
                    if (IsErrXls(f, out titleStartRow, out titleStartCol, out titleEndRow, out titleEndCol, out dataStartRow, out dataStartCol, out lstEtcCell, out lstShp))
                    {
                        return;
                    }

                    // ExcelByTLクラスのインスタンス作成
                    ObnoNo.ExcelLibrary.ExcelByTL excelByTL = new ObnoNo.ExcelLibrary.ExcelByTL();

                    // タイトル行（開始セル～終了セル）
                    Range cellTitleS = new Range
                    {
                        StartRow = titleStartRow,
                        StartCol = titleStartCol,
                        EndRow = titleEndRow,
                        EndCol = titleEndCol
                    };

                    // データ行（開始セル）
                    Range cellDataS = new Range
                    {
                        StartRow = dataStartRow,
                        StartCol = dataStartCol,
                        EndRow = 0,
                        EndCol = cellTitleS.EndCol
                    };

                    // Excel取得
                    List<ExcelLibrary.Sheet> lstSheet = excelByTL.ReadBook(this.txtInputFile.Text
                                                                        , (this.rdoSheetPtnAll.Checked) ? "\\all" : this.txtSheetName.Text
                                                                        , cellTitleS
                                                                        , (this.chkTitleTwo.Checked && titleStartRow < titleEndRow) ? 2 : 1
                                                                        , cellDataS
                                                                        , lstEtcCell
                                                                        , lstShp
                                                                        , (this.chkDataRowBase.Checked)
                                                                        );
                    // シート名存在チェック
                    if (lstSheet.Count == 0)
                    {
                        // ReadBook was given "\\all" in all-sheets mode and the typed name
                        // otherwise. It asked for two title rows only when chkTitleTwo is checked
                        // and the title spans more than one row: C5..J6 gives 2, while C5..J5
                        // gives 1 even when checked. Its data columns end at the title's end
                        // column. An empty sheet list is reported as an unknown sheet name.
                        ErrorMessageBox("入力されたシート名は存在しません。");

                        // テキストボックスにフォーカスを合わせ、入力済みの値は選択状態にする
                        this.txtSheetName.SelectAll();
                        this.txtSheetName.Focus();
                        return;
                    }

                    // Stays null unless every sheet is saved to a file of its own; in that case it
                    // holds the chosen folder.
                    string savePath = null;

                    // Index 0 of cboOutSelect is file output and index 1 is clipboard. Only file
                    // output in all-sheets mode writes one file per sheet, so only then is a
                    // folder asked for. Cancelling ends the run with no message and no saved
                    // settings.
                    if (this.cboOutSelect.SelectedIndex == 0 && this.rdoSheetPtnAll.Checked)
                    {
                        // シート名ごとにファイル保存する場合には保存先フォルダが必要
                        this.folderBrowserDialog1.Description = "シート名を元にファイルを保存します";
                        if (this.folderBrowserDialog1.ShowDialog() != DialogResult.OK)
                        {
                            return;
                        }
                        savePath = folderBrowserDialog1.SelectedPath;
                    }

                    // 出力先情報（クリップボード）
                    StringBuilder sbExcelOut = new StringBuilder();


                    // 一行ごとのデータを作成（受渡形式に変換）
                    foreach (ExcelLibrary.Sheet sheet in lstSheet)
                    {
                        // A fresh list for each sheet, so each Make call sees only the rows of
                        // that sheet.
                        lstInput = new List<string>();

                        foreach (List<string> row in sheet.cells)
                        {

                            StringBuilder sbRowOut = new StringBuilder();

                            // 一行ごとのデータを作成（受渡形式に変換）
                            foreach (string str in row)
                            {
                                // The cells are joined with tabs into one line, which is the form
                                // in which workbook rows are handed to CSVAnalysis.
                                sbRowOut.Append(str).Append("\t");

                            }
                            // Drops the trailing tab. For example, cells "a" and "b" build
                            // "a\tb\t", and removing the last character leaves "a\tb".
                            lstInput.Add(sbRowOut.Remove(sbRowOut.Length - 1, 1).ToString());
                        }


                        // シートごとにファイル保存する場合実施する
                        if (this.rdoSheetPtnAll.Checked)
                        {

                            // In all-sheets mode each sheet is rendered separately, either to its
                            // own file or appended to sbExcelOut for the clipboard. In select mode
                            // the else branch passes sbExcelOut instead. Under file output Make
                            // ignores that builder and shows its save dialog, because no file name
                            // is given.
                            switch (this.cboOutSelect.SelectedIndex)
                            {
                                // ファイル保存
                                case 0:
                                    // For example, folder out, sheet Data and extension txt give
                                    // out\Data.txt. Only this call passes the sheet name, so only
                                    // here can a parse error name the sheet.
                                    isCheckOk = Make(lstTemplate, lstInput, savePath + @"\" + sheet.name + "." + this.txtKakutyoshi.Text, sheet.name);
                                    break;
                                // クリップボード保存
                                case 1:
                                    isCheckOk = Make(lstTemplate, lstInput, null, null, sbExcelOut);
                                    break;
                            }

                        }


                        // シートごとにファイル保存する場合実施しない
                        else
                        {
                            // 変換処理（シート指定の場合は、１シートしかない。）
                            isCheckOk = Make(lstTemplate, lstInput, null, null, sbExcelOut);
                        }

                        // チェックがNGのときは処理を抜ける
                        if (!isCheckOk)
                        {
                            // The first sheet that fails ends the whole run: later sheets are
                            // skipped, nothing reaches the clipboard and no settings are saved.
                            return;
                        }



                    }

                    // クリップボードに保存（Excelの場合だけはファイル保存でなくともよいので、
                    // Makeメソッド内ではクリップボード保存処理を実施しない）
                    if (this.cboOutSelect.SelectedIndex == 1 && sbExcelOut.Length > 0)
                    {
                        // Clipboard.SetText rejects an empty string, so the text is set only when
                        // some sheet produced output. Make appends to the builder rather than
                        // writing the clipboard whenever a builder is passed.
                        Clipboard.SetText(sbExcelOut.ToString());
                    }
                }

                #endregion

                #region Excel ファイル以外の場合

                else
                {

                    // For input that is not a workbook, the whole file is read as lines. Unlike
                    // the workbook branch, no separate existence check runs first; a null result
                    // is reported as a missing file.
                    lstInput = io.OpenFile(this.txtInputFile.Text);

                    // CSVファイル存在チェック
                    if (lstInput == null)
                    {
                        ErrorMessageBox("CSVファイルが存在しません。");

                        // テキストボックスにフォーカスを合わせ、入力済みの値は選択状態にする
                        this.txtInputFile.SelectAll();
                        this.txtInputFile.Focus();
                        return;
                    }

                    // 変換処理
                    isCheckOk = Make(lstTemplate, lstInput);

                }
                #endregion

                #region 処理が完了したので、Excel取り込み時の、Excelファイルごとの設定を保存する。
                if (isCheckOk)
                {
                    // Settings are saved only for workbook input; text input has none.
                    if (IsExcelFile(f))
                    {
                        // 入力チェックを行った、CSVファイル（Excelファイル）の設定内容取得ファイルを追加もしくは更新する
                        string fileName;
                        string fileData;
                        // The settings file is named after the workbook's file name alone, so
                        // workbooks with the same name in different folders share one settings
                        // file.
                        fileName = f.Name + ".txt";
                        // Eleven values, one per line: booleans as "True" or "False" and the box
                        // texts as typed. Their order matches the indices SetExcelConf reads back
                        // from an 11-line file, so both places must change together.
                        fileData = this.rdoSheetPtnAll.Checked + "\r\n"
                                 + this.rdoSheetPtnSelect.Checked + "\r\n"
                                 + this.txtKakutyoshi.Text + "\r\n"
                                 + this.txtSheetName.Text + "\r\n"
                                 + this.txtTitleStart.Text + "\r\n"
                                 + this.txtTitleEnd.Text + "\r\n"
                                 + this.chkTitleTwo.Checked + "\r\n"
                                 + this.txtDataStart.Text + "\r\n"
                                 + this.txtEtc.Text + "\r\n"
                                 + this.txtShp.Text + "\r\n"
                                 + this.chkDataRowBase.Checked + "\r\n";
                        // Saved under conf/xlsconf, relative to the working directory, which is
                        // the same folder SetExcelConf reads from.
                        io.WriteFile(PATH_CONF_EXCELCONF + fileName, fileData, "sjis");
                    }
                    MessageBox.Show("処理が完了しました。", "終了", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                #endregion

            }
            catch (ExcelLibraryException ex)
            {
                // Library and script-building failures show their own message after the fixed
                // text. Any other exception produces only the generic text.
                ErrorMessageBox("処理を完了できませんでした。\r\n・" + ex.Message);
            }
            catch (CreateScriptException ex)
            {
                ErrorMessageBox("処理を完了できませんでした。\r\n・" + ex.Message);
            }
            catch (Exception)
            {
                ErrorMessageBox("処理を完了できませんでした。");
            }
            finally
            {
                this.btnRun.Enabled = true;
            }
        }

        /// <summary>
        /// CSVボタンクリック時発生。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOpen1_Click(object sender, EventArgs e)
        {
            string result = OpenFileDialog();
            if (result != null)
            {
                // Setting Text fires txtInputFile_TextChanged, so any saved workbook settings for
                // the chosen file load at once.
                this.txtInputFile.Text = result;
                // The picked path goes into the recent list right away instead of waiting for
                // Leave.
                SetComboboxItemsByInputFile(result);
            }
        }
        /// <summary>
        /// テンプレートボタンクリック時発生。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOpen2_Click(object sender, EventArgs e)
        {
            string result = OpenFileDialog();
            if (result != null)
            {

                // The template box has no TextChanged handler, so picking a template only
                // refreshes its recent list.
                this.txtTemplateFile.Text = result;
                SetComboboxItemsByTemplateFile(result);
            }
        }

        /// <summary>
        /// ファイルがドラッグされたとき発生。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtFile_DragEnter(object sender, DragEventArgs e)
        {
            // Copy is the only effect offered, and only for dropped files; other data, such as
            // plain text, is refused.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }

        }

        /// <summary>
        /// ファイル選択リストからドロップされたとき発生。（CSVファイル、テンプレートファイル）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtFile_DragDrop(object sender, DragEventArgs e)
        {

            // Shared by both path boxes; the sender decides which one receives the path.
            ComboBox cmbTarget = (ComboBox)sender;

            string[] filenames = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            // Only the first of several dropped files is used. For the input box this fires
            // TextChanged and loads saved settings; the recent list is updated on Leave.
            cmbTarget.Text = filenames[0];
        }

        /// <summary>
        /// フォームが読み込まれたとき発生。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form1_Load(object sender, EventArgs e)
        {

            // Choosing clipboard output fires cboOutSelect_SelectedIndexChanged, which adds a
            // blank encoding entry and disables the encoding box, so the form starts in clipboard
            // mode.
            this.cboOutSelect.SelectedIndex = 1;
        }

        /// <summary>
        /// 出力先が選択されたとき発生。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cboOutSelect_SelectedIndexChanged(object sender, EventArgs e)
        {

            ComboBox cmbTarget = (ComboBox)sender;

            // クリップボードの場合文字コードは選択できない
            if (cmbTarget.SelectedIndex == 1)
            {
                // A blank item is added and selected so the disabled box shows no encoding; Make
                // reads cboEnc only for file output.
                this.cboEnc.Items.Add("");
                this.cboEnc.SelectedIndex = this.cboEnc.Items.Count - 1;
                this.cboEnc.Enabled = false;
            }
            // ファイルの場合
            else
            {
                // Removes the blank item and falls back to the first encoding, sjis. Each switch
                // to clipboard adds one blank item and each switch back removes it.
                this.cboEnc.Items.Remove("");
                this.cboEnc.SelectedIndex = 0;
                this.cboEnc.Enabled = true;
            }
        }

        /// <summary>
        /// 文字コードが変更されたとき発生。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cboEnc_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Excel全シート対象・シート別選択のラジオボタン変更時に発生。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rdoSheetPtnAll_CheckedChanged(object sender, EventArgs e)
        {
            // Only rdoSheetPtnAll is wired to this handler, but unchecking it when the other
            // button is chosen raises this event as well, so both directions are handled here.
            // SetExcelConf also triggers it when it restores the radio buttons.
            if (this.rdoSheetPtnAll.Checked)
            {
                this.txtKakutyoshi.Enabled = true;
                this.txtSheetName.Enabled = false;
            }
            else
            {
                this.txtKakutyoshi.Enabled = false;
                this.txtSheetName.Enabled = true;
            }
        }

        /// <summary>
        /// 入力フォーカスが外れたとき発生。（入力ファイル）（フォーカスが外れたタイミングでコンボボックスのアイテムに登録する）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtInputFile_Leave(object sender, EventArgs e)
        {
            // Adding the path on Leave, rather than on every keystroke, keeps partly typed paths
            // out of the recent list.
            ComboBox cmbTarget = (ComboBox)sender;
            SetComboboxItemsByInputFile(cmbTarget.Text);
        }

        /// <summary>
        /// 入力フォーカスが外れたとき発生。（テンプレートファイル）（フォーカスが外れたタイミングでコンボボックスのアイテムに登録する）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtTemplateFile_Leave(object sender, EventArgs e)
        {
            ComboBox cmbTarget = (ComboBox)sender;
            SetComboboxItemsByTemplateFile(cmbTarget.Text);
        }

        /// <summary>
        /// 入力ファイルのパスが変更されたとき発生。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtInputFile_TextChanged(object sender, EventArgs e)
        {

            // Runs on every text change, including each keystroke and each pick from the
            // drop-down, so saved settings appear as soon as the text names a workbook that has a
            // settings file.
            SetExcelConf();
        }

        #endregion

        #region メソッド

        /// <summary>
        /// Excelファイルかどうか
        /// </summary>
        /// <param name="f"></param>
        /// <returns>
        ///  true : Excelファイル
        ///  false : Excelファイルではない
        /// </returns>
        private static bool IsExcelFile(FileInfo f)
        {
            // The extension check ignores case, so ".XLS" is read as a workbook too.
            return f.Extension.ToLower() == ".xls" || f.Extension.ToLower() == ".xlsx";
        }


        /// <summary>
        /// Checks the Excel-related boxes and converts their cell addresses into row and column
        /// numbers for ReadBook. On the first problem it shows a message, focuses the box and
        /// returns true. Every out value is assigned up front, because C# requires this before any
        /// return. The order is: file existence, then extension or sheet name depending on mode,
        /// then the three required cells, then the optional lists.
        /// </summary>
        private bool IsErrXls(FileInfo f, out int titleStartRow, out int titleStartCol, out int titleEndRow, out int titleEndCol, out int dataStartRow, out int dataStartCol, out List<Cell> lstEtcCell, out List<string> lstShp)
        {

            titleStartRow = 0;
            titleStartCol = 0;
            titleEndRow = 0;
            titleEndCol = 0;
            dataStartRow = 0;
            dataStartCol = 0;
            lstEtcCell = new List<Cell>();
            lstShp = new List<string>();

            // 入力ファイル存在チェック
            if (!f.Exists)
            {
                ErrorMessageBox("CSVファイル（Excelファイル）が存在しません。");
                this.txtInputFile.SelectAll();
                this.txtInputFile.Focus();
                return true;
            }

            // 入力チェック
            if (this.rdoSheetPtnAll.Checked)
            {
                // The extension is required only in all-sheets mode, where it forms each output
                // file name; the sheet name is required only in the other mode.
                if (this.txtKakutyoshi.Text == "")
                {
                    ErrorMessageBox("拡張子を入力してください。");
                    this.txtKakutyoshi.SelectAll();
                    this.txtKakutyoshi.Focus();
                    return true;
                }

                // 先頭にピリオドがあったら注意をする
                if (this.txtKakutyoshi.Text[0] == '.')
                {
                    // The empty check above guarantees that index 0 exists. A leading dot is
                    // refused because the file name is built as sheet + "." + extension, so ".txt"
                    // would give two dots.
                    ErrorMessageBox("拡張子の先頭一文字目にピリオドを入力する必要はありません。");
                    this.txtKakutyoshi.SelectAll();
                    this.txtKakutyoshi.Focus();
                    return true;
                }
            }
            else
            {

                if (this.txtSheetName.Text == "")
                {
                    ErrorMessageBox("シート名を入力してください。");
                    this.txtSheetName.SelectAll();
                    this.txtSheetName.Focus();
                    return true;
                }
            }

            // タイトル行開始セル
            if (this.txtTitleStart.Text == "")
            {
                ErrorMessageBox("タイトル行開始セルを入力してください");
                this.txtTitleStart.SelectAll();
                this.txtTitleStart.Focus();
                return true;
            }

            // タイトル行終了セル
            if (this.txtTitleEnd.Text == "")
            {
                ErrorMessageBox("タイトル行終了セルを入力してください");
                this.txtTitleEnd.SelectAll();
                this.txtTitleEnd.Focus();
                return true;
            }

            // データ行開始セル
            if (this.txtDataStart.Text == "")
            {
                ErrorMessageBox("データ行開始セルを入力してください");
                this.txtDataStart.SelectAll();
                this.txtDataStart.Focus();
                return true;
            }

            #region Xlsの場合セルの書式チェック（セルの書式チェックと行数、列数の取得）


            // セルの書式チェックと行数、列数の取得（存在チェックは実施しない。）
            // （タイトル行開始セル）
            if (IsErrCellStringFormat(this.txtTitleStart.Text, out titleStartRow, out titleStartCol))
            {
                ErrorMessageBox("タイトル行開始セルが正しくありません。");
                this.txtTitleStart.SelectAll();
                this.txtTitleStart.Focus();
                return true;
            }

            // （タイトル行終了セル）
            if (IsErrCellStringFormat(this.txtTitleEnd.Text, out titleEndRow, out titleEndCol))
            {
                ErrorMessageBox("タイトル行終了セルが正しくありません。");
                this.txtTitleEnd.SelectAll();
                this.txtTitleEnd.Focus();
                return true;
            }

            // （データ行開始セル）
            if (IsErrCellStringFormat(this.txtDataStart.Text, out dataStartRow, out dataStartCol))
            {
                ErrorMessageBox("データ行開始セルが正しくありません。");
                this.txtDataStart.SelectAll();
                this.txtDataStart.Focus();
                return true;
            }

            // （その他データセル）
            if (!string.IsNullOrEmpty(this.txtEtc.Text))
            {
                string[] arCell;

                // For example, " A1, ,B2" splits into three parts. The blank part is skipped after
                // trimming, and A1 and B2 become Cells that keep their trimmed text as Location.
                arCell = this.txtEtc.Text.Split(',');

                foreach (string wkStr in arCell)
                {
                    string trimStr = wkStr.Trim();
                    if (trimStr != "")
                    {
                        int wkTitleEtcRow, wkTitleEtcCol;
                        // One bad address rejects the whole list, and the message names the
                        // address at fault.
                        if (IsErrCellStringFormat(trimStr, out wkTitleEtcRow, out wkTitleEtcCol))
                        {
                            ErrorMessageBox("その他データセルが正しくありません。（" + trimStr + "）");
                            this.txtEtc.SelectAll();
                            this.txtEtc.Focus();
                            return true;
                        }

                        lstEtcCell.Add(new Cell { Row = wkTitleEtcRow, Col = wkTitleEtcCol, Location = trimStr });
                    }
                }
            }

            // （シェイプオブジェクト）
            if (!string.IsNullOrEmpty(this.txtShp.Text))
            {
                string[] arShp;

                // Shape names are only split and trimmed, never checked: "Rectangle 1, Rectangle
                // 2" gives two names, each keeping its inner space.
                arShp = this.txtShp.Text.Split(',');

                foreach (string wkStr in arShp)
                {
                    string trimStr = wkStr.Trim();
                    if (trimStr != "")
                    {

                        lstShp.Add(trimStr);
                    }
                }
            }

            #endregion

            // False means every check passed and all out values hold parsed results.
            return false;
        }

        /// <summary>
        /// 作成処理。
        /// </summary>
        /// <param name="lstLineTpl"></param>
        /// <param name="lstLineRep"></param>
        /// <param name="fileName"></param>
        /// <param name="sheetname"></param>
        /// <param name="sbOut"></param>
        /// <returns>
        ///     bool
        ///     共通処理
        ///         true    : 正常処理
        ///         false   : 異常処理
        ///     Excelの場合（ファイル保存しない）
        ///         クリップボードに文字列を連結して追加
        ///     Excel以外の場合
        ///         ファイル保存ダイアログが表示され、保存をキャンセルした場合
        ///             false:異常処理
        ///         それ以外は正常処理
        /// </returns>
        private bool Make(List<string> lstLineTpl, List<string> lstLineRep, string fileName = null, string sheetname = null, StringBuilder sbOut = null)
        {

            // Starts true and turns false on a cancelled save dialog or on any caught error; the
            // caller in btnRun_Click stops on false.
            bool isCheckOk = true;

            // Created outside the try so that the general catch can read getWkLineNo and report
            // which line failed.
            ObnoNo.CSVAnalysis csv = new ObnoNo.CSVAnalysis(lstLineRep);

            try
            {
                // 受渡パラメータを取得する
                List<ObnoNo.ReplaceValue> lstAns = csv.Convert();
                // スクリプトを作成する
                switch (this.cboOutSelect.SelectedIndex)
                {
                    // ファイル
                    case 0:
                        // An empty fileName means the caller wants a save dialog. The per-sheet
                        // workbook path always passes a built name and never sees the dialog.
                        if (string.IsNullOrEmpty(fileName))
                        {
                            /* ファイル名が空（Excel以外）の場合
                             * 
                             * ファイル名の入力ダイアログ
                             * （検索ファイル名はすでに入力済みのファイル名を初期値として設定する）
                             */

                            if (this.sfd.FileName == "")
                            {
                                sfd.FileName = "";
                            }
                            else
                            {
                                // After a save, the dialog proposes only the last file's name
                                // without its folder; before any save, the name stays empty.
                                sfd.FileName = new FileInfo(this.sfd.FileName).Name;
                            }

                            if (sfd.ShowDialog() == DialogResult.OK)
                            {
                                // スクリプト作成
                                OneOutCreateScript one = new OneOutCreateScript(lstAns, lstLineTpl);
                                // Writes with the encoding name shown in cboEnc, which is sjis,
                                // utf8 or unicode whenever file output is selected.
                                io.WriteFile(sfd.FileName, one.Make(), this.cboEnc.SelectedItem.ToString());
                            }
                            // 保存がキャンセルされた場合
                            else
                            {
                                // A cancelled dialog counts as failure, so btnRun_Click shows no
                                // completion message and saves no settings.
                                isCheckOk = false;
                            }
                        }
                        else
                        {
                            // スクリプト作成
                            OneOutCreateScript one = new OneOutCreateScript(lstAns, lstLineTpl);
                            io.WriteFile(fileName, one.Make(), this.cboEnc.SelectedItem.ToString());
                        }

                        break;

                    // クリップボード
                    case 1:

                        // スクリプト作成
                        OneOutCreateScript clip = new OneOutCreateScript(lstAns, lstLineTpl);
                        // Without a builder the result goes straight to the clipboard. With one it
                        // is appended, so a workbook run can gather several sheets before a single
                        // clipboard write.
                        if (sbOut == null)
                        {
                            string createdScript = clip.Make();
                            if (createdScript != "")
                            {
                                Clipboard.SetText(createdScript);
                            }
                            else
                            {
                                // Clipboard.SetText rejects an empty string, so an empty result is
                                // stored as one space.
                                Clipboard.SetText(" ");
                            }
                        }
                        else
                        {
                            sbOut.Append(clip.Make());
                        }

                        break;
                }
            }
            catch (CSVAnalysisException ex)
            {
                StringBuilder msg = new StringBuilder("処理を完了できませんでした。");
                msg.Append("\r\n").Append(ex.Message).Append("\r\n\r\n当エラー内容はクリップボードにも出力されています。");
                ErrorMessageBox(msg.ToString());

                // The parse message is also put on the clipboard, replacing whatever it held.
                Clipboard.SetText(ex.Message);
                isCheckOk = false;
            }
            catch (Exception)
            {
                StringBuilder msg = new StringBuilder("処理を完了できませんでした。");
                if (csv.getWkLineNo > 0)
                {
                    msg.Append(
                        "\r\n・CSVファイルが正しくありません。"
                        + csv.getWkLineNo
                        + "行目"
                        + ((sheetname != null) ? "\r\n　シート名：" + sheetname : "")
                        );
                }
                else
                {
                    msg.Append("\r\nテンプレートファイルが正しくありません。");
                }
                ErrorMessageBox(msg.ToString());

                isCheckOk = false;
            }

            return isCheckOk;
        }



        /// <summary>
        /// 入力されたCellの書式が正しいのかをチェックし、0に初期化している行と列を取得する。
        /// </summary>
        /// <param name="str"></param>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <returns>
        ///   bool
        ///    true:エラー
        ///    false:正常
        /// </returns>
        private bool IsErrCellStringFormat(string str, out int row, out int col)
        {
            // Wraps ExcelUtil.IsErrCellStringFormat, which returns true for a bad address and
            // otherwise yields its row and column.
            return ExcelUtil.IsErrCellStringFormat(str, out row, out col);
        }





        /// <summary>
        /// エラーダイアログの表示。
        /// </summary>
        /// <param name="msg"></param>
        private static void ErrorMessageBox(string msg)
        {
            MessageBox.Show(msg, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// ファイルダイアログ。
        /// </summary>
        /// <returns></returns>
        private string OpenFileDialog()
        {
            string result = null;
            // A new dialog each call; null is returned for any result other than OK.
            OpenFileDialog open = new OpenFileDialog();
            DialogResult dialogResult = open.ShowDialog();
            if (dialogResult == DialogResult.OK)
            {
                result = open.FileName;
            }
            return result;
        }

        /// <summary>
        /// コンボボックスアイテムにファイル名を登録する。（入力ファイル）
        /// </summary>
        /// <param name="filePath"></param>
        private void SetComboboxItemsByInputFile(string filePath)
        {
            // Adds the path to the list, then rebuilds the drop-down entirely from the list's
            // keys, so after this call the items mirror the list.
            this.lstTxtInputFilePath.AddFileName(filePath);
            this.txtInputFile.Items.Clear();
            this.txtInputFile.Items.AddRange(this.lstTxtInputFilePath.GetFilePathListKey().ToArray());
        }

        /// <summary>
        /// コンボボックスアイテムにファイル名を登録する。（テンプレートファイル）
        /// </summary>
        /// <param name="filePath"></param>
        private void SetComboboxItemsByTemplateFile(string filePath)
        {
            this.lstTxtTemplateFilePath.AddFileName(filePath);
            this.txtTemplateFile.Items.Clear();
            this.txtTemplateFile.Items.AddRange(this.lstTxtTemplateFilePath.GetFilePathListKey().ToArray());
        }

        private void SetExcelConf()
        {

            // 入力ファイルが空の場合はなにも処理しない。
            if (this.txtInputFile.Text == "")
            {
                return;
            }

            FileInfo f = new FileInfo(this.txtInputFile.Text);
            string fileName;
            fileName = f.Name + ".txt";
            List<string> lstExcelConfig = io.OpenFile(PATH_CONF_EXCELCONF + fileName);

            if (lstExcelConfig != null && lstExcelConfig.Count == 9)
            {
                try
                {
                    // bool.Parse accepts the "True" and "False" text written by btnRun_Click.
                    // Anything else throws and sends control to the reset below. Setting these
                    // radio buttons raises rdoSheetPtnAll_CheckedChanged, which updates which
                    // boxes are enabled.
                    this.rdoSheetPtnAll.Checked = bool.Parse(lstExcelConfig[0]);
                    this.rdoSheetPtnSelect.Checked = bool.Parse(lstExcelConfig[1]);
                    this.txtKakutyoshi.Text = lstExcelConfig[2];
                    this.txtSheetName.Text = lstExcelConfig[3];
                    this.txtTitleStart.Text = lstExcelConfig[4];
                    this.txtTitleEnd.Text = lstExcelConfig[5];
                    this.chkTitleTwo.Checked = bool.Parse(lstExcelConfig[6]);
                    this.txtDataStart.Text = lstExcelConfig[7];
                    this.txtEtc.Text = lstExcelConfig[8];


                    this.txtShp.Text = "";
                    this.chkDataRowBase.Checked = false;

                }
                catch (Exception)
                {
                    // The reset matches the form's starting state: sheet-name mode with every box
                    // empty and every checkbox cleared.
                    this.rdoSheetPtnAll.Checked = false;
                    this.rdoSheetPtnSelect.Checked = true;
                    this.txtKakutyoshi.Text = "";
                    this.txtSheetName.Text = "";
                    this.txtTitleStart.Text = "";
                    this.txtTitleEnd.Text = "";
                    this.chkTitleTwo.Checked = false;
                    this.txtDataStart.Text = "";
                    this.txtEtc.Text = "";
                    this.txtShp.Text = "";
                    this.chkDataRowBase.Checked = false;

                }
            }
            // 設定ファイルの行数が11の場合は新しいバージョン
            if (lstExcelConfig != null && lstExcelConfig.Count == 11)
            {
                try
                {
                    // Same order as the 9-line format, plus shapes at index 9 and the data-row
                    // checkbox at index 10, as written by btnRun_Click.
                    this.rdoSheetPtnAll.Checked = bool.Parse(lstExcelConfig[0]);
                    this.rdoSheetPtnSelect.Checked = bool.Parse(lstExcelConfig[1]);
                    this.txtKakutyoshi.Text = lstExcelConfig[2];
                    this.txtSheetName.Text = lstExcelConfig[3];
                    this.txtTitleStart.Text = lstExcelConfig[4];
                    this.txtTitleEnd.Text = lstExcelConfig[5];
                    this.chkTitleTwo.Checked = bool.Parse(lstExcelConfig[6]);
                    this.txtDataStart.Text = lstExcelConfig[7];
                    this.txtEtc.Text = lstExcelConfig[8];
                    this.txtShp.Text = lstExcelConfig[9];
                    this.chkDataRowBase.Checked = bool.Parse(lstExcelConfig[10]);

                }
                catch (Exception)
                {
                    this.rdoSheetPtnAll.Checked = false;
                    this.rdoSheetPtnSelect.Checked = true;
                    this.txtKakutyoshi.Text = "";
                    this.txtSheetName.Text = "";
                    this.txtTitleStart.Text = "";
                    this.txtTitleEnd.Text = "";
                    this.chkTitleTwo.Checked = false;
                    this.txtDataStart.Text = "";
                    this.txtEtc.Text = "";
                    this.txtShp.Text = "";
                    this.chkDataRowBase.Checked = false;

                }
            }

        }
        #endregion


        private void groupBox1_Enter(object sender, EventArgs e)
        {

        }


    }
}
