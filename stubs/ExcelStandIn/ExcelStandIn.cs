// Excel の代役（スタンドイン）です。本物の Excel ではありません。
// Excel も COM もないマシンで ExcelBase / ExcelByTL が遅延バインディングで呼ぶメンバーだけを持ち、
// 指定されたパスのブック（.xls, .xlsx）を NPOI で実際に読み込みます。
// ExcelBase.CreateObject が ProgId "Excel.Application" でこのクラスを生成します。
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;

namespace ExcelStandIn
{
    /// <summary>
    /// Excel.Application の代役
    /// </summary>
    [ComVisible(true)]
    [ProgId("Excel.Application")]
    public class Application
    {
        /// <summary>
        /// .xls と .xlsx の両方を読める最初の版（Excel 2007）の番号を返す
        /// </summary>
        public string Version { get { return "12.0"; } }

        public Workbooks Workbooks { get; } = new Workbooks();

        /// <summary>
        /// Quit does nothing in this stub, while Excel's Application.Quit shuts down the Excel
        /// application.
        /// </summary>
        public void Quit()
        {
        }
    }

    public class Workbooks
    {
        /// <summary>
        /// ブックを開く。ファイル名以外の引数は Type.Missing で渡されるので、省略可能として受けて使わない。
        /// </summary>
        public Workbook Open(string fileName, object arg2 = null, object arg3 = null, object arg4 = null, object arg5 = null,
            object arg6 = null, object arg7 = null, object arg8 = null, object arg9 = null, object arg10 = null,
            object arg11 = null, object arg12 = null, object arg13 = null, object arg14 = null, object arg15 = null)
        {
            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                return new Workbook(WorkbookFactory.Create(stream));
            }
        }
    }

    public class Workbook
    {
        private readonly List<Worksheet> sheets = new List<Worksheet>();

        internal Workbook(IWorkbook book)
        {
            var formatter = new DataFormatter();
            var evaluator = book.GetCreationHelper().CreateFormulaEvaluator();
            for (int i = 0; i < book.NumberOfSheets; i++)
            {
                sheets.Add(new Worksheet(book.GetSheetAt(i), formatter, evaluator));
            }
        }

        public System.Collections.IEnumerable Sheets { get { return sheets; } }
    }

    public class Worksheet
    {
        internal readonly ISheet sheet;
        internal readonly DataFormatter formatter;
        internal readonly IFormulaEvaluator evaluator;

        internal Worksheet(ISheet sheet, DataFormatter formatter, IFormulaEvaluator evaluator)
        {
            this.sheet = sheet;
            this.formatter = formatter;
            this.evaluator = evaluator;
        }

        public string name { get { return sheet.SheetName; } }

        /// <summary>
        /// シート全体のセル
        /// </summary>
        public Range Cells { get { return new Range(this, 1, 1, 1048576, 16384); } }

        public Shapes Shapes { get { return new Shapes(sheet); } }
    }

    /// <summary>
    /// 行・列は Excel と同じく 1 から数える
    /// </summary>
    public class Range
    {
        private readonly Worksheet ws;
        private readonly int firstRow, firstCol, lastRow, lastCol;

        internal Range(Worksheet ws, int firstRow, int firstCol, int lastRow, int lastCol)
        {
            this.ws = ws;
            this.firstRow = firstRow;
            this.firstCol = firstCol;
            this.lastRow = lastRow;
            this.lastCol = lastCol;
        }

        public Range this[int row, int col]
        {
            get { return new Range(ws, firstRow + row - 1, firstCol + col - 1, firstRow + row - 1, firstCol + col - 1); }
        }

        /// <summary>
        /// xlCellTypeLastCell（11）だけに応える：値か結合のある最後の行と最後の列のセル
        /// </summary>
        public Range SpecialCells(int type, object value = null)
        {
            if (type != 11)
            {
                throw new NotSupportedException("SpecialCells(" + type + ")");
            }
            int maxRow = 0, maxCol = 0;
            foreach (IRow r in ws.sheet)
            {
                if (r.LastCellNum > 0)
                {
                    maxRow = Math.Max(maxRow, r.RowNum + 1);
                    maxCol = Math.Max(maxCol, r.LastCellNum);
                }
            }
            for (int i = 0; i < ws.sheet.NumMergedRegions; i++)
            {
                CellRangeAddress m = ws.sheet.GetMergedRegion(i);
                maxRow = Math.Max(maxRow, m.LastRow + 1);
                maxCol = Math.Max(maxCol, m.LastColumn + 1);
            }
            return this[Math.Max(maxRow, 1), Math.Max(maxCol, 1)];
        }

        public int Row { get { return firstRow; } }

        public int Column { get { return firstCol; } }

        public Span Rows { get { return new Span(lastRow - firstRow + 1); } }

        public Span Columns { get { return new Span(lastCol - firstCol + 1); } }

        /// <summary>
        /// 表示されている文字列（書式を当てたもの）
        /// </summary>
        public string Text
        {
            get
            {
                // Excel's Range.Text shows number signs when the column is too narrow for the
                // value; this stub always formats the full value of the top-left cell, whatever
                // the column width.
                ICell cell = ws.sheet.GetRow(firstRow - 1)?.GetCell(firstCol - 1);
                return cell == null ? "" : ws.formatter.FormatCellValue(cell, ws.evaluator);
            }
        }

        /// <summary>
        /// 左上のセルを含む結合範囲。結合されていなければそのセル自身。
        /// </summary>
        public Range MergeArea
        {
            get
            {
                for (int i = 0; i < ws.sheet.NumMergedRegions; i++)
                {
                    CellRangeAddress m = ws.sheet.GetMergedRegion(i);
                    if (m.IsInRange(firstRow - 1, firstCol - 1))
                    {
                        return new Range(ws, m.FirstRow + 1, m.FirstColumn + 1, m.LastRow + 1, m.LastColumn + 1);
                    }
                }
                return this[1, 1];
            }
        }
    }

    public class Span
    {
        internal Span(int count)
        {
            Count = count;
        }

        public int Count { get; }
    }

    /// <summary>
    /// シェイプは .xlsx のものだけを名前で探す
    /// </summary>
    public class Shapes
    {
        private readonly ISheet sheet;

        internal Shapes(ISheet sheet)
        {
            this.sheet = sheet;
        }

        /// <summary>
        /// Only a shape name is accepted here, whereas Excel's Shapes.Item also takes a 1-based
        /// index.
        /// </summary>
        public Shape Item(string name)
        {
            var drawing = (sheet as XSSFSheet)?.GetDrawingPatriarch();
            if (drawing != null)
            {
                foreach (XSSFShape shape in drawing.GetShapes())
                {
                    var simple = shape as XSSFSimpleShape;
                    if (simple != null && simple.GetCTShape().nvSpPr.cNvPr.name == name)
                    {
                        return new Shape(simple.Text);
                    }
                }
            }
            throw new ArgumentException("シェイプがありません：" + name);
        }
    }

    public class Shape
    {
        internal Shape(string text)
        {
            TextFrame = new TextFrame(text);
        }

        public TextFrame TextFrame { get; }
    }

    public class TextFrame
    {
        private readonly string text;

        internal TextFrame(string text)
        {
            this.text = text ?? "";
        }

        /// <summary>
        /// start 文字目（1 から、1 未満は 1）から length 文字
        /// </summary>
        public Characters Characters(int start, int length)
        {
            int from = Math.Min(Math.Max(start, 1) - 1, text.Length);
            return new Characters(text.Substring(from, Math.Min(length, text.Length - from)));
        }
    }

    public class Characters
    {
        internal Characters(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }
}
