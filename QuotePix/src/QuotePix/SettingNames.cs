/*
 * Holds user setting keys as compile-time string constants, so every reference shares one
 * spelling. Each key starts with the same "User.qp_" prefix, and most keys repeat the constant's
 * own name after that prefix.
 */
namespace Jalteren.QuotePix
{
    /// <summary>
    /// The class is sealed and has only const fields and a private constructor, so it acts purely
    /// as a namespace for the key strings.
    /// </summary>
    internal sealed class SettingNames
    {
        /// <summary>
        /// Const values are copied into each calling assembly at compile time. Changing a key
        /// string here takes effect elsewhere only after those callers are rebuilt.
        /// </summary>
        internal const string MatchDataRecordOnDrop = "User.qp_MatchDataRecordOnDrop";
        internal const string AddBOMItemSmartTagOnDrop = "User.qp_AddBOMItemSmartTagOnDrop";
        internal const string UseBOMTagForMirroring = "User.qp_UseBOMTagForMirroring";
        internal const string AddFindSubShapesSmartTagOnDrop = "User.qp_AddFindSubShapesSmartTagOnDrop";
        internal const string FindSubShapes = "User.qp_FindSubShapes";
        internal const string BOMConfigureShapeIdentifyingLabel = "User.qp_BOMConfigureShapeIdentifyingLabel";
        internal const string BOMConfigureShapeQuantityLabel = "User.qp_BOMConfigureShapeQuantityLabel";
        internal const string BOMConfigureShapeCostLabel = "User.qp_BOMConfigureShapeCostLabel";
        internal const string BOMConfigureShapeTagLabel = "User.qp_BOMConfigureShapeTagLabel";
        internal const string BOMPrimaryIdentifyingLabelColumnMatch = "User.qp_BOMPrimaryIdentifyingLabelColumnMatch";
        internal const string BOMCostLabelColumnMatch = "User.qp_BOMCostLabelColumnMatch";
        internal const string BOMQuantityLabelColumnMatch = "User.qp_BOMQuantityLabelColumnMatch";
        internal const string BOMItemPropertyLabels = "User.qp_BOMItemPropertyLabels";
        internal const string BOMCostPropertyLabels = "User.qp_BOMCostPropertyLabels";
        internal const string BOMQtyMultiplierLabels = "User.qp_BOMQtyMultiplerLabels";
        internal const string BOMTagPropertyLabels = "User.qp_BOMTagPropertyLabels";
        internal const string BOMPagesToIgnore = "User.qp_BOMPagesToIgnore";
        internal const string DataRecordSetID = "User.qp_DataRecordSetID";
        internal const string DataRecordSetRefreshInterval = "User.qp_DataRecordSetRefreshInterval";
        internal const string DataColumnForMatch = "User.qp_DataColumnForMatch";
        internal const string BOMCustomExcelTemplate = "User.qp_BOMCustomExcelTemplate";
        internal const string DisplaySmartTags = "User.qp_DisplaySmartTags";
        internal const string DisplayStatusWindow = "User.qp_DisplayStatusWindow";
        internal const string LastSavedOn = "User.qp_LastSavedOn";
        internal const string BOMStatusItemColumnName = "User.qp_BOMStatusItemColumnName";
        internal const string BOMStatusQuantityColumnName = "User.qp_BOMStatusQuantityColumnName";

        /// <summary>
        /// The private constructor stops callers from creating instances, since every member is a
        /// constant reached through the type name.
        /// </summary>
        private SettingNames()
        {
        }
    }
}
