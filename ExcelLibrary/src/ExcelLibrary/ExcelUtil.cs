/*
 * Checks whether an A1-style cell address fits the old sheet limits of 256 columns and 65536 rows.
 * It also returns the address's numeric row and column through out parameters.
 */
using System;
using System.Text.RegularExpressions;

namespace ExcelLibrary
{
    public static class ExcelUtil
    {
        /// <summary>
        /// アルファベット＋数字のセルのフォーマットが不正かどうかチェックする。（Excel2003以前のシートも考慮、R1C1形式は対応せず）
        /// </summary>
        /// <param name="str">チェック対象文字列</param>
        /// <param name="row">シート上の行</param>
        /// <param name="col">シート上の列　※横の位置を数字で表す</param>
        /// <returns>フォーマットが不正ならtrue、正規ならfalseを返す</returns>
        public static bool IsErrCellStringFormat(string str, out int row, out int col)
        {
            bool blRet = false;
            // 対象パターンが不正のセル名を返す
            if (!Regex.IsMatch(str, @"^[A-Z][A-Z]?\d\d?\d?\d?\d?$"))
            {
                // 間違いの場合の結果を返す
                row = -1;
                col = -1;
                return true;
            }

            int tmpCol;
            // R1C1形式かどうかチェック
            bool isR1C1 = Int32.TryParse(str, out tmpCol);

            if (!isR1C1)
            {
                // A1形式の場合
                int cnt = 0;
                foreach (var cr in str)
                {
                    if (Char.IsDigit(cr))
                    {
                        break;
                    }
                    cnt++;
                }
                if (cnt == 2)
                {
                    // Two letters are read as base 26: AB gives 1*26+2 = 28, and IV gives 9*26+22
                    // = 256, the last allowed column.
                    tmpCol = (str[0] - 'A' + 1) * 26 + (str[1] - 'A' + 1);
                }
                else if (cnt == 1)
                {
                    tmpCol = str[0] - 'A' + 1;
                }
                // Limit failures still fill the out parameters: IW1 returns true with row 1 and
                // column 257, and A0 returns true because row 0 is rejected.
                if (tmpCol > 256)
                {
                    blRet = true;
                }
                int tmpRow = Int32.Parse(str.Substring(cnt));
                if (tmpRow > 65536 || tmpRow == 0)
                {
                    blRet = true;
                }

                row = tmpRow;
                col = tmpCol;
            }
            else
            {
                // エラー
                row = -1;
                col = -1;
            }
            return blRet;
        }
    }
}
