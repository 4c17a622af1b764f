using System;

namespace Jalteren.QuotePix
{
    // This file contains the definitions for all constant values used throughout this QuotePix.

    internal sealed class CellNamePrefixes
    {
        // Property Cell Name Prefix - this prefix is prepended to all application specific
        // custom property cells.
        public const String PropertyCell = "qp_";
     
        // Defines the private constructor to disallow creation of instances of this
        // sealed class.
        private CellNamePrefixes() {}
    }

    /// <summary>
    /// Several items in one cell value are joined with CR LF, so "A\r\nB" holds two items, and an
    /// item must not itself contain a line break.
    /// </summary>
    internal sealed class CellValueDelimiters
    {
        // Value delimiter that separates multiple items within a cell's value
        internal const String ListDelimiter = "\r\n";

        // Defines the private constructor to disallow creation of instances of this
        // sealed class.
        private CellValueDelimiters() { }
    };

    /// <summary>
    /// Every row name is "qp_" plus a suffix, so IsBOMItem is "qp_IsBOMItem". The classes below add
    /// a section prefix such as "Prop." to form the full cell reference.
    /// </summary>
    internal sealed class RowNames
    {
        // Shape Property Cell Row Names
        // Note: If any row name constants change, the versions in
        //       the Configuration/qp_data.xml file must be changed as well.

        // BOM Shape Identifier
        internal const String IsBOMItem = CellNamePrefixes.PropertyCell + "IsBOMItem";
        // Matches imported data record to shape Name or NameU property settings.
        internal const String MatchDataRecordOnDrop = CellNamePrefixes.PropertyCell + "MatchDataRecordOnDrop";
        // BOM Tag Property Settings Identifier
        internal const String AddBOMItemSmartTagOnDrop = CellNamePrefixes.PropertyCell + "AddBOMItemSmartTagOnDrop";
        // Use Tag Property setting when updating all BOM Items
        internal const String UseBOMTagForMirroring = CellNamePrefixes.PropertyCell + "UseBOMTagForMirroring";
        // Add FindSubShapes Smart Tag on Shape Drop Identifier
        internal const String AddFindSubShapesSmartTagOnDrop = CellNamePrefixes.PropertyCell + "AddFindSubShapesSmartTagOnDrop";
        // Common Find Sub Shape settings setting for the matching geometry with subshapes - filter out this shape from icon calculation for rollover
        internal const String FindSubShapes = CellNamePrefixes.PropertyCell + "FindSubShapes";

        // BOM Configuration Shape Property Settings Identifier
        internal const String BOMConfigureShapeIdentifyingLabel = CellNamePrefixes.PropertyCell + "BOMConfigureShapeIdentifyingLabel";
        /// <summary>
        /// Each of these row names also appears under "User." in DocumentCells with the same
        /// suffix.
        /// </summary>
        internal const String BOMConfigureShapeQuantityLabel = CellNamePrefixes.PropertyCell + "BOMConfigureShapeQuantityLabel";
        internal const String BOMConfigureShapeCostLabel = CellNamePrefixes.PropertyCell + "BOMConfigureShapeCostLabel";
        internal const String BOMConfigureShapeDescriptionLabel = CellNamePrefixes.PropertyCell + "BOMConfigureShapeDescriptionLabel";
        internal const String BOMConfigureShapeTagLabel = CellNamePrefixes.PropertyCell + "BOMConfigureShapeTagLabel";

        // BOM Configuration Shape Property Settings Identifier
        internal const String BOMPrimaryIdentifyingLabelColumnMatch = CellNamePrefixes.PropertyCell + "BOMPrimaryIdentifyingLabelColumnMatch";
        /// <summary>
        /// Each of these row names also appears under "User." in DocumentCells with the same
        /// suffix.
        /// </summary>
        internal const String BOMCostLabelColumnMatch = CellNamePrefixes.PropertyCell + "BOMCostLabelColumnMatch";
        internal const String BOMDescriptionLabelColumnMatch = CellNamePrefixes.PropertyCell + "BOMDescriptionLabelColumnMatch";
        internal const String BOMQuantityLabelColumnMatch = CellNamePrefixes.PropertyCell + "BOMQuantityLabelColumnMatch";

