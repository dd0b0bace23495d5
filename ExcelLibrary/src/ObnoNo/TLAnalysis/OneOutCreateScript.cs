/*
 * Builds script text from template lines and per-column record values. Make walks the template
 * block by block: it reads markers on each block's first line (distinct, case, group, one-area),
 * finds the block's last line, then for each loop pass and each record calls MakeCore to write
 * that block with the record's values into one StringBuilder. MakeCore recurses into nested case
 * areas, applies line-level placeholders and FIRST markers, and passes lines with field
 * placeholders to Replace, which may call itself for #Group# lines. isOne, groupKey, lstDistinct
 * and lstIsFast carry state between these calls, so their order matters.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace ObnoNo.TLAnalysis
{
    /// <summary>
    /// ＳＵｎになったけど、結局リフレクションを使わなかったところ
    /// </summary>
    public class OneOutCreateScript : CreateScript
    {
        #region フィールド
        /// <summary>
        /// isOne is reset from isOneArea for each record; once set by a one-area block, Now,
        /// Username or a ONE placeholder, Make ends the record loop after the current record.
        /// </summary>
        private bool isOne;
        private bool isOneArea;
        /// <summary>
        /// One flag per template line, true until that line has gone through MakeCore once; the
        /// FIRST markers read it to tell the first output from later ones.
        /// </summary>
        protected bool[] lstIsFast;

        // 先行入力チェック
        private string distinctAreaName;
        private string distinctAreaNameEx;
        /// <summary>
        /// Values of the distinct column already output in this block; IsEscape skips lines for
        /// records whose value is listed. It is recreated at each block start.
        /// </summary>
        private List<string> lstDistinct;
        /// <summary>
        /// Index in lstRepVal of the column named by the group marker, or -1 when the block has
        /// none.
        /// </summary>
        private int groupAreaNameCol;

        /// <summary>
        /// Group key of the last record that was output; it is reset at the start of each block
        /// and loop pass, and records with the same key in a row are skipped.
        /// </summary>
        private string groupKey = "";                                                   //グループキー


        #endregion
        #region コンストラクタ
        public OneOutCreateScript(List<ReplaceValue> lstRepVal, List<string> lstLineTemplate)
            : base(lstRepVal, lstLineTemplate)
        {
            this.lstIsFast = new bool[lstLineTemplate.Count];
            for (int i = 0; i < this.lstIsFast.Length; i++)
            {
                this.lstIsFast[i] = true;
            }
        }
        #endregion

        /// <summary>
        /// スクリプトを作成する
        /// </summary>
        public string Make()
        {
            //テンプレートファイル順にループする
            StringBuilder sb = new StringBuilder();
            int blocLineCount;
            // blocLineCount is the index of the block's last line, which MakeCore includes, so the
            // next block starts right after it.
            for (int lineIdx = 0; lineIdx < this.lstLine.Count; lineIdx = blocLineCount + 1)
            {
                // 作成開始前に判定しておく
                // ＳＵｎで値をリスト化する機能を探していくのが嫌だったので、
                // Distinctもかなり強引な作り方になっていて気持ちが悪いです・・・
                ChkDistinctArea(lineIdx);
                ChkCaseAreaName(lineIdx);
                ChkGroupAreaName(lineIdx);
                ChkDistinctAreaEx(lineIdx);
                ChkOneArea(lineIdx);

                // bkBlocLineCount keeps the block end because GetCaseArea can narrow blocLineCount
                // for one record, and it is restored before the next record.
                blocLineCount = GetBlocLineCount(lineIdx);
                int bkBlocLineCount = blocLineCount;

                groupAreaNameCol = -1;
                // The group name is compared with column templates that have every % removed, so
                // template "%Code%" matches the name "Code".
                if (!IsNullOrEmpty(this.groupAreaName))
                {
                    for (int j = 0; j < this.lstRepVal.Count; j++)
                    {
                        ReplaceValue wkLstValue = this.lstRepVal[j];
                        string key = wkLstValue.TemplateValue.Replace("%", "");
                        if (groupAreaName == key)
                        {
                            groupAreaNameCol = j;
                            break;
                        }
                    }
                }

                // Adds the first record's value of the extended column to lstDistinct, so records
                // whose distinct-column value equals it are escaped from the start.
                if (!IsNullOrEmpty(this.distinctAreaNameEx))
                {
                    for (int j = 0; j < this.lstRepVal.Count; j++)
                    {
                        ReplaceValue wkLstValue = this.lstRepVal[j];
                        string key = wkLstValue.TemplateValue.Replace("%", "");
                        if (distinctAreaNameEx == key)
                        {
                            lstDistinct.Add(wkLstValue.LstValue[0]);
                            break;
                        }
                    }
                }

                // ループ開始
                int loopBlocCount = GetLoopBlocCount(lineIdx);
                for (int j = 0; j < loopBlocCount; j++)
                {
                    groupKey = "";
                    for (int lstValueIdx = 0; lstValueIdx < this.lstRepVal[0].LstValue.Count; lstValueIdx++)
                    {
                        this.isOne = this.isOneArea;
                        int newStart = lineIdx;

                        // ループの始まりはここ
                        GetCaseArea(ref blocLineCount, lstValueIdx, ref newStart);

                        // Only the first record of each run of consecutive equal group keys is
                        // output: keys A, A, B output records 0 and 2, and a #Group# line in
                        // record 0 gathers both A records.
                        if (groupAreaNameCol >= 0)
                        {
                            if (groupKey == this.lstRepVal[groupAreaNameCol].LstValue[lstValueIdx])
                            {
                                continue;
                            }
                            else
                            {
                                groupKey = this.lstRepVal[groupAreaNameCol].LstValue[lstValueIdx];
                            }
                        }

                        // コアコア
                        bool isTrue = MakeCore(sb, blocLineCount, bkBlocLineCount, j, lstValueIdx, newStart);
                        // A finished block end or a one-only output ends this loop pass; otherwise
                        // the block end is restored and the record's distinct value is recorded so
                        // later duplicates are escaped.
                        if (isTrue || this.isOne)
                        {
                            break;
                        }
                        else
                        {
                            blocLineCount = bkBlocLineCount;
                        }
                        // Distinctだけど、よくよく考えると、行列を反転させて、Listを作った方が良かったですね。。。
                        SetLstDistinct(lstValueIdx);
                    }
                }
            }
            return sb.ToString();
        }

        private bool MakeCore(StringBuilder sb, int blocLineCount, int bkBlocLineCount, int j, int lstValueIdx, int newStart)
        {
            // Writes lines newStart through blocLineCount for one record; it returns true only
            // when a plain line at the end of the whole block is written, which tells Make to stop
            // the record loop.
            for (int lineIdx2 = newStart; lineIdx2 <= blocLineCount; lineIdx2++)
            {
                string line = this.lstLine[lineIdx2];
                ChkCaseAreaName(lineIdx2);

                // ケースエリアだったら、読み出して、再帰する
                if (this.caseAreaName != "")
                {
                    // A nested case area is resolved for this record and, unless it is a one-only
                    // area, written by a recursive call; either way lineIdx2 jumps to the nested
                    // block's end.
                    int wkBlocLineCount = GetBlocLineCount(lineIdx2);
                    int wkBlocLineCount2 = wkBlocLineCount;
                    int newStart2 = newStart;
                    GetCaseArea(ref wkBlocLineCount, lstValueIdx, ref newStart2);
                    ChkOneArea(newStart2);
                    this.isOne = this.isOneArea;
                    if (!this.isOne)
                    {
                        MakeCore(sb, wkBlocLineCount, wkBlocLineCount2, j, lstValueIdx, newStart2);
                        lineIdx2 = wkBlocLineCount2;
                    }
                    else
                    {
                        lineIdx2 = wkBlocLineCount2;
                    }
                }

                // RowNum gets the 1-based record number, so record index 0 is row 1; a true result
                // from Now or Username makes this a one-only output.
                RowNum(ref line, lstValueIdx + 1);
                this.isOne = this.isOne | Now(ref line) | Username(ref line);
                Now2(ref line);
                Username2(ref line);

                LoopCount(ref line, j);
                // FAST markers throw an error naming the line; the FIRST markers then keep or
                // blank their text by lstIsFast, and FIRSTOUTNEXTESCAPE skips the line after its
                // first output.
                if (!Fastoutnextescape(ref line, lineIdx2))
                {
                    Fastout(ref line, lineIdx2);
                    Fastnotout(ref line, lineIdx2);

                    if (!Firstoutnextescape(ref line, lineIdx2))
                    {
                        Firstout(ref line, lineIdx2);
                        Firstnotout(ref line, lineIdx2);
                        // Cleared before the comment and escape checks, so a line counts as
                        // already output even when it was skipped.
                        lstIsFast[lineIdx2] = false;

                        // Whole-comment lines and escaped records are dropped without output.
                        if (!comment(ref line) && !this.IsEscape(line, lstValueIdx))
                        {
                            if (CreateScript.IsReplaceString(line))
                            {
                                // A line containing NOT_LINE_FIELD is written without a trailing
                                // line break, so the next line continues it.
                                bool wk = line.LastIndexOf(NOT_LINE_FIELD) == -1;
                                lineIdx2 = this.Replace(sb, 0, lineIdx2, lstValueIdx, line);
                                if (wk)
                                {
                                    sb.Append(KAIGYO);
                                }
                            }
                            else
                            {
                                sb.Append(line);
                                sb.Append(KAIGYO);
                                // True only when the block end was not narrowed by a case area;
                                // for a block whose last line has no placeholders, this limits
                                // output to one record.
                                if (lineIdx2 == blocLineCount && lineIdx2 == bkBlocLineCount)
                                {
                                    return true;
                                }
                            }
                        }  //コメント行と逐次的に消す
                    } //ファイル出力置換文字(FIRSTOUT)に関する値
                } //ファイル出力置換文字(FASTOUT)に関する値
            } //1ブロック中の行
            return false;
        }

        /// <summary>
        /// 既に対象データが出力されていれば、それをじゃぶじゃぶスルーするメソッド
        /// </summary>
        private void ChkDistinctArea(int i)
        {
            // The last match on the line wins; with no match the name stays empty and distinct
            // filtering is off.
            this.distinctAreaName = "";
            lstDistinct = new List<string>();
            MatchCollection match1 = Regex.Matches(this.lstLine[i], DISTINCT_AREA);
            foreach (Match m in match1)
            {
                this.distinctAreaName = m.Groups[P1].ToString();
            }
        }

        private void ChkDistinctAreaEx(int i)
        {
            this.distinctAreaNameEx = "";
            lstDistinct = new List<string>();
            MatchCollection match1 = Regex.Matches(this.lstLine[i], DISTINCT_AREA_EX);
            foreach (Match m in match1)
            {
                // The extended marker sets both names: P1 for the column checked in IsEscape, P2
                // for the column whose first value Make lists in advance.
                this.distinctAreaName = m.Groups[P1].ToString();
                this.distinctAreaNameEx = m.Groups[P2].ToString();
            }
        }

        private void ChkOneArea(int i)
        {
            // True only when the marker is at the very start of the line.
            this.isOneArea = this.lstLine[i].IndexOf(ONE_AREA) == 0;
        }

        /// <summary>
        /// 前の値と一緒ならば、出力をスルーする
        /// groupAreaNameがプロパティが指定されていることを前提につくる。
        /// </summary>
        protected void ChkGroupAreaName(int i)
        {
            // Cleared first, so a block without the group marker does no grouping.
            this.groupAreaName = "";
            MatchCollection match1 = Regex.Matches(this.lstLine[i], GROUP);
            foreach (Match m in match1)
            {
                this.groupAreaName = m.Groups[P1].ToString();
            }
        }

        /// <summary>
        /// 置換文字を置換する処理
        /// </summary>
        /// <param name="sb"></param>
        /// <param name="lstRepValStart"></param>
        /// <param name="lineIdx"></param>
        /// <param name="lstValueIdx"></param>
        /// <param name="line"></param>
        /// <returns></returns>
        protected override int Replace(StringBuilder sb, int lstRepValStart, int lineIdx, int lstValueIdx, string line)
        {
            // Builds the output for one template line and one record by substituting each column's
            // placeholder in turn; the returned lineIdx is the one passed in.
            StringBuilder replineSB = new StringBuilder();
            replineSB.Append(line);
            replineSB.Replace(NOT_LINE_FIELD, "");

            for (int i = lstRepValStart; i < this.lstRepVal.Count; i++)
            {
                ReplaceValue wkLstValue = this.lstRepVal[i];
                // Templates are normalized by removing % and wrapping once, so "Code" and "%Code%"
                // both target "%Code%".
                string replaceTargetStr = "%" + wkLstValue.TemplateValue.Replace("%", "") + "%";
                string replaceStr = wkLstValue.LstValue[lstValueIdx];
                string exStr = "";

                string keepReplaceStr = replaceStr;
                // 個別置換文字チェック
                if (SubStr(line, replaceTargetStr, ref replaceStr))
                {
                    // When a per-field function matches, its result replaces the whole original
                    // line text in the buffer, and replaceStr goes back to the raw value for the
                    // next function.
                    replineSB.Replace(line, replaceStr);
                    replaceStr = wkLstValue.LstValue[lstValueIdx];
                }
                if (Remove(line, replaceTargetStr, ref replaceStr))
                {
                    replineSB.Replace(line, replaceStr);
                    replaceStr = wkLstValue.LstValue[lstValueIdx];
                }
                // Firstout、Firstnotoutで使うので、やっぱりList
                if (Replace(line, replaceTargetStr, ref replaceStr))
                {
                    replineSB.Replace(line, replaceStr);
                    replaceStr = wkLstValue.LstValue[lstValueIdx];
                }
                UpperLower(line, replaceTargetStr, ref replaceStr, replineSB);

                // レコードが変わった時に、すでに使った値は新しく上書きする
                replaceStr = keepReplaceStr;

                // replaceStr was restored to the raw value so earlier function results don't reach
                // the plain substitution; Group handles #Group# lines, and One handles
                // placeholders followed by ONE.
                if (!Group(ref line, ref replaceTargetStr, ref replaceStr, ref exStr, ref lineIdx, ref lstValueIdx))
                {
                    One(line, replaceTargetStr, ref replaceStr, ref exStr, replineSB);
                }
                // exStr is empty after Group and One, so this replaces the plain placeholder; for
                // a #Group# line templateValue is the whole line, which is swapped for the
                // gathered text.
                replineSB.Replace(replaceTargetStr + exStr, replaceStr);
            }
            sb.Append(replineSB.ToString());
            return lineIdx;
        }

        /// <summary>
        /// %Aria%でDistinctしたい場合、データ削除条件を増やす
        /// </summary>
        /// <param name="lstValueIdx"></param>
        private void SetLstDistinct(int lstValueIdx)
        {
            // Adds this record's distinct-column value once; a value already listed is not added
            // again.
            if (!IsNullOrEmpty(this.distinctAreaName))
            {
                for (int j = 0; j < this.lstRepVal.Count; j++)
                {
                    ReplaceValue wkLstValue = this.lstRepVal[j];
                    string key = wkLstValue.TemplateValue.Replace("%", "");
                    string val = wkLstValue.LstValue[lstValueIdx];
                    if (distinctAreaName == key)
                    {
                        if (lstDistinct.IndexOf(val) >= 0)
                        {
                            break;
                        }
                        lstDistinct.Add(val);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 除外設定をしているかどうか判定する
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        private bool IsEscape(string line, int lstValueIdx)
        {
            // 先行入力チェック
            bool isEscape = IsEscape(line);
            // Adds distinct filtering to the base escape check: a record is escaped when its
            // distinct-column value is already listed.
            if (!IsNullOrEmpty(this.distinctAreaName))
            {
                for (int j = 0; j < this.lstRepVal.Count; j++)
                {
                    ReplaceValue wkLstValue = this.lstRepVal[j];
                    string key = wkLstValue.TemplateValue.Replace("%", "");
                    string val = wkLstValue.LstValue[lstValueIdx];
                    if (distinctAreaName == key)
                    {
                        if (lstDistinct.IndexOf(val) >= 0)
                        {
                            isEscape = true;
                        }
                        break;
                    }
                }
            }
            return isEscape;
        }


        protected bool Group(ref string line, ref string templateValue, ref string repValue, ref string exStr, ref int lineIdx, ref int lstValueIdx)
        {
            // For a #Group# line, the output of this record and each following record with the
            // same groupKey is joined by KAIGYO, and the trailing break is removed when a
            // different key stops the run; keys A, A, B from index 0 give two replaced lines.
            if (line.IndexOf("#Group#") >= 0)
            {
                templateValue = line;
                exStr = "";

                // The marker becomes seven spaces, its own length, which keeps alignment and keeps
                // the nested Replace calls out of this branch.
                line = line.Replace("#Group#", "       ");

                StringBuilder sb = new StringBuilder();
                for (int i = lstValueIdx; i < this.lstRepVal[0].LstValue.Count; i++)
                {
                    if (groupKey == this.lstRepVal[groupAreaNameCol].LstValue[i])
                    {
                        this.Replace(sb, 0, lineIdx, i, line);
                        sb.Append(KAIGYO);
                    }
                    else
                    {
                        sb.Remove(sb.Length - KAIGYO.Length, KAIGYO.Length);
                        break;
                    }
                }
                repValue = sb.ToString();
            }
            return exStr != "";
        }

        protected bool One(string line, string templateValue, ref string repValue, ref string exStr, StringBuilder sb)
        {
            // 先行入力チェック文字のがあったら除外してまそ
            if (line.IndexOf(templateValue + ONE) >= 0)
            {
                // The placeholder with ONE is replaced by the value and isOne is set, so Make
                // stops after this record and the line is written once.
                exStr = ONE;
                UpperLower(line, templateValue, ref repValue, sb, exStr);

                this.isOne = true;
                sb.Replace(templateValue + exStr, repValue);
                exStr = "";
            }
            return false;
        }

        protected bool comment(ref string line)
        {
            string oldVal = line;
            line = Regex.Replace(line, COMMENT, "");
            // True only when the pattern removed something and nothing is left, meaning the whole
            // line was a comment; a trailing comment is stripped and the line kept.
            return oldVal != line && line == "";
        }

        protected void Fastnotout(ref string line, int row)
        {
            if (Regex.IsMatch(line, FASTNOTOUT))
            {
                throw new CreateScriptException(row + 1 + "行目：FASTをFIRSTに修正してください。");
            }
        }

        protected void Fastout(ref string line, int row)
        {
            if (Regex.IsMatch(line, FASTOUT))
            {
                throw new CreateScriptException(row + 1 + "行目：FASTをFIRSTに修正してください。");
            }
        }

        protected bool Fastoutnextescape(ref string line, int row)
        {
            if (Regex.IsMatch(line, FASTOUTNEXTESCAPE))
            {
                throw new CreateScriptException(row + 1 + "行目：FASTをFIRSTに修正してください。");
            }
            return false;
        }

        protected void Firstnotout(ref string line, int row)
        {
            if (Regex.IsMatch(line, FIRSTNOTOUT))
            {
                MatchCollection matches = Regex.Matches(line, FIRSTNOTOUT);
                string firstnotoutVal;
                string firstnotoutTemplate;
                foreach (Match m in matches)
                {
                    // On a line's first output the enclosed text becomes spaces of the same
                    // length, so FIRSTNOTOUT(abc) gives three spaces; later outputs show "abc".
                    firstnotoutVal = m.Groups[P1].ToString();
                    firstnotoutTemplate = "%FIRSTNOTOUT(" + firstnotoutVal + ")%";
                    if (this.lstIsFast[row])
                    {
                        line = line.Replace(firstnotoutTemplate, Regex.Replace(firstnotoutVal, ".", " "));
                    }
                    else
                    {
                        line = line.Replace(firstnotoutTemplate, firstnotoutVal);
                    }
                }
            }
        }

        protected void Firstout(ref string line, int row)
        {
            if (Regex.IsMatch(line, FIRSTOUT))
            {
                MatchCollection matches = Regex.Matches(line, FIRSTOUT);
                string firstnotoutVal;
                string firstnotoutTemplate;
                foreach (Match m in matches)
                {
                    firstnotoutVal = m.Groups[P1].ToString();
                    firstnotoutTemplate = "%FIRSTOUT(" + firstnotoutVal + ")%";
                    // The reverse of Firstnotout: the text shows on the first output and becomes
                    // spaces afterward.
                    if (this.lstIsFast[row])
                    {
                        line = line.Replace(firstnotoutTemplate, firstnotoutVal);
                    }
                    else
                    {
                        line = line.Replace(firstnotoutTemplate, Regex.Replace(firstnotoutVal, ".", " "));
                    }
                }
            }
        }

        protected bool Firstoutnextescape(ref string line, int row)
        {
            bool isTrue = false;
            if (Regex.IsMatch(line, FIRSTOUTNEXTESCAPE))
            {
                MatchCollection matches = Regex.Matches(line, FIRSTOUTNEXTESCAPE);
                string firstnotoutVal;
                string firstnotoutTemplate;
                foreach (Match m in matches)
                {
                    firstnotoutVal = m.Groups[P1].ToString();
                    firstnotoutTemplate = "%FIRSTOUTNEXTESCAPE(" + firstnotoutVal + ")%";
                    // The first output keeps the enclosed text; later ones return true, so
                    // MakeCore writes nothing for this line.
                    if (this.lstIsFast[row])
                    {
                        line = line.Replace(firstnotoutTemplate, firstnotoutVal);
                    }
                    else
                    {
                        isTrue = true;
                    }
                }
            }
            return isTrue;
        }
    }
}
