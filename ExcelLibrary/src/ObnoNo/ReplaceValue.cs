/*
 * Holds one placeholder and its values; ToString joins them with commas, so "T" with ["a","b"]
 * gives "T,a,b".
 */
using System.Collections.Generic;

namespace ObnoNo
{
    /// <summary>
    /// CSVを元にテンプレートを書き換える
    /// </summary>
    public class ReplaceValue
    {
        public string TemplateValue { get; set; }	//置換文字
        public List<string> LstValue { get; set; }  //値
        public override string ToString()
        {
            return TemplateValue + "," + string.Join(",", LstValue);
        }
    }
}