        // BOM Item setting values need to be saved to Configuration "qp_data.xml" file
        internal const String BOMItemPropertyLabels = CellNamePrefixes.PropertyCell + "BOMItemPropertyLabels";
        internal const String BOMCostPropertyLabels = CellNamePrefixes.PropertyCell + "BOMCostPropertyLabels";
        internal const String BOMDescriptionPropertyLabels = CellNamePrefixes.PropertyCell + "BOMDescriptionPropertyLabels";
        /// <summary>
        /// The stored row name is "qp_BOMQtyMultiplerLabels", not the constant's name; changing the
        /// string changes the cell name looked up in documents and in qp_data.xml.
        /// </summary>
        internal const String BOMQuantityPropertyLabels = CellNamePrefixes.PropertyCell + "BOMQtyMultiplerLabels";
        internal const String BOMTagPropertyLabels = CellNamePrefixes.PropertyCell + "BOMTagPropertyLabels";
        // BOM pages to ignore
        internal const String BOMPagesToIgnore = CellNamePrefixes.PropertyCell + "BOMPagesToIgnore";

        // BOM related settings
        internal const String DataRecordSetID = CellNamePrefixes.PropertyCell + "DataRecordSetID";
        internal const String DataRecordSetRefreshInterval = CellNamePrefixes.PropertyCell + "DataRecordSetRefreshInterval";
        internal const String DataColumnForMatch = CellNamePrefixes.PropertyCell + "DataColumnForMatch";

        // These settings can be set for a document and all documents that are created after
        // the setting was applied.
        internal const String BOMCustomExcelTemplate = CellNamePrefixes.PropertyCell + "BOMCustomExcelTemplate";
        internal const String DisplaySmartTags = CellNamePrefixes.PropertyCell + "DisplaySmartTags";        
        internal const String DisplayStatusWindow = CellNamePrefixes.PropertyCell + "DisplayStatusWindow";        

        // Document Setting Values
        internal const String BOMLastSavedOn = CellNamePrefixes.PropertyCell + "LastSavedOn";
        internal const String BOMStatusItemColumnName = CellNamePrefixes.PropertyCell + "BOMStatusItemColumnName";
        internal const String BOMStatusQuantityColumnName = CellNamePrefixes.PropertyCell + "BOMStatusQuantityColumnName";
        
        // Shape Animation and/or Menu Actions
        internal const String BOMActions = CellNamePrefixes.PropertyCell + "BOMActions";

        // Defines the private constructor to disallow creation of instances of this
        // sealed class.
        private RowNames() { }

    };

    /// <summary>
    /// Shape data references: IsBOMItem here is "Prop.qp_IsBOMItem".
    /// </summary>
    internal sealed class ShapePropertyCells
    {

        // Row name: IsBOMItem
        // Description: The shape is a Bill of Materials item.
        internal const String IsBOMItem = "Prop." + RowNames.IsBOMItem;

        // Row name: FindSubShapes
        // Description: Shape has a "named" cell associated with a component which must be accounted
        // for when summing Labels or SmartTags on rollovers.
        internal const String FindSubShapes = "Prop." + RowNames.FindSubShapes;

        // Defines the private constructor to disallow creation of instances of this
        // sealed class.
        private ShapePropertyCells() { }

    }

    /// <summary>
    /// Action rows reuse the same row names under "Actions.", so IsBOMItem here is
    /// "Actions.qp_IsBOMItem" and shares its suffix with the property cell.
    /// </summary>
    internal sealed class ShapeActionCells
    {
        // Row name: IsBOMItem
        // Description: actions to perform on IsBOM
        internal const String IsBOMItem = "Actions." + RowNames.IsBOMItem;

        // Row name: FindSubShapes
        internal const String FindSubShapes = "Actions." + RowNames.FindSubShapes;

        // Defines the private constructor to disallow creation of instances of this
        // sealed class.
        private ShapeActionCells() { }
    };

    /// <summary>
    /// Resolves to "SmartTags.qp_BOMActions".
    /// </summary>
    internal sealed class ShapeSmartTagCells
    {

        // Row name: BOMActions
        // Description: SmartTag with BOM Item actions.
        internal const String BOMActions = "SmartTags." + RowNames.BOMActions;

        // Defines the private constructor to disallow creation of instances of this
        // sealed class.
        private ShapeSmartTagCells() { }
    };

    /// <summary>
    /// User-section references, for example "User.qp_DataRecordSetID". Every constant here is built
    /// from RowNames, so renaming a row name changes the Prop., Actions., SmartTags. and User.
    /// references built from it together.
    /// </summary>
    internal sealed class DocumentCells
    {
        // Row name: MatchDataRecordOnDrop
        // Description: This flags matching for a data record on drop.
        internal const String MatchDataRecordOnDrop = "User." + RowNames.MatchDataRecordOnDrop;

