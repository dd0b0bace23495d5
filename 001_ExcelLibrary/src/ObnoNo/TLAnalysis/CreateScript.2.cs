using System;
using System.Collections.Generic;

namespace ObnoNo.TLAnalysis
{
    // Exceptionをやめてもよかったけど、もう後には引けなくなっている・・・
    /// <summary>
    /// スクリプト作成で使用する自作例外
    /// </summary>
    public class CreateScriptException : System.Exception
    {
        public CreateScriptException(string msg)
            : base(msg)
        {
        }

        private CreateScriptException()
            : base()
        {
        }
    }
}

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
