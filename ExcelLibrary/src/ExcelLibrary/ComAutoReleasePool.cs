/*
 * Collects COM objects in a stack and releases each one with Marshal.ReleaseComObject when Dispose
 * runs, either at the end of a using block or from the finalizer. AddComObject registers any
 * non-null object. AddObject keeps only objects whose ToString reports a COM wrapper.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ExcelLibrary
{
    /// <summary>
    /// COMオブジェクトが確実に開放されるようにするためのクラス
    /// </summary>
    public class ComAutoReleasePool : IDisposable
    {
        /// <summary>
        /// Registered objects. Dispose walks them from the last pushed to the first, then sets this
        /// field to null.
        /// </summary>
        private Stack<object> st = new Stack<object>();

        /// <summary>
        /// COMオブジェクトの登録
        /// </summary>
        /// <param name="obj">登録するCOMオブジェクト</param>
        public void AddComObject(object obj)
        {
            if (obj != null)
            {
                this.st.Push(obj);
            }
        }

        /// <summary>
        /// object型で受け取ったCOMオブジェクトを登録
        /// </summary>
        /// <param name="obj">登録するCOMオブジェクト</param>
        public void AddObject(object obj)
        {
            if (obj != null)
            {
                // The default ToString of a runtime COM wrapper returns this type name, so plain
                // managed objects are skipped.
                if (obj.ToString() == "System.__ComObject")
                {
                    this.st.Push(obj);
                }
            }
        }

        /// <summary>
        /// リソースの開放処理
        /// </summary>
        public void Dispose()
        {
            // チェック　nullの場合は処理なし
            if (this.st != null)
            {
                // A failure releasing one object is swallowed so the rest are still released. A
                // second Dispose finds the stack null and does nothing.
                foreach (object obj in this.st)
                {
                    try
                    {
                        if (obj != null)
                        {
                            // COMオブジェクトを解放
                            Marshal.ReleaseComObject(obj);
                        }
                    }
                    catch (System.Exception)
                    {
                        // エラーがあっても処理続行
                    }
                }
            }

            // nullを入れないと開放されない。
            this.st = null;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~ComAutoReleasePool()
        {
            this.Dispose();
        }
    }
}
