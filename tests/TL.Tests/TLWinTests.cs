using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TL.Tests
{
    public class TLWinTests
    {
        private const string Generated = "class VO {\r\n    private String userId;\r\n    private int age;\r\n}\r\n";

        private static void WriteFiles(WorkFolder w)
        {
            w.Write("a.csv", "NAME,TYPE", "userId,String", "age,int");
            w.Write("t.txt", "class VO {", "%START%", "    private %TYPE% %NAME%;", "%END%", "}");
        }

        [Fact]
        public void TheFormOpensWithTheKeptPaths()
        {
            using (var w = new WorkFolder())
            {
                WriteFiles(w);
                w.Write("conf/path/lst1.txt", Path.Combine(w.Dir, "a.csv"), Path.Combine(w.Dir, "gone.csv"));
                w.Write("conf/path/lst2.txt", Path.Combine(w.Dir, "t.txt"));
                Window.Run(win =>
                {
                    Assert.Equal(new object[] { Path.Combine(w.Dir, "a.csv") }, win.Get<ComboBox>("txtInputFile").Items.Cast<object>());
                    Assert.Equal(new object[] { Path.Combine(w.Dir, "t.txt") }, win.Get<ComboBox>("txtTemplateFile").Items.Cast<object>());
                });
            }
        }

        [Fact]
        public void ClosingWritesBothListsBackWithTheCurrentPaths()
        {
            using (var w = new WorkFolder())
            {
                WriteFiles(w);
                w.Write("b.csv", "X");
                w.Write("conf/path/lst1.txt", Path.Combine(w.Dir, "b.csv"));
                Window.Run(win =>
                {
                    win.Set("txtInputFile", Path.Combine(w.Dir, "a.csv"));
                    win.Set("txtTemplateFile", Path.Combine(w.Dir, "t.txt"));
                    win.Form.Close();
                });
                Assert.Equal(Path.Combine(w.Dir, "a.csv") + "\n" + Path.Combine(w.Dir, "b.csv") + "\n", w.Read("conf/path/lst1.txt").Replace("\r", ""));
                Assert.Equal(Path.Combine(w.Dir, "t.txt") + "\n", w.Read("conf/path/lst2.txt").Replace("\r", ""));
            }
        }

        [Fact]
        public void ACsvRunToTheClipboardGivesTheGeneratedText()
        {
            using (var w = new WorkFolder())
            {
                WriteFiles(w);
                Window.Run(win =>
                {
                    win.Set("txtInputFile", Path.Combine(w.Dir, "a.csv"));
                    win.Set("txtTemplateFile", Path.Combine(w.Dir, "t.txt"));
                    win.Run();
                    Assert.Equal(new[] { "処理が完了しました。" }, win.Boxes);
                    Assert.Equal(Generated, Clipboard.GetText());
                });
            }
        }

        [Fact]
        public void AnEmptyTemplateBoxGivesItsError()
        {
            using (var w = new WorkFolder())
            {
                WriteFiles(w);
                Window.Run(win =>
                {
                    win.Set("txtInputFile", Path.Combine(w.Dir, "a.csv"));
                    win.Run();
                    Assert.Equal(new[] { "テンプレートファイルが指定されていません。" }, win.Boxes);
                    Assert.Same(win.Get<ComboBox>("txtTemplateFile"), win.Form.ActiveControl);
                });
            }
        }
    }
}
