/*
 * Turns text lines into per-column value lists. The first line gives the column titles, and each
 * later line up to the first blank one gives one value per column; commas and tabs both separate
 * fields. Convert removes the first line from the list it was given, which is the caller's own
 * list, and appends to the column lists, so it runs once per instance. A row whose field count
 * differs from the title row raises CSVAnalysisException, and getWkLineNo then reports that row's
 * 1-based data line.
 */
using System.Collections.Generic;

namespace ObnoNo
{
    /// <summary>
    /// CSV用の自作例外
    /// </summary>
    public class CSVAnalysisException : System.Exception
    {
        public CSVAnalysisException(string msg)
            : base(msg)
        {
        }

        private CSVAnalysisException()
            : base()
        {
        }
    }

    /// <summary>
    /// CSVを取り扱うモジュールです。
    /// </summary>
    public class CSVAnalysis
    {
        /// <summary>
        /// Markers that stand for a comma and a tab inside a field; SetValueList turns them back
        /// into the real characters after splitting.
        /// </summary>
        public const string DATA_COMMA = "%CMA%";
        public const string DATA_TAB = "%TAB%";

        // エラーメッセージ用に使用する行番号
        private int wkLineNo;
        // エラーメッセージ用に使うタイトル行
        private string header;
        /// <summary>
        /// Same list object the caller passed in, so the removal in HeaderDelete is visible to the
        /// caller.
        /// </summary>
        private List<string> lstLine;

        private List<ReplaceValue> lstRepVal;

        #region プロパティ
        /// <summary>
        /// エラーメッセージ用に使用する行番号
        /// </summary>
        public int getWkLineNo
        {
            get { return wkLineNo; }
        }
        #endregion

        public CSVAnalysis(List<string> lstLine)
        {
            this.lstLine = lstLine;
            this.lstRepVal = new List<ReplaceValue>();
        }

        /// <summary>
        /// 行単位のテキストを、列単位のテキストに変換する。
        /// </summary>
        /// <returns>列単位に分割したテキスト分</returns>
        public List<ReplaceValue> Convert()
        {
            //　各行データをListに格納する。
            // テンプレートと実データを分ける
            SetTemplateValue();
            HeaderDelete();

            SetValueList();

            // Reset after a successful run; when SetValueList throws, this line is not reached and
            // the failing line number stays readable.
            this.wkLineNo = 0;
            return this.lstRepVal;

        }

        /// <summary>
        /// 渡されたタイトル文字列と値を設定する
        /// </summary>
        private void SetValueList()
        {
            this.wkLineNo = 0;
            foreach (var line in this.lstLine)
            {
                this.wkLineNo++;
                // A line of only spaces and tabs ends the data, and later lines are ignored even
                // if they are not blank.
                if (line.Trim(new char[] { ' ', '\t' }).Length == 0)
                {
                    break;
                }

                var lstVal = GetArrValue(line);
                if (lstVal.Length != this.lstRepVal.Count)
                {
                    string errmsg = "・CSVファイルのタイトル行とデータ行の列数が合っていません。"
                                  + "\r\n　タイトル行の列数：" + this.lstRepVal.Count
                                  + "\r\n　データ行（データ部" + this.wkLineNo + "行目）の列数：" + lstVal.Length
                                  + "\r\n　タイトル行の値\r\n　　（" + this.header.Replace("\t", ", ") + "）"
                                  + "\r\n　データ行の値\r\n　　（" + line.Replace("\t", ", ") + "）";
                    throw new CSVAnalysisException(errmsg);
                }

                // Fields map to columns by position, e.g. header "A,B" and line "x%CMA%y\t2" give
                // A "x,y" and B "2".
                var point = 0;
                foreach (var val in lstVal)
                {
                    var wkListValue = this.lstRepVal[point++];
                    wkListValue.LstValue.Add(val.Replace(DATA_COMMA, ",").Replace(DATA_TAB, "\t"));
                }
            }
        }

        /// <summary>
        /// テンプレートの値を、列ごとに取得する
        /// </summary>
        private void SetTemplateValue()
        {
            // Collectionで渡ってくるので、まずテンプレートの内容を保持する
            this.wkLineNo = 1;
            // An empty list fails here with an index error, before any column is created.
            this.header = lstLine[0];
            var lstVal = GetArrValue(this.header);
            foreach (var tmpVal in lstVal)
            {
                var wkListValue = new ReplaceValue();
                wkListValue.TemplateValue = tmpVal;
                wkListValue.LstValue = new List<string>();
                lstRepVal.Add(wkListValue);
            }
        }

        /// <summary>
        /// カンマをタブに置換し、タブで分割する
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        private static string[] GetArrValue(string line)
        {
            // Commas become tabs so both act as separators: "a,b\tc" splits into three fields, and
            // a trailing separator yields an empty last field.
            var str = line.Replace(',', '\t');
            return str.Split(new char[] { '\t' });
        }

        /// <summary>
        /// タイトル行を削除する
        /// </summary>
        private void HeaderDelete()
        {
            this.wkLineNo = 1;
            this.lstLine.RemoveAt(0);
        }
    }

    /// <summary>
    /// Advプロジェクト専用です。Unity Script書き出し高速化対応のための構造体
    /// </summary>
    public class WriteFileValue
    {
        public string FileName { get; set; }
        public string Value { get; set; }
    }
}
