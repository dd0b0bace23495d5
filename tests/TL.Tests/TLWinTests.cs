/*
 * Drives the application's form through test helpers and checks what a user would see: the paths
 * it loads and saves, the message boxes a run shows, which control gets focus, the clipboard text
 * and the settings file kept for each workbook. Each test writes sample inputs and config files
 * into a scratch folder, then opens the form with Window.Run and acts on it inside the callback.
 * Files the form writes when it closes are checked after Window.Run returns. conf/path/lst1.txt
 * feeds the input-file box, conf/path/lst2.txt feeds the template box, and conf/xlsconf holds one
 * settings file per workbook, named after the workbook with .txt added.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TL.Tests
{
    public class TLWinTests
    {
        [Fact]
        public void TheFormOpensWithTheKeptPaths()
        {
            using (var w = new WorkFolder())
            {
                Samples.WriteCsvAndTemplate(w);
                // gone.csv is never written, so the first assertion shows that list entries naming
                // files that do not exist are left out of the combo box.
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
                Samples.WriteCsvAndTemplate(w);
                // b.csv must exist on disk, or it would be dropped from the list when the form
                // loads and could not reappear in the saved file.
                w.Write("b.csv", "X");
                w.Write("conf/path/lst1.txt", Path.Combine(w.Dir, "b.csv"));
                Window.Run(win =>
                {
                    win.Set("txtInputFile", Path.Combine(w.Dir, "a.csv"));
                    win.Set("txtTemplateFile", Path.Combine(w.Dir, "t.txt"));
                    // Closing the form is what saves the lists, so the file assertions below run
                    // only after the callback has returned.
                    win.Form.Close();
                });
                // The path just used comes first and the older existing entry follows it. Carriage
                // returns are stripped so the comparison does not depend on the line endings used.
                Assert.Equal(Path.Combine(w.Dir, "a.csv") + "\n" + Path.Combine(w.Dir, "b.csv") + "\n", w.Read("conf/path/lst1.txt").Replace("\r", ""));
                Assert.Equal(Path.Combine(w.Dir, "t.txt") + "\n", w.Read("conf/path/lst2.txt").Replace("\r", ""));
            }
        }

        [Fact]
        public void ACsvRunToTheClipboardGivesTheGeneratedText()
        {
            using (var w = new WorkFolder())
            {
                Samples.WriteCsvAndTemplate(w);
                Window.Run(win =>
                {
                    win.Set("txtInputFile", Path.Combine(w.Dir, "a.csv"));
                    win.Set("txtTemplateFile", Path.Combine(w.Dir, "t.txt"));
                    win.Run();
                    // Boxes gathers the text of each message box the run raised; a good run raises
                    // exactly one, the completion message.
                    Assert.Equal(new[] { "処理が完了しました。" }, win.Boxes);
                    Assert.Equal(Samples.Generated, Clipboard.GetText());
                });
            }
        }

        [Fact]
        public void AnEmptyTemplateBoxGivesItsError()
        {
            using (var w = new WorkFolder())
            {
                Samples.WriteCsvAndTemplate(w);
                Window.Run(win =>
                {
                    win.Set("txtInputFile", Path.Combine(w.Dir, "a.csv"));
                    win.Run();
                    Assert.Equal(new[] { "テンプレートファイルが指定されていません。" }, win.Boxes);
                    // On a validation error, the offending control is also given focus.
                    Assert.Same(win.Get<ComboBox>("txtTemplateFile"), win.Form.ActiveControl);
                });
            }
        }

        [Fact]
        public void AnExcelRunToTheClipboardSavesItsSettings()
        {
            using (var w = new WorkFolder())
            {
                Samples.WriteBook(w);
                Window.Run(win =>
                {
                    win.Set("txtInputFile", Path.Combine(w.Dir, "book.xlsx"));
                    win.Set("txtTemplateFile", Path.Combine(w.Dir, "t.txt"));
                    win.Set("txtSheetName", "一覧");
                    win.Set("txtTitleStart", "A2");
                    win.Set("txtTitleEnd", "B2");
                    win.Set("txtDataStart", "A3");
                    win.Run();
                    Assert.Equal(new[] { "処理が完了しました。" }, win.Boxes);
                    Assert.Equal(Samples.Generated, Clipboard.GetText());
                });
                Assert.Equal("False\nTrue\n\n一覧\nA2\nB2\nFalse\nA3\n\n\nFalse\n", w.Read("conf/xlsconf/book.xlsx.txt").Replace("\r", ""));
            }
        }

        [Fact]
        public void TypingABooksPathLoadsItsSettings()
        {
            using (var w = new WorkFolder())
            {
                Samples.WriteBook(w);
                w.Write("conf/xlsconf/book.xlsx.txt", "True", "False", "java", "", "A2", "B2", "True", "A3", "A1", "Rectangle 1", "True");
                Window.Run(win =>
                {
                    // Setting the input path alone is enough to load the matching settings file;
                    // no run is needed.
                    win.Set("txtInputFile", Path.Combine(w.Dir, "book.xlsx"));
                    Assert.True(win.Get<RadioButton>("rdoSheetPtnAll").Checked);
                    Assert.True(win.Get<TextBox>("txtKakutyoshi").Enabled);
                    Assert.Equal(new[] { "java", "A2", "B2", "A3", "A1", "Rectangle 1" },
                        new[] { "txtKakutyoshi", "txtTitleStart", "txtTitleEnd", "txtDataStart", "txtEtc", "txtShp" }.Select(n => win.Get<TextBox>(n).Text));
                    Assert.True(win.Get<CheckBox>("chkTitleTwo").Checked);
                    Assert.True(win.Get<CheckBox>("chkDataRowBase").Checked);
                });
            }
        }

        [Fact]
        public void EachWrongFieldGetsItsErrorBoxAndFocus()
        {
            using (var w = new WorkFolder())
            {
                Samples.WriteCsvAndTemplate(w);
                Samples.WriteBook(w);
                w.Write("bad.csv", "NAME,TYPE", "age");
                Window.Run(win =>
                {
                    // Clears the boxes from earlier steps, runs, and expects exactly one message
                    // plus focus on the named control.
                    System.Action<string, string> expect = (message, field) =>
                    {
                        win.Boxes.Clear();
                        win.Run();
                        Assert.Equal(message, win.Boxes.Single());
                        Assert.Same(win.Get<Control>(field), win.Form.ActiveControl);
                    };
                    expect("CSVファイルが指定されていません。", "txtInputFile");
                    win.Set("txtInputFile", Path.Combine(w.Dir, "none.csv"));
                    win.Set("txtTemplateFile", Path.Combine(w.Dir, "none.txt"));
                    // Both files are missing here, yet the template error is the one reported, so
                    // the template is checked before the input file.
                    expect("テンプレートファイルが存在しません。", "txtTemplateFile");
                    win.Set("txtTemplateFile", Path.Combine(w.Dir, "t.txt"));
                    expect("CSVファイルが存在しません。", "txtInputFile");

                    // Cleared by hand because the bad-column case checks only part of the message
                    // and does not check focus.
                    win.Boxes.Clear();
                    win.Set("txtInputFile", Path.Combine(w.Dir, "bad.csv"));
                    win.Run();
                    // The header has two columns but the first data row has one, and the message
                    // names that row and its count.
                    Assert.Contains("データ行（データ部1行目）の列数：1", win.Boxes.Single());

                    win.Set("txtInputFile", Path.Combine(w.Dir, "book.xlsx"));
                    expect("シート名を入力してください。", "txtSheetName");
                    win.Set("txtSheetName", "無いシート");
                    win.Set("txtTitleStart", "A0");
                    win.Set("txtTitleEnd", "B2");
                    win.Set("txtDataStart", "A3");
                    // The sheet named here does not exist either, but the bad cell address is
                    // reported first.
                    expect("タイトル行開始セルが正しくありません。", "txtTitleStart");
                    win.Set("txtTitleStart", "A2");
                    expect("入力されたシート名は存在しません。", "txtSheetName");
                    // With the all-sheets pattern chosen, the missing sheet name no longer stops
                    // the run, and the extension check is reached instead.
                    win.Get<RadioButton>("rdoSheetPtnAll").Checked = true;
                    win.Set("txtKakutyoshi", ".txt");
                    expect("拡張子の先頭一文字目にピリオドを入力する必要はありません。", "txtKakutyoshi");
                });
            }
        }
    }
}
