/*
 * Small path and text-file helpers built on FileInfo, File, StreamReader and StreamWriter. The
 * three path helpers return null for a null path, and OpenFile returns null when the file does not
 * exist. Both WriteFile overloads create a missing parent directory and then overwrite the target
 * file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace FileUtil
{
    public class FileIO
    {
        public string GetFileNameNonKakutyoshi(string path)
        {
            if (path == null)
            {
                return null;
            }
            FileInfo fi = new FileInfo(path);
            // Only the last extension is dropped, so "a.b.txt" gives "a.b".
            return Path.GetFileNameWithoutExtension(fi.Name);
        }

        public string GetFileName(string path)
        {
            if (path == null)
            {
                return null;
            }
            FileInfo fi = new FileInfo(path);
            return fi.Name;
        }

        public string GetDirectoryName(string path)
        {
            if (path == null)
            {
                return null;
            }
            FileInfo fi = new FileInfo(path);
            // Only the file name at the end is cut off; the trailing separator stays on the result.
            return path.Substring(0, path.Length - fi.Name.Length);
        }

        public List<String> OpenFile(string path)
        {
            // A missing file yields null rather than an empty list, so callers must tell the two
            // cases apart.
            if (!File.Exists(path))
            {
                return null;
            }
            List<String> lstLine = new List<string>();
            // Lines are decoded with Encoding.Default. ReadLine strips the line terminators, so
            // the original line endings are not kept.
            using (StreamReader sr = new StreamReader(path, Encoding.Default))
            {
                string line = null;
                while ((line = sr.ReadLine()) != null)
                {
                    lstLine.Add(line);
                }
            }
            return lstLine;
        }

        public void WriteFile(string path, string str, string enc)
        {
            FileInfo fi = new FileInfo(path);
            // The parent folder is created first because StreamWriter cannot create a file in a
            // directory that does not exist.
            if (!Directory.Exists(fi.DirectoryName))
            {
                Directory.CreateDirectory(fi.DirectoryName);
            }

            Encoding encoding = null;
            // Names are matched exactly and in lower case. "sjis", any unknown name and null all
            // use Encoding.Default, and "utf8" writes UTF-8 without a byte order mark.
            if (enc == "sjis")
            {
                encoding = Encoding.Default;
            }
            else if (enc == "utf8")
            {
                encoding = new UTF8Encoding(false);
            }
            else if (enc == "unicode")
            {
                encoding = Encoding.Unicode;
            }
            else
            {
                encoding = Encoding.Default;
            }

            // append is false, so an existing file is overwritten.
            using (StreamWriter sw = new StreamWriter(path, false, encoding))
            {
                sw.Write(str);
            }
        }

        public void WriteFile(string fileName, List<String> lst)
        {
            StreamWriter outFile = null;
            try
            {
                FileInfo fi = new FileInfo(fileName);
                if (!Directory.Exists(fi.DirectoryName))
                {
                    Directory.CreateDirectory(fi.DirectoryName);
                }
                // This overload always writes with Encoding.Default and has no encoding choice.
                outFile = new StreamWriter(fileName, false, Encoding.Default);
                foreach (string str in lst)
                {
                    // WriteLine adds a terminator after every entry, including the last one.
                    outFile.WriteLine(str);
                }
            }
            finally
            {
                // outFile stays null if directory creation or opening fails. Closing in finally
                // releases the file even when a write throws.
                if (outFile != null)
                {
                    outFile.Close();
                }
            }
        }
    }
}
