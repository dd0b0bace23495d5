using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using Xunit;

// The programs read conf/ from the current folder, so no two tests may run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TL.Tests
{
    /// <summary>
    /// A fresh working folder, made current while the test runs, as a user starts the programs.
    /// </summary>
    public class WorkFolder : IDisposable
    {
        private readonly string previous = Environment.CurrentDirectory;
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "tl-" + Guid.NewGuid().ToString("N"));

        public WorkFolder()
        {
            Directory.CreateDirectory(Dir);
            Environment.CurrentDirectory = Dir;
        }

        public string Write(string name, params string[] lines)
        {
            string path = Path.Combine(Dir, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, string.Join("\r\n", lines) + "\r\n");
            return path;
        }

        public string Read(string name)
        {
            return File.ReadAllText(Path.Combine(Dir, name));
        }

        /// <summary>
        /// Writes an .xlsx book; each sheet is given as rows of cell texts (null leaves a cell
        /// empty), merged areas such as "A1:B1", and shapes as name/text pairs.
        /// </summary>
        public string Book(string name, params Tuple<string, string[][], string[], string[]>[] sheets)
        {
            var book = new XSSFWorkbook();
            foreach (var s in sheets)
            {
                var sheet = book.CreateSheet(s.Item1);
                for (int r = 0; r < s.Item2.Length; r++)
                {
                    var row = sheet.CreateRow(r);
                    for (int c = 0; c < s.Item2[r].Length; c++)
                    {
                        if (s.Item2[r][c] != null)
                        {
                            row.CreateCell(c).SetCellValue(s.Item2[r][c]);
                        }
                    }
                }
                foreach (string area in s.Item3 ?? new string[0])
                {
                    sheet.AddMergedRegion(CellRangeAddress.ValueOf(area));
                }
                var shapes = s.Item4 ?? new string[0];
                for (int i = 0; i < shapes.Length; i += 2)
                {
                    var drawing = (XSSFDrawing)sheet.CreateDrawingPatriarch();
                    var shape = drawing.CreateSimpleShape((XSSFClientAnchor)drawing.CreateAnchor(0, 0, 0, 0, 8, i, 10, i + 2));
                    shape.SetText(shapes[i + 1]);
                    shape.GetCTShape().nvSpPr.cNvPr.name = shapes[i];
                }
            }
            string path = Path.Combine(Dir, name);
            using (var f = File.Create(path))
            {
                book.Write(f);
            }
            return path;
        }

        public static Tuple<string, string[][], string[], string[]> Sheet(string name, string[][] rows, string[] merged = null, string[] shapes = null)
        {
            return Tuple.Create(name, rows, merged, shapes);
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = previous;
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }
    }

    public static class Programs
    {
        private static readonly string BinDir = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// Starts tl.exe in the current folder, as a user does, and returns what it printed.
        /// </summary>
        public static string RunTl(params string[] args)
        {
            string exe = Path.Combine(BinDir, "tl.exe");
            bool mono = Type.GetType("Mono.Runtime") != null;
            var psi = new ProcessStartInfo(mono ? "mono" : exe)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                StandardOutputEncoding = Encoding.UTF8,
                WorkingDirectory = Environment.CurrentDirectory,
            };
            var quoted = new List<string>();
            if (mono) quoted.Add("\"" + exe + "\"");
            foreach (string a in args) quoted.Add("\"" + a + "\"");
            psi.Arguments = string.Join(" ", quoted);
            psi.EnvironmentVariables["LANG"] = "C.UTF-8";
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var p = Process.Start(psi))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }

        /// <summary>
        /// Runs the action on a single-threaded apartment thread, as both programs' Main does.
        /// </summary>
        public static void InSta(Action action)
        {
            Exception error = null;
            var t = new Thread(() => { try { action(); } catch (Exception e) { error = e; } });
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            Assert.True(t.Join(TimeSpan.FromMinutes(2)), "timed out");
            if (error != null) throw new Exception("failed on the STA thread", error);
        }

        /// <summary>
        /// Runs tl's Main inside this process, where the clipboard it sets can still be read.
        /// Returns what it printed and the clipboard's text.
        /// </summary>
        public static Tuple<string, string> RunTlInProcess(params string[] args)
        {
            string printed = null, clip = null;
            InSta(() =>
            {
                Clipboard.Clear();
                var old = Console.Out;
                var sw = new StringWriter();
                Console.SetOut(sw);
                try
                {
                    Assembly.Load("tl").GetType("TLCon.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });
                }
                finally
                {
                    Console.SetOut(old);
                }
                printed = sw.ToString();
                clip = Clipboard.GetText();
            });
            return Tuple.Create(printed, clip);
        }
    }

    /// <summary>
    /// Opens TLWin's Form1 on an STA thread. Every modal box that opens while the test acts on
    /// the form is recorded with its message and closed, where a person would press OK.
    /// </summary>
    public class Window
    {
        public TLWin.Form1 Form;
        public readonly List<string> Boxes = new List<string>();

        public static void Run(Action<Window> act)
        {
            Programs.InSta(() =>
            {
                var w = new Window { Form = new TLWin.Form1() };
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) => w.CloseBoxes();
                timer.Start();
                w.Form.Show();
                Application.DoEvents();
                try
                {
                    act(w);
                }
                finally
                {
                    timer.Stop();
                    if (!w.Form.IsDisposed)
                    {
                        w.Form.Close();
                    }
                }
            });
        }

        private void CloseBoxes()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            {
                if (f != Form)
                {
                    var text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    Boxes.Add(text != null ? (string)text.GetValue(f) : f.Text);
                    f.Close();
                }
            }
        }

        public T Get<T>(string name)
        {
            return (T)typeof(TLWin.Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        public void Set(string name, string text)
        {
            Get<Control>(name).Text = text;
            Application.DoEvents();
        }

        public void Run()
        {
            Get<Button>("btnRun").PerformClick();
            Application.DoEvents();
        }
    }

    /// <summary>
    /// The CSV, template and workbook that the job tests share, and the text they give.
    /// </summary>
    public static class Samples
    {
        public const string Generated = "class VO {\r\n    private String userId;\r\n    private int age;\r\n}\r\n";

        public static void WriteCsvAndTemplate(WorkFolder w)
        {
            w.Write("a.csv", "NAME,TYPE", "userId,String", "age,int");
            WriteTemplate(w);
        }

        public static void WriteTemplate(WorkFolder w)
        {
            w.Write("t.txt", "class VO {", "%START%", "    private %TYPE% %NAME%;", "%END%", "}");
        }

        /// <summary>
        /// book.xlsx: sheet 一覧 with the CSV's rows from A2 under a line in A1, and Sheet2 with
        /// its first data row only.
        /// </summary>
        public static void WriteBook(WorkFolder w)
        {
            var rows = new[]
            {
                new[] { "タイトル" },
                new[] { "NAME", "TYPE" },
                new[] { "userId", "String" },
                new[] { "age", "int" },
            };
            w.Book("book.xlsx", WorkFolder.Sheet("一覧", rows), WorkFolder.Sheet("Sheet2", rows.Take(3).ToArray()));
            WriteTemplate(w);
        }
    }
}
