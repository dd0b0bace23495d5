/*
 * Base class for template expanders that turn template lines and named replacement columns into
 * text. Each column has a TemplateValue and one value per record. The class defines the marker
 * syntax as regex and literal constants, and provides helpers that find where a %START% block
 * ends, read a Case header into caseAreaName and byName, and narrow a block to its matching [tag]
 * section. In-line modifiers such as SubStr, Replace or Upper rewrite a value or a whole line.
 * ChkCaseAreaName must run before GetBlocLineCount and GetCaseArea, because both read the fields
 * it sets. Subclasses implement the abstract Replace that applies the modifiers to one line.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace ObnoNo.TLAnalysis
{
    public abstract class CreateScript
    {
        //改行
        protected const string KAIGYO = "\r\n";

        //入力置換値
        protected const string TEMPLATE_VALUE = "%[^%]+%";

        //ブロック範囲制御
        protected const string START = "%START%";
        /// <summary>
        /// As an IndexOf target this also matches %END%.#By(...)# lines, so GetBlocLineCount tells
        /// the two forms apart itself.
        /// </summary>
        protected const string END = "%END%";
        protected const string END_EX = "%END%.#By\\((?<P2>.+)\\)#";        //%END%.#By(strBy)#

        //支援
        protected const string FASTNOTOUT = "%FASTNOTOUT\\((?<P1>.+?)\\)%";     //エスケープ文字付きの置換文字列
        protected const string FASTOUT = "%FASTOUT\\((?<P1>.+?)\\)%";           //エスケープ文字付きの置換文字列
        protected const string FASTOUTNEXTESCAPE = "%FASTOUTNEXTESCAPE\\((?<P1>.+?)\\)%";    //エスケープ文字付きの置換文字列
        protected const string FIRSTNOTOUT = "%FIRSTNOTOUT\\((?<P1>.+?)\\)%";   //オプション文字列
        protected const string FIRSTOUT = "%FIRSTOUT\\((?<P1>.+?)\\)%";         //オプション文字列
        protected const string FIRSTOUTNEXTESCAPE = "%FIRSTOUTNEXTESCAPE\\((?<P1>.+?)\\)%"; //オプション文字列

        //行内オプション
        protected const string DISTINCT_AREA = "%START%\\.#Distinct\\(%(?<P1>.+)%\\)#";                      //%START%.#Distinct(%ユニーク対象名%)#
        protected const string DISTINCT_AREA_EX = "%START%\\.#Distinct\\(%(?<P1>.+)%\\)#\\.#Remove\\(%(?<P2>.+)%\\)#"; //%START%.#Distinct(%ユニーク対象名%)#.#Remove(%削除対象名%)#
        protected const string ONE_AREA = "%START%.#One#";                                //%START%.#One#
        protected const string LOOP_AREA = "%START%\\.#Loop\\((?<P1>.+)\\)#";              //%START%.#Loop(N)#
        protected const string CASE = "%START%\\.#Case\\(%(?<P1>.+)%\\)#";                 //%START%.#Case(%条件対象名%)#
        protected const string CASE_EX = "%START%\\.#Case\\(%(?<P1>.+)%\\)#.#By\\((?<P2>.+)\\)#";      //%START%.#Case(%条件対象名%)#.#By(strBy)#
        protected const string GROUP = "%START%\\.#Group\\(%(?<P1>.+)%\\)#";               //%START%.#Group(%グループ対象名%)#
        /// <summary>
        /// When used as a regex, the lookahead keeps it from matching .#ForEachEnd#.
        /// </summary>
        protected const string FOREACH = ".#ForEach(?!End)#";        //.#ForEach#
        protected const string FOREACH_START = ".#ForEach#";         //.#ForEach#
        protected const string FOREACH_END = ".#ForEachEnd#";        //.#ForEachEnd#
        protected const string ONE = ".#One#";                       //.#One#
        protected const string DISTINCT = ".#Distinct#";             //.#Distinct#

        //オプション文字列[制御]
        protected const string SUBSTR = "\\.#SubStr\\(\\d+?,\\d+?\\)#";                    //.#SubStr(0,1)#
        protected const string _SUBSTR = "\\.#SubStr\\((?<P1>\\d+?),(?<P2>\\d+?)\\)#";      //.#SubStr(0,1)#
        protected const string REMOVE = "\\.#Remove\\(\\d+?,\\d+?\\)#";                    //.#Remove(0,1)#
        protected const string _REMOVE = "\\.#Remove\\((?<P1>\\d+?),(?<P2>\\d+?)\\)#";      //.#Remove(0,1)#

        //オプション文字列[変換]
        protected const string INIT_LOWER = ".#InitLower#";     //.#InitLower#
        protected const string INIT_UPPER = ".#InitUpper#";     //.#InitUpper#
        protected const string INIT_UPPER2 = ".#InitUpper2#";   //.#InitUpper2#
        protected const string UPPER = ".#Upper#";              //.#Upper#
        protected const string LOWER = ".#Lower#";              //.#Lower#
        
        //オプション文字列[置換]
        protected const string REPLACE = "\\.#Replace\\(.+?,.+?\\)#";           //.#Replace(, )#
        protected const string _REPLACE = "\\.#Replace\\((?<P1>.+?),(?<P2>.+?)\\)#";  //.#Replace(, )#
        protected const string P1 = "P1";   //No1の値
        protected const string P2 = "P2";   //No2の値

        //特殊文字列
        protected const string NOW = "%NOW\\((?<P1>.+?)\\)%";            //%NOW(ddd)%
        protected const string USERNAME = "%USERNAME%";                  //%USERNAME%
        protected const string NOW2 = "%NOW2\\((?<P1>.+?)\\)%";           //%NOW2(ddd)%
        protected const string USERNAME2 = "%USERNAME2%";                //%USERNAME2%
        protected const string LOOP_COUNT = "%LOOP_COUNT%";              //%LOOP_COUNT%
        /// <summary>
        /// P1 is a numeric format applied to the one-based loop count.
        /// </summary>
        protected const string LOOP_COUNT_FORMAT = "%LOOP_COUNT\\((?<P1>.+?)\\)%";   //%LOOP_COUNT(0000)%
        protected const string ROWNUM = "%ROWNUM%";          //%ROWNUM%
        protected const string NOT_LINE_FIELD = "%NLF%";      //%NLF%
        /// <summary>
        /// #// followed by at least one character marks a template comment.
        /// </summary>
        protected const string COMMENT = "#//.+";             //コメント

        protected const string INIT_CAP = ".#InitCap#";      //.#InitCap#
        protected const string INIT_CAP2 = ".#InitCap2#";     //.#InitCap2#
        /// <summary>
        /// Drops every underscore and keeps the case of the first character and of each character
        /// after an underscore, lower-casing the rest; with no == 2 the first character is
        /// lower-cased as well. For example, "USER_NAME" gives "UserName" with 1 and "userName"
        /// with 2. A null str throws.
        /// </summary>
        public string InitCap(string str,int no)
        {
            //先頭文字や「_」の次の文字はそのまま、それ以外は小文字にする
            StringBuilder sb = new StringBuilder();
            bool isUpper = true;
            for (int i = 0; i < str.Length; i++)
            {
                char c = str[i];
                if (no == 2 && i == 0)
                {
                    //２(小文字２個目以降）の場合で先頭行の場合は小文字にする
                    c = c.ToString().ToLower()[0];
                }
                if (c == '_')
                {
                    isUpper = true;
                }
                else if (isUpper)
                {
                    sb.Append(c);
                    isUpper = false;
                }
                else
                {
                    sb.Append(c.ToString().ToLower());
                    isUpper = false;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Replacement columns. Each column's LstValue is indexed by record number, so every column
        /// needs an entry for each record index used.
        /// </summary>
        protected List<ReplaceValue> lstRepVal;
        /// <summary>
        /// Template lines, indexed by line number by every block helper.
        /// </summary>
        protected List<string> lstLine;
        /// <summary>
        /// Set by ChkCaseAreaName for the current line. An empty value means the line has no Case
        /// header.
        /// </summary>
        protected string caseAreaName;

        protected string groupAreaName;

        public CreateScript(List<ReplaceValue> lstRepVal, List<string> lstLineTemplate)
        {
            this.lstRepVal = lstRepVal;
            this.lstLine = lstLineTemplate;
        }

        //エスケープ文字がある場合はTRUEを返す
        protected bool IsEscape(string line)
        {
            // A line counts as a control line when it contains %START% or %END% anywhere, or
            // begins with '['. The [tag] lines of Case blocks fall under the last rule.
            return line.IndexOf(START) >= 0 || 
                line.IndexOf(END) >= 0 || 
                (line.Length>0 && line[0] == '[');
        }

        //置換文字ならTRUEを返す
        protected static bool IsReplaceString(string line)
        {
            return Regex.IsMatch(line, TEMPLATE_VALUE);
        }

        //Nullか空文字の場合はTRUEを返す
        protected bool IsNullOrEmpty(string str)
        {
            return str == null || str.Length == 0;
        }

        /// <summary>
        /// The name from a Case header's .#By(...)# part. An empty value means blocks end at a
        /// plain %END%. It stays null until ChkCaseAreaName first runs.
        /// </summary>
        protected string byName;
        //対象ブロック行数の取得
        protected int GetBlocLineCount(int i)
        {
            // Returns i itself when line i has no %START% or when no closing line is found, so a
            // plain line forms a one-line block.
            int blocLineCount = i;
            if (lstLine[i].IndexOf(START) >= 0)
            {
                for (int j = i + 1; j < lstLine.Count; j++)
                {
                    // Without a By name, the first %END% that is not an %END%.#By( line closes the
                    // block; with one, only %END%.#By(name)# with that exact name does. For
                    // example, a header %START%.#Case(%T%)#.#By(x)# on 3, %END% on 7 and
                    // %END%.#By(x)# on 9 give 9.
                    if (byName == "" &&  lstLine[j].IndexOf(END) >= 0 && lstLine[j].IndexOf("%END%.#By(") < 0)
                    {
                        //終端までにByがない場合
                        blocLineCount = j;
                        break;
                    }
                    else if (byName != "" && lstLine[j].IndexOf("%END%.#By(" + byName + ")#") >= 0)
                    {
                        //終端までにByがある場合
                        blocLineCount = j;
                        break;
                    }
                }
            }
            return blocLineCount;
        }

        //%START%.#Loop(N)#で指定したループ数を返す
        protected int GetLoopBlocCount(int i)
        {
            // Returns 1 when the line has no %START%.#Loop(N)#. Otherwise N is parsed with
            // int.TryParse, so Loop(3) gives 3 and a negative number comes through unchanged.
            int blocCount = 1;
            MatchCollection mc1 = Regex.Matches(lstLine[i], LOOP_AREA);
            foreach (Match mtch1 in mc1)
            {
                if (!int.TryParse(mtch1.Groups[P1].ToString(), out blocCount))
                {
                    //ループ回数の取得に失敗した場合は1とする
                    blocCount = 1;
                }
            }
            return blocCount;
        }

        protected void ChkCaseAreaName(int i)
        {
            //%START%.#Case(%N%)#内の置換文字列名を取得
            //Matchコレクションを取得
            caseAreaName = "";
            byName = "";
            MatchCollection mc1 = Regex.Matches(lstLine[i], CASE);
            foreach (Match mtch1 in mc1)
            {
                caseAreaName = mtch1.Groups[P1].ToString();
                // CASE_EX matches only when the header also carries .#By(name)#. For example,
                // %START%.#Case(%KIND%)#.#By(k)# sets caseAreaName to KIND and byName to k.
                MatchCollection mc2 =Regex.Matches(lstLine[i], CASE_EX);
                foreach (Match mtch2 in mc2)
                {
                    byName = mtch2.Groups[P2].ToString();
                }
            }
        }

        //対象ケースエリアの取得
        protected void GetCaseArea(ref int blocLineCount, int lstValueIdx, ref int newStart)
        {
            //Case
            if (!IsNullOrEmpty(caseAreaName))
            {
                //条件文字列を取得
                for (int repCount = 0; repCount < lstRepVal.Count; repCount++)
                {
                    // Only the column whose name, without percent signs, equals caseAreaName is
                    // used; its value for this record picks the tag.
                    ReplaceValue rpv = lstRepVal[repCount];
                    string templateValue = rpv.TemplateValue.Replace("%", "");
                    string repValue = rpv.LstValue[lstValueIdx];

                    if (caseAreaName == templateValue)
                    {
                        //%N%が合致した場合[Tag]（%N%が繰り返しブロックに存在する場合は繰り返す）
                        string caseAreaByNameValue = "";
                        if (byName != "")
                        {
                            caseAreaByNameValue = byName + ".";
                        }
                        // Scans from newStart for the first tag line that matches. Candidates are
                        // [value], [""] when the value is empty, an empty [], or the wildcard
                        // [#*#], each prefixed with byName and a dot when By is set. If none
                        // matches, newStart ends past blocLineCount and the caller emits nothing
                        // for the block.
                        while (newStart <= blocLineCount)
                        {
                            if (lstLine[newStart].IndexOf("[" + caseAreaByNameValue + "\"\"]") >= 0 && repValue == "" ||    //Case EX
                                lstLine[newStart].IndexOf("[" + caseAreaByNameValue + repValue + "]") >= 0 ||               //Case EX
                                lstLine[newStart].IndexOf("[" + caseAreaByNameValue + "]") >= 0 ||                          //Case
                                lstLine[newStart].IndexOf("[" + caseAreaByNameValue + "#*#]") >= 0)                         //No（*）
                            {
                                // The section starts after the tag and ends before the next line
                                // containing "[" plus the prefix; without By, any line containing
                                // "[" ends it. For example, block 2..10 with [A] on 3, [B] on 6
                                // and value A gives newStart 4 and blocLineCount 5.
                                newStart++;
                                int cnt = newStart;
                                for (; blocLineCount >= cnt; cnt++)
                                {
                                    if (lstLine[cnt].Length != 0 && lstLine[cnt].IndexOf("[" + caseAreaByNameValue) != -1)
                                    {
                                        break;
                                    }
                                }
                                blocLineCount = cnt - 1;
                                break;
                            }
                            newStart++;
                        }
                        // Stops at the first column whose name matches.
                        break;
                    }
                }
            }
        }

        #region 特殊文字置換処理

        //Upper等の制御
        protected bool UpperLower(string line, string templateValue, ref string repValue, StringBuilder sb)
        {
            return UpperLower(line, templateValue, ref repValue, sb,"");
        }

        /// <summary>
        /// Each modifier found right after templateValue in the line rewrites repValue and replaces
        /// placeholder plus modifier in sb. Each step starts from the value the previous step left,
        /// so the changes chain. Returns true if any modifier was present, even when the value was
        /// empty. exStr2 is inserted only for InitLower, InitUpper, Upper and Lower.
        /// </summary>
        protected bool UpperLower(string line, string templateValue, ref string repValue, StringBuilder sb,string exStr2)
        {
            bool ret = false;
            //.#InitCap#
            if (line.IndexOf(templateValue + INIT_CAP) >= 0)
            {
                // An empty value skips the Substring-based rewrites, so the marker text stays in
                // sb unchanged.
                if (repValue.Length > 0)
                {
                    repValue = InitCap(repValue,1);
                    sb.Replace(templateValue + INIT_CAP, repValue);
                }
                ret = true;
            }

            //.#InitCap2#
            if (line.IndexOf(templateValue + INIT_CAP2) >= 0)
            {
                if (repValue.Length > 0)
                {
                    repValue = InitCap(repValue,2);
                    sb.Replace(templateValue + INIT_CAP2, repValue);
                }
                ret = true;
            }

            //.#InitLower#
            if (line.IndexOf(templateValue + exStr2 + INIT_LOWER) >= 0)
            {
                if (repValue.Length > 0)
                {
                    repValue = repValue.Substring(0, 1).ToLower() + repValue.Substring(1);
                    sb.Replace(templateValue + exStr2 + INIT_LOWER, repValue);
                }
                ret = true;
            }

            //.#InitUpper2#
            if (line.IndexOf(templateValue + INIT_UPPER2) >= 0)
            {
                if (repValue.Length > 0)
                {
                    // Lower-cases the whole value and then capitalises the first character. For
                    // example, "hELLO wORLD" becomes "Hello world".
                    repValue = repValue.ToLower();
                    repValue = repValue.Substring(0, 1).ToUpper() + repValue.Substring(1);
                    sb.Replace(templateValue + INIT_UPPER2, repValue);
                }
                ret = true;
            }

            //.#InitUpper#
            if (line.IndexOf(templateValue + exStr2 + INIT_UPPER) >= 0)
            {
                if (repValue.Length > 0)
                {
                    repValue = repValue.Substring(0, 1).ToUpper() + repValue.Substring(1);
                    sb.Replace(templateValue + exStr2 + INIT_UPPER, repValue);
                }
                ret = true;
            }

            //.#Upper#
            if (line.IndexOf(templateValue + exStr2 + UPPER) >= 0)
            {
                repValue = repValue.ToUpper();
                ret = true;
                sb.Replace(templateValue + exStr2 + UPPER, repValue);
            }

            //.#Lower#
            if (line.IndexOf(templateValue + exStr2 + LOWER) >= 0)
            {
                repValue = repValue.ToLower();
                ret = true;
                sb.Replace(templateValue + exStr2 + LOWER, repValue);
            }
            return ret;
        }

        //SubStr
        protected bool SubStr(string line, string templateValue, ref string repValue)
        {
            // Unlike UpperLower, returns through repValue the whole line with each
            // %X%.#SubStr(p1,p2)# replaced, not just the value.
            string str = line;
            string val = repValue;
            bool ret = false;
            string repValueOrg = repValue;
            if (Regex.IsMatch(line, templateValue + SUBSTR))
            {
                MatchCollection mc = Regex.Matches(line, templateValue + _SUBSTR);
                foreach (Match mtch in mc)
                {
                    // \d+ allows digits only, so int.Parse fails only for numbers beyond the int
                    // range.
                    int p1 = int.Parse(mtch.Groups[P1].ToString());
                    int p2 = int.Parse(mtch.Groups[P2].ToString());
                    ret = true;
                    // Out-of-range arguments keep the full value. For value "ABCDE", SubStr(1,3)
                    // gives "BCD", and SubStr(4,3) gives "ABCDE" because 4 + 3 exceeds the length
                    // 5.
                    if (repValue.Length > p1 && repValue.Length >= p1 + p2)
                    {
                        val = repValue.Substring(p1, p2);
                    }
                    else
                    {
                        val = repValueOrg;
                    }
                    string tmp = ".#SubStr(" + p1 + "," + p2 + ")#";
                    str = str.Replace(templateValue + tmp, val);
                }
                repValue = str;
            }
            return ret;
        }
        //Remove
        protected bool Remove(string line, string templateValue, ref string repValue)
        {
            // Same shape as SubStr, but deletes p2 characters starting at p1. For example, "ABCDE"
            // with Remove(1,3) gives "AE".
            string str = line;
            string val = repValue;
            bool ret = false;
            string repValueOrg = repValue;
            if (Regex.IsMatch(line, templateValue + REMOVE))
            {
                MatchCollection mc = Regex.Matches(line, templateValue + _REMOVE);
                foreach (Match mtch in mc)
                {
                    int p1 = int.Parse(mtch.Groups[P1].ToString());
                    int p2 = int.Parse(mtch.Groups[P2].ToString());
                    ret = true;
                    if (repValue.Length > p1 && repValue.Length >= p1 + p2)
                    {
                        val = repValue.Remove(p1, p2);
                    }
                    else
                    {
                        val = repValueOrg;
                    }
                    string tmp = ".#Remove(" + p1 + "," + p2 + ")#";
                    str = str.Replace(templateValue + tmp, val);
                }
                repValue = str;
            }
            return ret;
        }

        //Replace
        protected bool Replace(string line, string templateValue, ref string repValue)
        {
            // Each match replaces every P1 with P2 in the original value, then puts the result in
            // place of the marker; repValue returns the rewritten line. For example, "a-b-c" with
            // %X%.#Replace(-,_)# gives "a_b_c".
            string str = line;
            string val = repValue;
            bool ret = false;
            if (Regex.IsMatch(line, templateValue + REPLACE))
            {
                MatchCollection mc = Regex.Matches(line, templateValue + _REPLACE);
                foreach (Match mtch in mc)
                {
                    string p1 = mtch.Groups[P1].ToString();
                    string p2 = mtch.Groups[P2].ToString();
                    val = repValue.Replace(p1, p2);
                    ret = true;
                    string tmp = ".#Replace(" + p1 + "," + p2 + ")#";
                    str = str.Replace(templateValue + tmp, val);
                }
                repValue = str;
            }
            return ret;
        }

        //NOW
        protected bool Now(ref string line)
        {
            bool ret = false;
            if (Regex.IsMatch(line, NOW))
            {
                // DateTime.Now is read again for each match, so every marker gets the current
                // local time formatted with its own P1.
                MatchCollection mc = Regex.Matches(line, NOW);
                foreach (Match mtch in mc)
                {
                    string p1 = mtch.Groups[P1].ToString();
                    string tmp = "%NOW(" + p1 + ")%";
                    line = line.Replace(tmp, DateTime.Now.ToString(p1));
                }
                ret = true;
            }
            return ret;
        }

        //USERNAME
        protected bool Username(ref string line)
        {
            bool ret = false;
            if (line != "")
            {
                // Every %USERNAME% gets Environment.UserName, the account running the process.
                if (line.IndexOf(USERNAME) >= 0)
                {
                    line = line.Replace(USERNAME, System.Environment.UserName);
                    ret = true;
                }
            }
            return ret;
        }

        //NOW2
        protected bool Now2(ref string line)
        {
            bool ret = false;
            // Behaves like Now, with the %NOW2(...)% marker.
            if (Regex.IsMatch(line, NOW2))
            {
                MatchCollection mc = Regex.Matches(line, NOW2);
                foreach (Match mtch in mc)
                {
                    string p1 = mtch.Groups[P1].ToString();
                    string tmp = "%NOW2(" + p1 + ")%";
                    line = line.Replace(tmp, DateTime.Now.ToString(p1));
                }
                ret = true;
            }
            return ret;
        }

        //USERNAME2
        protected bool Username2(ref string line)
        {
            bool ret = false;
            if (line != "")
            {
                // Behaves like Username, with the %USERNAME2% marker.
                if (line.IndexOf(USERNAME2) >= 0)
                {
                    line = line.Replace(USERNAME2, System.Environment.UserName);
                    ret = true;
                }
            }
            return ret;
        }

        //LOOP_COUNT
        protected bool LoopCount(ref string line, int cnt)
        {
            bool ret = false;
            if (line != "")
            {
                if (line.IndexOf(LOOP_COUNT) >= 0)
                {
                    // cnt is zero-based and the output is cnt + 1, so the first pass prints 1.
                    line = line.Replace(LOOP_COUNT, (cnt + 1).ToString());
                    ret = true;
                }
            }
            if (Regex.IsMatch(line, LOOP_COUNT_FORMAT))
            {
                MatchCollection mc = Regex.Matches(line, LOOP_COUNT_FORMAT);
                foreach (Match mtch in mc)
                {
                    string p1 = mtch.Groups[P1].ToString();
                    string tmp = "%LOOP_COUNT(" + p1 + ")%";
                    // A format made only of full-width zeros is turned into the same number of
                    // ASCII zeros and used for formatting, and the result then goes through
                    // Utility.Util.HalfToFull. For example, (０００) with cnt 4 gives 005 before that
                    // call.
                    if (Regex.IsMatch(p1, "^０+$"))
                    {
                        StringBuilder sb = new StringBuilder();
                        foreach (char a in p1)
                        {
                            sb.Append('0');
                        }
                        string val = (cnt + 1).ToString(sb.ToString());
                        val = Utility.Util.HalfToFull(val);
                        line = line.Replace(tmp, val);
                    }
                    else
                    {
                        // Any other format is a .NET numeric format. For example,
                        // %LOOP_COUNT(000)% with cnt 4 gives 005.
                        line = line.Replace(tmp, (cnt + 1).ToString(p1));
                    }
                }
                ret = true;
            }
            return ret;
        }

        //ROWNUM
        protected bool RowNum(ref string line, int lineIdx)
        {
            bool ret = false;
            if (line != "")
            {
                if (line.IndexOf(ROWNUM) >= 0)
                {
                    // lineIdx is inserted as is, with no + 1, unlike LoopCount.
                    line = line.Replace(ROWNUM, lineIdx.ToString());
                    ret = true;
                }
            }
            return ret;
        }
        #endregion

        /// <summary>
        /// An implementation substitutes the values of record lstValueIdx into sb, starting with
        /// column lstRepValStart. It returns the template line index the caller continues from.
        /// </summary>
        protected abstract int Replace(StringBuilder sb, int lstRepValStart, int lineIdx, int lstValueIdx, string line);
    }
}