        // Row name: AddBOMItemSmartTagOnDrop
        // Description: BOM Tag Settings.
        internal const String AddBOMItemSmartTagOnDrop = "User." + RowNames.AddBOMItemSmartTagOnDrop;

        // Row name: UseBOMTagForMirroring
        // Description: When doing updates to BOM items use the tag property setting for the update.
        internal const String UseBOMTagForMirroring = "User." + RowNames.UseBOMTagForMirroring;

        // Row name: AddFindSubShapesSmartTagOnDrop
        // Description: FindSubShapes Tag Settings.
        internal const String AddFindSubShapesSmartTagOnDrop = "User." + RowNames.AddFindSubShapesSmartTagOnDrop;

        // Row name: FindSubShapes
        // Description: output of geometric comparison between multiple shapes
        internal const String FindSubShapes = "User." + RowNames.FindSubShapes;

        // Row name: BOMConfigureShapeIdentifyingLabel
        internal const String BOMConfigureShapeIdentifyingLabel = "User." + RowNames.BOMConfigureShapeIdentifyingLabel;

        // Row name: BOMConfigureShapeQuantityLabel
        internal const String BOMConfigureShapeQuantityLabel = "User." + RowNames.BOMConfigureShapeQuantityLabel;
        
        // Row name: BOMConfigureShapeCostLabel
        internal const String BOMConfigureShapeCostLabel = "User." + RowNames.BOMConfigureShapeCostLabel;
        
        // Row name: BOMConfigureShapeDescriptionLabel
        internal const String BOMConfigureShapeDescriptionLabel = "User." + RowNames.BOMConfigureShapeDescriptionLabel;

        // Row name: BOMConfigureShapeTagLabel
        internal const String BOMConfigureShapeTagLabel = "User." + RowNames.BOMConfigureShapeTagLabel;

        // Row name: BOMPrimaryIdentifiyingLabelColumnMatch
        internal const String BOMPrimaryIdentifyingLabelColumnMatch = "User." + RowNames.BOMPrimaryIdentifyingLabelColumnMatch;

        // Row name: BOMCostLabelColumnMatch
        internal const String BOMCostLabelColumnMatch = "User." + RowNames.BOMCostLabelColumnMatch;

        // Row name: BOMDescriptionLabelColumnMatch
        internal const String BOMDescriptionLabelColumnMatch = "User." + RowNames.BOMDescriptionLabelColumnMatch;

        // Row name: BOMQuantityLabelColumnMatch
        internal const String BOMQuantityLabelColumnMatch = "User." + RowNames.BOMQuantityLabelColumnMatch;

        // BOM Item setting values need to be saved to Configuration "qp_data.xml" file
        // Row name: BOMItemPropertyLabels
        internal const String BOMItemPropertyLabels = "User." + RowNames.BOMItemPropertyLabels;

        // Row name: BOMCostPropertyLabels
        internal const String BOMCostPropertyLabels = "User." + RowNames.BOMCostPropertyLabels;

        // Row name: BOMDescriptionPropertyLabels
        internal const String BOMDescriptionPropertyLabels = "User." + RowNames.BOMDescriptionPropertyLabels;

        // Row name: BOMQtyMultiplerLabels
        internal const String BOMQuantityPropertyLabels = "User." + RowNames.BOMQuantityPropertyLabels;

        // Row name: BOMTagPropertyLabels
        internal const String BOMTagPropertyLabels = "User." + RowNames.BOMTagPropertyLabels;

        // Row name: BOMPagesToIgnore
        internal const String BOMPagesToIgnore = "User." + RowNames.BOMPagesToIgnore;

        // Row name: DataRecordSetID
        internal const String DataRecordSetID = "User." + RowNames.DataRecordSetID;

        // Row name: DataRecordSetRefreshInterval
        internal const String DataRecordSetRefreshInterval = "User." + RowNames.DataRecordSetRefreshInterval;

        // Row name: DataColumnForMatch
        internal const String DataColumnForMatch = "User." + RowNames.DataColumnForMatch;

        // Row name: BOMCustomExcelTemplate
        internal const String BOMCustomExcelTemplate = "User." + RowNames.BOMCustomExcelTemplate;

        // Row name: DisplaySmartTags
        internal const String DisplaySmartTags = "User." + RowNames.DisplaySmartTags;

        // Row name: DisplayStatusWindow
        internal const String DisplayStatusWindow = "User." + RowNames.DisplayStatusWindow;

        // Row name: BOMLastSavedOn
        internal const String BOMLastSavedOn = "User." + RowNames.BOMLastSavedOn;

