namespace quateBex.nBusObjInterfaces.nDirectory
{
    public interface IDirectory
    {
        /// <summary>
        /// Get/Set DirectoryID
        /// </summary>
        int DirectoryID { get; set; }

        /// <summary>
        /// Get/Set DirectoryName
        /// </summary>
        string DirectoryName { get; set; }

        /// <summary>
        /// Get/Set SortOrder
        /// </summary>
        int SortOrder { get; set; }

        /// <summary>
        /// Get/Set DefaultView
        /// </summary>
        int DefaultView { get; set; }

        /// <summary>
        /// Get/Set AllowPrint
        /// </summary>
        bool AllowPrint { get; set; }

        /// <summary>
        /// Get/Set CurrentPrint
        /// </summary>
        bool CurrentPrint { get; set; }

        /// <summary>
        /// Get/Set IndividualPrint
        /// </summary>
        bool IndividualPrint { get; set; }

        /// <summary>
        /// Get/Set FamilyPrint
        /// </summary>
        bool FamilyPrint { get; set; }

        /// <summary>
        /// Get/Set NameFormat
        /// </summary>
        int NameFormat { get; set; }

        /// <summary>
        /// Get/Set DisplayMaidenNames
        /// </summary>
        bool DisplayMaidenNames { get; set; }

        /// <summary>
        /// Get/Set YearDisplay
        /// </summary>
        int YearDisplay { get; set; }

        /// <summary>
        /// Get/Set GroupBy
        /// </summary>
        int GroupBy { get; set; }

        /// <summary>
        /// Get/Set FontSelected
        /// </summary>
        int FontSelected { get; set; }

        /// <summary>
        /// Get/Set FontSize
        /// </summary>
        int FontSize { get; set; }

        /// <summary>
        /// Get/Set DisplayList
        /// </summary>
        bool DisplayList { get; set; }

        /// <summary>
        /// Get/Set DisplayGrid
        /// </summary>
        bool DisplayGrid { get; set; }

        /// <summary>
        /// Get/Set DisplayMap
        /// </summary>
        bool DisplayMap { get; set; }

        /// <summary>
        /// Get/Set DefaultResults
        /// </summary>
        bool DefaultResults { get; set; }

        /// <summary>
        /// Get/Set DisplayDeceased
        /// </summary>
        bool DisplayDeceased { get; set; }

    }
}
