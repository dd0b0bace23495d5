/*
 * Exception for script-building errors; only the message constructor is public, so every instance
 * carries a message.
 */
using System;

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