        // Row name: BOMStatusItemColumnName
        internal const String BOMStatusItemColumnName = "User." + RowNames.BOMStatusItemColumnName;

        // Row name: BOMStatusQuantityColumnName
        internal const String BOMStatusQuantityColumnName = "User." + RowNames.BOMStatusQuantityColumnName;

        // Defines the private constructor to disallow creation of instances of this
        // sealed class.
        private DocumentCells() { }
    };



    /// <summary>
    /// Holds the same text as MarkerEventArgumentValues.Application; they are separate constants,
    /// so changing one doesn't change the other.
    /// </summary>
    internal sealed class UserCellValues
    {
        // User Cell Row Values
        internal const String Application = "quotepix";

        // Defines the private constructor to disallow creation of instances of this
        // sealed class.
        private UserCellValues() { }

    };

    /// <summary>
    /// Plain file names with no folder; whoever uses them supplies the directory.
    /// </summary>
    internal sealed class QuotePixFileNames
    {
        // Configuration and help file names
        internal const String ConfigFileName = "config.xml";
        /// <summary>
        /// SupportInfoForm builds its help path from its own "quotepix.chm" literal, so changing
        /// this value alone does not move the file it opens.
        /// </summary>
        internal const String HelpFileName = "quotepix.chm";
        // Defines the private constructor to disallow creation of instances of this
        // sealed class.
        private QuotePixFileNames() { }

    };

    /// <summary>
    /// These values and those in MarkerEventDocumentActions share the "QP_" prefix and differ only
    /// in the suffix, so a repeated suffix would make two actions indistinguishable by value.
    /// </summary>
    internal sealed class MarkerEventApplicationActions
    {
        // Event Marker Action Values
        internal const String NewDocument = "QP_NewDoc";
        internal const String ConfigureDocument = "QP_ConfigDoc";
        /// <summary>
        /// The start and the end of configuring from a template have separate values, so the two
        /// steps can be told apart.
        /// </summary>
        internal const String ConfigureDocumentFromTemplate = "QP_ConfigDocFromTemplate";
        internal const String ConfigureDocumentFromTemplateComplete = "QP_ConfigDocFromTemplateComplete";
        
        internal const String ShowAbout = "QP_ShowAbout";
        internal const String ShowHelp = "QP_ShowHelp";
        internal const String ShowOptions = "QP_ShowOptions";
        
        internal const String ToggleBOMStatusWindow = "QP_ToggleBOMStatusWindow";
        internal const String ToggleSmartTags = "QP_ToggleSmartTags";
        internal const String Support = "QP_Support";
        
        /// <summary>
        /// The string "QP_EnterKey" differs from the constant's name; search for the string when
        /// tracing where it is raised.
        /// </summary>
        internal const String EnterLicenseKey = "QP_EnterKey";
        internal const String ResetIgnoreEventsFlag = "QP_ResetIgnoreEventsFlag";

        internal const String UpdateUI = "QP_UpdateUI";

        // Defines the private constructor to disallow creation of instances of this
        // sealed class.
        private MarkerEventApplicationActions() { }

    };

    /// <summary>
    /// Document-level actions; application-level ones are in MarkerEventApplicationActions and
    /// share the same "QP_" prefix.
    /// </summary>
    internal sealed class MarkerEventDocumentActions
    {
        // Button Marker Action Values
        internal const String ShowProjectProperties = "QP_ShowProjectProperties";
        internal const String GenerateReport = "QP_GenerateReport";
        internal const String ShowReportOptions = "QP_ShowReportOptions";
        internal const String ConvertShape = "QP_ConvertShape";
        internal const String ShowIncludePages = "QP_ShowIncludePages";
        internal const String ShowLinkDataOptions = "QP_ShowLinkDataOptions";
        internal const String CreateTOC = "QP_CreateTOC";
        internal const String CableGroupEdit = "QP_CableGroupEdit";
        internal const String CopyCableToPage = "QP_CopyCableToPage";
        internal const String MoveCableToPage = "QP_MoveCableToPage";
        // Defines the private constructor to disallow creation of instances of this
        // sealed class.
        private MarkerEventDocumentActions() { }

    };

    /// <summary>
    /// Holds the same text as UserCellValues.Application.
    /// </summary>
    internal sealed class MarkerEventArgumentValues
    {
        // Property set values
        internal const String Application = "quotepix";


        // Defines the private constructor to disallow creation of instances of this
        // sealed class.
        private MarkerEventArgumentValues() { }

    };
}
