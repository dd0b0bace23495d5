/*
 * Keeps a set of file paths, keyed and sorted by full path, each mapped either to itself or to a
 * file name taken from FileIO. Repeated paths are ignored, so the first value stored for a path
 * stays. Callers read the result either as the live dictionary or as copied key or value lists.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace FileUtil
{
    /// <summary>
    /// ファイルパスのリストを保持するクラス
    /// </summary>
    public class FilePathList
    {
        /// <summary>
        /// ファイルパスのリスト
        /// </summary>
        private SortedDictionary<string, string> dicPath = new SortedDictionary<string, string>();

        //--------------
        // method
        //--------------

        /// <summary>
        /// ファイルパスのリストにファイルパスを追加する。
        /// </summary>
        /// <param name="filePath">ファイルパス</param>
        public void AddFilePath(string filePath)
        {
            try
            {
                // Empty strings are skipped. A null path makes Add throw ArgumentNullException,
                // which derives from ArgumentException and so is swallowed below.
                if (filePath != "")
                {
                    // A duplicate key throws ArgumentException, caught below, so the existing
                    // entry is left unchanged.
                    this.dicPath.Add(filePath, filePath);
                }
            }
            catch (ArgumentException)
            {
                /* KEYが重複した場合はArgumentException発生 */
            }
        }

        /// <summary>
        /// ファイルパスのリストにファイル名を追加する。
        /// </summary>
        /// <param name="filePath">ファイルパス</param>
        public void AddFileName(string filePath)
        {
            // Only paths of existing files are added. File.Exists returns false for null, so a
            // null path is ignored here.
            if (filePath != "" && File.Exists(filePath))
            {
                string fileName = new FileIO().GetFileName(filePath);
                try
                {
                    // An entry already made by AddFilePath keeps its path value rather than being
                    // replaced by the file name.
                    if (!this.dicPath.ContainsKey(filePath))
                    {
                        this.dicPath.Add(filePath, fileName);
                    }
                }
                catch (ArgumentException)
                {
                    /* KEYが重複した場合はArgumentException発生 */
                }
            }
        }

        /// <summary>
        /// ファイルパスのリストにファイルパスを追加する。
        /// </summary>
        /// <param name="lstFilePath">ファイルパスのリスト</param>
        public void AddFilePathRange(List<string> lstFilePath)
        {
            if (lstFilePath == null)
            {
                return;
            }
            foreach(string str in lstFilePath)
            {
                this.AddFilePath(str);
            }
        }

        /// <summary>
        /// ファイルパスのリストにファイル名を追加する。
        /// </summary>
        /// <param name="lstFilePath">ファイルパスのリスト</param>
        public void AddFileNameRange(List<string> lstFilePath)
        {
            if (lstFilePath == null)
            {
                return;
            }
            foreach (string str in lstFilePath)
            {
                this.AddFileName(str);
            }
        }

        /// <summary>
        /// ファイルパスのリストを取得する
        /// </summary>
        /// <returns>ファイルパスのリスト</returns>
        public SortedDictionary<string, string> getFilePathDictionary()
        {
            // Returns the internal dictionary itself, so changes made by the caller alter this
            // list.
            return this.dicPath;
        }

        /// <summary>
        /// ファイルパスを取得する
        /// </summary>
        /// <returns>ファイルパス</returns>
        public List<string> GetFilePathListKey()
        {
            // Copies the keys into a new list, in the dictionary's sorted key order.
            List<string> lstStr = new List<string>();
            lstStr.AddRange(this.dicPath.Keys);
            return lstStr;
        }

        /// <summary>
        /// ファイルパスを取得する
        /// </summary>
        /// <returns>ファイルパス</returns>
        public List<string> GetFilePathListValue()
        {
            // Values come out in the same sorted key order, so index i matches index i of
            // GetFilePathListKey.
            List<string> lstStr = new List<string>();
            lstStr.AddRange(this.dicPath.Values);
            return lstStr;
        }
    }
}
