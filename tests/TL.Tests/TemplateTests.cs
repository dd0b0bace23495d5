/*
 * Exercises the template engine without the form. CSVAnalysis turns CSV lines into one
 * ReplaceValue per column, with the header in TemplateValue and the column's values in LstValue.
 * OneOutCreateScript then fills a template from them and returns one text, while
 * MultiOutCreateScript returns one named text per record. %START%/%END% mark the blocks that
 * repeat per record, and options written as .#Name(args)# after a block start or a value change
 * how that block or value is written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObnoNo;
using ObnoNo.TLAnalysis;
using Xunit;

namespace TL.Tests
{
    public class TemplateTests
    {
        private static List<ReplaceValue> Convert(params string[] csv)
        {
            return new CSVAnalysis(csv.ToList()).Convert();
        }

        private static string Make(string[] csv, params string[] template)
        {
            return new OneOutCreateScript(Convert(csv), template.ToList()).Make();
        }

        /// <summary>
        /// The engine ends every written line with CRLF, so expected output is built the same way.
        /// </summary>
        private static string Lines(params string[] lines)
        {
            return string.Concat(lines.Select(l => l + "\r\n"));
        }

        [Fact]
        public void CsvSplitsOnCommasAndTabsAndDecodesMarkers()
        {
            // The header splits on both the comma and the tab, giving three columns. The markers
            // are decoded only after splitting, so x%CMA%y stays one value, "x,y".
            var values = Convert("A,B\tC", "x%CMA%y\t2,z%TAB%w");
            Assert.Equal(new[] { "A", "B", "C" }, values.Select(v => v.TemplateValue));
            Assert.Equal(new[] { "x,y", "2", "z\tw" }, values.Select(v => v.LstValue.Single()));
        }

        [Fact]
        public void CsvStopsAtTheFirstBlankLine()
        {
            // A whitespace-only line counts as blank, so "2" after it is never read.
            Assert.Equal(new[] { "1" }, Convert("A", "1", " \t", "2").Single().LstValue);
        }

        [Fact]
        public void CsvLineWithAnotherColumnCountIsNamed()
        {
            // The message counts data rows from 1 below the header, so "3" is data row 2.
            var e = Assert.Throws<CSVAnalysisException>(() => Convert("A,B", "1,2", "3"));
            Assert.Contains("データ行（データ部2行目）の列数：1", e.Message);
        }

        [Fact]
        public void BlocksRepeatPerRecordAndPlainLinesAreWrittenOnce()
        {
            // Lines outside the block are written once; the block's two lines repeat for records
            // (1,x) and (2,y).
            Assert.Equal(Lines("head", "v=1 x", "--", "v=2 y", "--", "tail"),
                Make(new[] { "A,B", "1,x", "2,y" }, "head", "%START%", "v=%A% %B%", "--", "%END%", "tail"));
        }

        [Fact]
        public void CaseWritesTheSectionTaggedWithTheValue()
        {
            var csv = new[] { "N,T", "a,int", "b,", "c,str" };
            // [int] catches "int", [""] catches the empty value, and the bare [] section catches
            // the rest, such as "str".
            Assert.Equal(Lines("int a;", "none b;", "other c;"),
                Make(csv, "%START%.#Case(%T%)#", "[int]", "int %N%;", "[\"\"]", "none %N%;", "[]", "other %N%;", "%END%"));
            // With By(t), sections carry the "t." prefix, and both b's empty value and c's "str"
            // land in [t.].
            Assert.Equal(Lines("int a;", "other b;", "other c;"),
                Make(csv, "%START%.#Case(%T%)#.#By(t)#", "[t.int]", "int %N%;", "[t.]", "other %N%;", "%END%.#By(t)#"));
        }

        [Fact]
        public void GroupWritesEachKeyOnceAndHashGroupGathersItsRecords()
        {
            string made = Make(new[] { "G,N", "a,1", "a,2", "b,3" }, "%START%.#Group(%G%)#", "G=%G%", "#Group#%N%", "%END%");
            // The key line is written once per key, while each #Group# line repeats for every
            // record with that key, indented by seven spaces.
            Assert.StartsWith(Lines("G=a", "       1", "       2", "G=b", "       3"), made);
            // Each grouped block starts over, though the last key of the one before is the same.
            Assert.Equal(Lines("a", "a"), Make(new[] { "G", "a", "a" }, "%START%.#Group(%G%)#", "%G%", "%END%", "%START%.#Group(%G%)#", "%G%", "%END%"));
        }

        [Fact]
        public void DistinctSkipsSeenValuesAndRemoveExcludesTheFirstRecordsValue()
        {
            var csv = new[] { "K,R", "x,b", "a,b", "b,b", "a,b" };
            // The values x, a, b, a lose the second "a" because it was already written.
            Assert.Equal(Lines("x", "a", "b"), Make(csv, "%START%.#Distinct(%K%)#", "%K%", "%END%"));
            // The first record's R is "b", so records whose K is "b" are dropped as well, leaving
            // x and a.
            Assert.Equal(Lines("x", "a"), Make(csv, "%START%.#Distinct(%K%)#.#Remove(%R%)#", "%K%", "%END%"));
        }

        [Fact]
        public void OneBlockAndOneTagStopAfterTheFirstRecord()
        {
            // The first block writes only record 1. In the second, the line tagged .#One# is
            // written for record 1 only, so "y" never appears.
            Assert.Equal(Lines("first=1", "x"),
                Make(new[] { "A,B", "1,x", "2,y" }, "%START%.#One#", "first=%A%", "%END%", "%START%", "%B%.#One#", "%END%"));
        }

        [Fact]
        public void LoopRepeatsTheBlockWithItsCount()
        {
            // Each loop pass runs over every record; the count format (０００) pads the pass number,
            // 1 becoming ００１.
            Assert.Equal(Lines("1-x-００１", "1-y-００１", "2-x-００２", "2-y-００２"),
                Make(new[] { "A", "x", "y" }, "%START%.#Loop(2)#", "%LOOP_COUNT%-%A%-%LOOP_COUNT(０００)%", "%END%"));
        }

        [Fact]
        public void FirstTagsDependOnWhetherTheLineWasWrittenBefore()
        {
            // The first record writes SELECT and WHERE, while the second skips the NEXTESCAPE line
            // and replaces WHERE with five spaces. A tag that does not apply is written as spaces
            // of its own width, so AND lines up under the column after WHERE.
            Assert.Equal(Lines("SELECT", "WHERE     a = 1", "      AND b = 1"),
                Make(new[] { "A", "a", "b" }, "%START%", "%FIRSTOUTNEXTESCAPE(SELECT)%", "%FIRSTOUT(WHERE)% %FIRSTNOTOUT(AND)% %A% = 1", "%END%"));
        }

        [Fact]
        public void FastTagsAreRejectedWithTheirLine()
        {
            foreach (string tag in new[] { "%FASTOUT(,)%", "%FASTNOTOUT(,)%", "%FASTOUTNEXTESCAPE(,)%" })
            {
                var e = Assert.Throws<CreateScriptException>(() => Make(new[] { "A", "a" }, "%START%", tag + "%A%", "%END%"));
                Assert.Equal("2行目：FASTをFIRSTに修正してください。", e.Message);
            }
        }

        [Fact]
        public void ValueOptionsChangeTheValue()
        {
            // Traced: SubStr(2,3) on abcdef gives cde, Remove(1,2) on abcd gives ad. InitUpper
            // changes only the first letter, InitUpper2 also lowers the rest, and InitCap turns
            // AB_CD into AbCd.
            Assert.Equal(Lines("cde", "ad", "a-b-c", "AB_CD", "ab_cd", "A_b_c", "Ab_cd", "aB_CD", "AbCd", "abCd"),
                Make(new[] { "S,R,M,L,U", "abcdef,abcd,a_b_c,aB_CD,AB_CD" },
                    "%S%.#SubStr(2,3)#", "%R%.#Remove(1,2)#", "%M%.#Replace(_,-)#", "%L%.#Upper#", "%L%.#Lower#",
                    "%M%.#InitUpper#", "%U%.#InitUpper2#", "%U%.#InitLower#", "%U%.#InitCap#", "%U%.#InitCap2#"));
        }

        [Fact]
        public void NlfCommentsAndRownum()
        {
            // %NLF% drops the line break, so both records and "end" share one line. A line
            // starting with #// vanishes, and a trailing #// cuts the line there but keeps the
            // space before it.
            Assert.Equal("1:a,2:b,end\r\nkept \r\n",
                Make(new[] { "A", "a", "b" }, "%START%", "%ROWNUM%:%A%,%NLF%", "%END%", "#// dropped", "end", "kept #// tail"));
        }

        [Fact]
        public void NowAndUsername()
        {
            // %NOW% formats the current time with the given format string, and %USERNAME% gives
            // Environment.UserName.
            Assert.Equal(Lines(DateTime.Now.ToString("yyyy") + " " + Environment.UserName),
                Make(new[] { "A", "a" }, "%NOW(yyyy)% %USERNAME%"));
            Assert.Equal(Lines(Environment.UserName + " a"), Make(new[] { "A", "a", "b" }, "%START%.#One#", "%USERNAME% %A%", "%END%"));
        }

        [Fact]
        public void MultiOutMakesOneTextPerRecordNamedByTheFirstColumn()
        {
            var files = new MultiOutCreateScript(Convert("NAME,TYPE", "userId,String", "age,int"),
                new List<string> { "%START%", "%TYPE% %NAME%;", "%END%" }).Make();
            // Each record gives one text, named by its first column (NAME), with the block filled
            // for that record alone.
            Assert.Equal(new[] { "userId=String userId;\r\n", "age=int age;\r\n" }, files.Select(f => f.FileName + "=" + f.Value));
        }
    }
}
