/*
 * Expands the template once for each record and returns one WriteFileValue per record, named by
 * that record's value in the first replacement column. For each line, Make reads any Case header,
 * finds where the block ends and narrows it to the matching tag section. It then copies lines,
 * skipping control lines and substituting placeholders through the Replace override.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace ObnoNo.TLAnalysis
{
    public class MultiOutCreateScript : CreateScript
    {
        public MultiOutCreateScript(List<ReplaceValue> lstRepVal, List<string> lstLineTemplate) : base(lstRepVal, lstLineTemplate) { }

        #region .#ForEach#無しの処理

        public List<WriteFileValue> Make()
        {
            List<WriteFileValue> retLst = new List<WriteFileValue>();
            // The record count comes from the first column, so every other column needs at least
            // that many values.
            for (int i = 0; i < lstRepVal[0].LstValue.Count; i++)
            {
                StringBuilder sb = new StringBuilder();
                WriteFileValue wfv = new WriteFileValue();
                //複数行文字列はブロック単位で出力する
                for (int j = 0; j < lstLine.Count; j++)
                {
                    // Must run before GetBlocLineCount and GetCaseArea, which read the byName and
                    // caseAreaName it sets.
                    ChkCaseAreaName(j);     //条件エリアを取得し変数へ保持
                    int blocLineCount = GetBlocLineCount(j);
                    // The unnarrowed end is kept so that j can jump past the whole block after a
                    // Case section is emitted.
                    int blocLineCountOrg = blocLineCount;

                    #region 条件処理エリア
                    //条件指定があれば終了行は変える（繰り返し処理はしない）(通常もしない)
                    int newStart = j;       //ブロック区切り行の処理を除外する用の変数
                    GetCaseArea(ref blocLineCount, i, ref newStart);    //条件エリアの絞り込み
                    #endregion

                    // The body runs exactly once.
                    for (int forCount = 1; forCount > 0; forCount--)
                    {
                        for (int k = newStart; k <= blocLineCount; k++)
                        {
                            string line = lstLine[k];

                            //置換文字がない場合はそのまま出力
                            if (IsEscape(line))
                            {
                                continue;
                            }
                            else if (CreateScript.IsReplaceString(line))
                            {
                                sb.Append(line);
                                // k takes the index that Replace returns; this override returns it
                                // unchanged.
                                k = Replace(sb, 0, k, i, line);
                                sb.Append(KAIGYO);
                            }
                            else
                            {
                                sb.Append(line);
                                sb.Append(KAIGYO);
                                //置換文があるブロック内に置換値がない場合は回避する
                                if(blocLineCount == k && blocLineCount == blocLineCountOrg)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    blocLineCount = blocLineCountOrg;
                    // The j++ of the loop then moves to the line after the block's end.
                    j = blocLineCount;
                }
                wfv.FileName = lstRepVal[0].LstValue[i];
                wfv.Value = sb.ToString();
                retLst.Add(wfv);
            }
            return retLst;
        }
        #endregion

        #region Replace処理
        protected override int Replace(StringBuilder sb, int lstRepValStart, int lineIdx, int lstValueIdx, string line)
        {
            for (int repCount = lstRepValStart; repCount < lstRepVal.Count; repCount++)
            {
                ReplaceValue rpv = lstRepVal[repCount];
                // Builds %NAME% whether or not TemplateValue already carries the percent signs.
                string templateValue = "%" + rpv.TemplateValue.Replace("%", "") + "%";
                string repValue = rpv.LstValue[lstValueIdx];

                //制御系
                UpperLower(line, templateValue, ref repValue, sb);
                if (SubStr(line, templateValue, ref repValue))
                {
                    // Replaces every copy of the raw line in the whole builder with the line that
                    // SubStr returned. repValue is then reset, so the plain substitution uses the
                    // unmodified value.
                    sb.Replace(line, repValue);
                    repValue = rpv.LstValue[lstValueIdx];
                }

                //繰り返し文字列行内に存在する置換文字を置換する
                sb.Replace(templateValue, repValue);
            }
            return lineIdx;
        }
        #endregion

    }
}
