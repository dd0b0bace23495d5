/*
 * Checks FileIO, FilePathList and Util on file names, missing files, three write encodings, sorted
 * file lists and full/half-width conversion.
 */
using System.IO;
using System.Linq;
using System.Text;
using FileUtil;
using Utility;
using Xunit;

namespace TL.Tests
{
    public class FileTests
    {
        [Fact]
        public void FileNameWithoutTheLastExtension()
        {
            Assert.Equal("a.b", new FileIO().GetFileNameNonKakutyoshi("dir/a.b.txt"));
        }

        [Fact]
        public void OpenFileOfAMissingFileIsNull()
        {
            using (var w = new WorkFolder())
            {
                Assert.Null(new FileIO().OpenFile(Path.Combine(w.Dir, "none.txt")));
            }
        }

        [Fact]
        public void WriteFileWritesEachEncodingIntoFoldersThatDoNotExistYet()
        {
            using (var w = new WorkFolder())
            {
                var io = new FileIO();
                io.WriteFile(Path.Combine(w.Dir, "new/u8.txt"), "あ", "utf8");
                io.WriteFile(Path.Combine(w.Dir, "new/u16.txt"), "あ", "unicode");
                io.WriteFile(Path.Combine(w.Dir, "new/def.txt"), "あ", "sjis");
                Assert.Equal(Encoding.UTF8.GetBytes("あ"), File.ReadAllBytes(Path.Combine(w.Dir, "new/u8.txt")));
                // "unicode" writes UTF-16 little-endian after its FF FE mark: あ is U+3042, stored
                // as 42 30; "utf8" writes no mark.
                Assert.Equal(new byte[] { 0xFF, 0xFE, 0x42, 0x30 }, File.ReadAllBytes(Path.Combine(w.Dir, "new/u16.txt")));
                Assert.Equal(new[] { "あ" }, io.OpenFile(Path.Combine(w.Dir, "new/def.txt")));
            }
        }

        [Fact]
        public void AddFileNameKeepsExistingFilesOnlyOnceEachSorted()
        {
            using (var w = new WorkFolder())
            {
                string b = w.Write("b.csv", "X"), a = w.Write("a.csv", "X");
                var list = new FilePathList();
                // The missing gone.csv, the empty string and the second b are dropped; keys are
                // sorted full paths, values bare file names.
                list.AddFileNameRange(new[] { b, Path.Combine(w.Dir, "gone.csv"), a, "", b }.ToList());
                Assert.Equal(new[] { a, b }, list.GetFilePathListKey());
                Assert.Equal(new[] { "a.csv", "b.csv" }, list.GetFilePathListValue());
            }
        }

        [Fact]
        public void FullAndHalfWidthLettersAndDigitsOnly()
        {
            // Only upper-case letters and digits convert: the full-width ａ and the hyphen stay,
            // and HalfToFull likewise leaves a and - alone.
            Assert.Equal("AZ09ａ-", Util.FullToHalf("ＡＺ０９ａ-"));
            Assert.Equal("ＡＺ０９a-", Util.HalfToFull("AZ09a-"));
        }
    }
}
