/*
 * Runs tl.exe as a separate process in a fresh working folder and checks what it prints and the
 * files it writes. The inputs are a CSV, or an Excel book read through a settings file under
 * conf/xlsconf; parameter errors are checked too. Runs whose text goes to the clipboard use
 * RunTlInProcess instead, since the clipboard is read inside the test process. The CSV, template
 * and book come from Samples, and Samples.Generated is the text each successful run should
 * produce.
 */
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace TL.Tests
{
    public class TLConTests
    {
        [Fact]
        public void NoArgumentsPrintsTheHelp()
        {
            using (new WorkFolder())
            {
                string printed = Programs.RunTl();
                Assert.Contains("□パラメータ（ファイルへ出力する場合）", printed);
                Assert.Contains("-xlsconf", printed);
                // /? prints exactly the same help as a run with no arguments.
                Assert.Equal(printed, Programs.RunTl("/?"));
            }
        }

        [Fact]
        public void CsvAndTemplateToAFileInTheAskedEncoding()
        {
            using (var w = new WorkFolder())
            {
                Samples.WriteCsvAndTemplate(w);
                string printed = Programs.RunTl("-in", "a.csv", "-tpl", "t.txt", "-out", "out.txt", "-enc", "unicode");
                // The printed output path is the full path under the working folder, though -out
                // gave only a file name.
                Assert.Contains("出力パス：" + Path.Combine(w.Dir, "out.txt"), printed);
                byte[] bytes = File.ReadAllBytes(Path.Combine(w.Dir, "out.txt"));
                // "unicode" gives UTF-16 little-endian, with its byte-order mark ahead of the
                // text.
                Assert.Equal(Encoding.Unicode.GetPreamble().Concat(Encoding.Unicode.GetBytes(Samples.Generated)), bytes);
            }
        }

        [Fact]
        public void ParameterErrorsPrintTheirMessageAndWriteNothing()
        {
            using (var w = new WorkFolder())
            {
                Samples.WriteCsvAndTemplate(w);
                string printed = Programs.RunTl("-in", "a.csv", "-tpl", "t.txt", "-out", "out.txt", "-enc", "euc");
                Assert.Contains("-enc エンコードの値が正しくありません：euc", printed);
                Assert.Contains("パラメータ不正による終了。", printed);
                Assert.False(File.Exists(Path.Combine(w.Dir, "out.txt")));

                Assert.Contains("パラメータが正しくありません。誤ったパラメータ：-x", Programs.RunTl("-in", "a.csv", "-x", "t.txt"));
                // Three arguments, where -tpl lacks its value, give the count message.
                Assert.Contains("パラメータの数が正しくありません。", Programs.RunTl("-in", "a.csv", "-tpl"));
                Assert.Contains("-tpl テンプレートファイルパスが指定されていません。", Programs.RunTl("-in", "a.csv"));
            }
        }

        [Fact]
        public void MissingFilesBadCsvAndFastTagsAreReported()
        {
            using (var w = new WorkFolder())
            {
                Samples.WriteCsvAndTemplate(w);
                // Both missing files are reported in the same run, not only the first.
                string printed = Programs.RunTl("-in", "none.csv", "-tpl", "none.txt", "-out", "out.txt");
                Assert.Contains("CSVファイルが存在しません。", printed);
                Assert.Contains("テンプレートファイルが存在しません。", printed);

                w.Write("bad.csv", "NAME,TYPE", "userId,String", "age");
                // bad.csv's third line has a single field; it is the second data row below the
                // header, hence データ部2行目 and 列数：1.
                Assert.Contains("データ行（データ部2行目）の列数：1", Programs.RunTl("-in", "bad.csv", "-tpl", "t.txt", "-out", "out.txt"));

                w.Write("fast.txt", "%START%", "%FASTOUT(,)%%NAME%", "%END%");
                // A template using the FASTOUT tag is rejected, and out.txt is never created.
                Assert.Contains("テンプレートファイルが正しくありません。", Programs.RunTl("-in", "a.csv", "-tpl", "fast.txt", "-out", "out.txt"));
                Assert.False(File.Exists(Path.Combine(w.Dir, "out.txt")));
            }
        }

        [Fact]
        public void WithoutOutTheTextGoesToTheClipboard()
        {
            using (var w = new WorkFolder())
            {
                Samples.WriteCsvAndTemplate(w);
                var result = Programs.RunTlInProcess("-in", "a.csv", "-tpl", "t.txt");
                Assert.Contains("□クリップボードの場合で実行します。", result.Item1);
                Assert.Equal(Samples.Generated, result.Item2);
            }
        }
        private static void WriteBook(WorkFolder w, bool allSheets, string sheetName)
        {
            Samples.WriteBook(w);
            // The settings file has eleven lines. allSheets swaps the first two flags and sets
            // "java", which the all-sheets test finds as the extension of each sheet's output
            // file; sheetName fills the fourth line.
            w.Write("conf/xlsconf/book.xlsx.txt", allSheets ? "True" : "False", allSheets ? "False" : "True", allSheets ? "java" : "",
                sheetName, "A2", "B2", "False", "A3", "", "", "False");
        }

        [Fact]
        public void ExcelSheetToAFile()
        {
            using (var w = new WorkFolder())
            {
                WriteBook(w, false, "一覧");
                string printed = Programs.RunTl("-in", "book.xlsx", "-tpl", "t.txt", "-out", "out.txt", "-enc", "utf8", "-xlsconf", "book.xlsx.txt");
                Assert.Contains("変換開始（シート名：一覧）", printed);
                Assert.Equal(Samples.Generated, w.Read("out.txt"));
            }
        }

        [Fact]
        public void AllExcelSheetsToOneFileEachInTheOutFolder()
        {
            using (var w = new WorkFolder())
            {
                WriteBook(w, true, "");
                Directory.CreateDirectory(Path.Combine(w.Dir, "out"));
                // Here -out names an existing folder, and each sheet is written to a file named
                // after that sheet.
                Programs.RunTl("-in", "book.xlsx", "-tpl", "t.txt", "-out", "out", "-enc", "utf8", "-xlsconf", "book.xlsx.txt");
                Assert.Equal(Samples.Generated, w.Read("out/一覧.java"));
                // Sheet2 holds only the first data row, so the %START%…%END% block is repeated for
                // userId alone.
                Assert.Equal("class VO {\r\n    private String userId;\r\n}\r\n", w.Read("out/Sheet2.java"));
            }
        }

        [Fact]
        public void ExcelSheetToTheClipboard()
        {
            using (var w = new WorkFolder())
            {
                WriteBook(w, false, "一覧");
                var result = Programs.RunTlInProcess("-in", "book.xlsx", "-tpl", "t.txt", "-xlsconf", "book.xlsx.txt");
                Assert.Equal(Samples.Generated, result.Item2);
            }
        }

        [Fact]
        public void ExcelSettingsErrorsPrintTheirMessage()
        {
            using (var w = new WorkFolder())
            {
                // These settings name a sheet that the book does not have.
                WriteBook(w, false, "無いシート");
                Assert.Contains("指定されたシート名は存在しません。", Programs.RunTl("-in", "book.xlsx", "-tpl", "t.txt", "-out", "out.txt", "-xlsconf", "book.xlsx.txt"));
                Assert.Contains("-xlsconf ファイルがxls,xlsxの場合の設定のファイル名が指定されていません。", Programs.RunTl("-in", "book.xlsx", "-tpl", "t.txt", "-out", "out.txt"));
                Assert.Contains("-xlsconfは、conf/xlsconf内のファイル名を指定してください。", Programs.RunTl("-in", "book.xlsx", "-tpl", "t.txt", "-out", "out.txt", "-xlsconf", "none.txt"));

                // These are the same settings with "A1,ZZ1" on the ninth line; ZZ1 is reported,
                // and no output file is written.
                w.Write("conf/xlsconf/book.xlsx.txt", "False", "True", "", "一覧", "A2", "B2", "False", "A3", "A1,ZZ1", "", "False");
                Assert.Contains("その他データセルが正しくありません。（ZZ1）", Programs.RunTl("-in", "book.xlsx", "-tpl", "t.txt", "-out", "out.txt", "-xlsconf", "book.xlsx.txt"));
                Assert.False(File.Exists(Path.Combine(w.Dir, "out.txt")));
            }
        }
    }
}
