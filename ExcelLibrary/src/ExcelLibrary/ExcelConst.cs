namespace ExcelLibrary
{
    /// <summary>
    /// Excelの定数
    /// </summary>
    public class ExcelConst
    {
        /// <summary>
        /// Range.SpecialCellsの種類
        /// </summary>
        public enum SpecialCells
        {
            // 使用されている最後のセル
            xlCellTypeLastCell = 11,
        }
    }
}
