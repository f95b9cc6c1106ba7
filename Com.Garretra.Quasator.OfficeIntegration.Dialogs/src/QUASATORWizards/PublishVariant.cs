namespace QUASATORWizards
{
    /// <summary>
    /// The kind of file a report is published as.
    /// </summary>
    public enum PublishVariant
    {
        excelStatic,
        excelDynamic,
        PDF,
        garretraROM,
        garretraROMcreateSeparateFiles
    }

    /// <summary>
    /// What a report is published from: the whole workbook or the active sheet.
    /// </summary>
    public enum PublishScope
    {
        workBook,
        workSheet
    }
}
