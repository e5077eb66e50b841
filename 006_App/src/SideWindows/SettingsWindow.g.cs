namespace SideWindows {
    
    
    /// <summary>
    /// UserControl defined in SettingsWindow.xaml
    /// </summary>
    public class SettingsWindow : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        /// <summary>
        /// Gets the TextBlock named anyKeyTextBlock
        /// </summary>
        public System.Windows.Controls.TextBlock anyKeyTextBlock {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "anyKeyTextBlock");
            }
        }
        
        /// <summary>
        /// Gets the TextBlock named keyComboTextBlock2
        /// </summary>
        public System.Windows.Controls.TextBlock keyComboTextBlock2 {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "keyComboTextBlock2");
            }
        }
        
        /// <summary>
        /// Gets the TextBlock named keyComboTextBlock1
        /// </summary>
        public System.Windows.Controls.TextBlock keyComboTextBlock1 {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "keyComboTextBlock1");
            }
        }
        
        /// <summary>
        /// Gets the TextBlock named pressKeyCombinationTextBlock
        /// </summary>
        public System.Windows.Controls.TextBlock pressKeyCombinationTextBlock {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "pressKeyCombinationTextBlock");
            }
        }
        
        /// <summary>
        /// Gets the Grid named pressKeyComboGrid3
        /// </summary>
        public System.Windows.Controls.Grid pressKeyComboGrid3 {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "pressKeyComboGrid3");
            }
        }
        
        /// <summary>
        /// Gets the Grid named pressKeyComboGrid2
        /// </summary>
        public System.Windows.Controls.Grid pressKeyComboGrid2 {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "pressKeyComboGrid2");
            }
        }
        
        /// <summary>
        /// Gets the Grid named pressKeyComboGrid1
        /// </summary>
        public System.Windows.Controls.Grid pressKeyComboGrid1 {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "pressKeyComboGrid1");
            }
        }
        
        /// <summary>
        /// Gets the TextBlock named deactivateTextBlock
        /// </summary>
        public System.Windows.Controls.TextBlock deactivateTextBlock {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "deactivateTextBlock");
            }
        }
        
        /// <summary>
        /// Gets the Grid named deactivateButton
        /// </summary>
        public System.Windows.Controls.Grid deactivateButton {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "deactivateButton");
            }
        }
        
        /// <summary>
        /// Gets the TextBlock named activationTextBlock
        /// </summary>
        public System.Windows.Controls.TextBlock activationTextBlock {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "activationTextBlock");
            }
        }
        
        /// <summary>
        /// Gets the Grid named strokeSizeMinusHotkeyGrid
        /// </summary>
        public System.Windows.Controls.Grid strokeSizeMinusHotkeyGrid {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "strokeSizeMinusHotkeyGrid");
            }
        }
        
        /// <summary>
        /// Gets the TextBlock named strokeSizeMinusTextBlock
        /// </summary>
        public System.Windows.Controls.TextBlock strokeSizeMinusTextBlock {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "strokeSizeMinusTextBlock");
            }
        }
        
        /// <summary>
        /// Gets the Grid named strokeSizePlusHotkeyGrid
        /// </summary>
        public System.Windows.Controls.Grid strokeSizePlusHotkeyGrid {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "strokeSizePlusHotkeyGrid");
            }
        }
        
        /// <summary>
        /// Gets the TextBlock named strokeSizePlusTextBlock
        /// </summary>
        public System.Windows.Controls.TextBlock strokeSizePlusTextBlock {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "strokeSizePlusTextBlock");
            }
        }
        
        /// <summary>
        /// Gets the Grid named toggleLastColorHotkeyGrid
        /// </summary>
        public System.Windows.Controls.Grid toggleLastColorHotkeyGrid {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "toggleLastColorHotkeyGrid");
            }
        }
        
        /// <summary>
        /// Gets the TextBlock named toggleLastColorTextBlock
        /// </summary>
        public System.Windows.Controls.TextBlock toggleLastColorTextBlock {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "toggleLastColorTextBlock");
            }
        }
        
        /// <summary>
        /// Gets the Grid named screenshotHotkeyGrid
        /// </summary>
        public System.Windows.Controls.Grid screenshotHotkeyGrid {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "screenshotHotkeyGrid");
            }
        }
        
        /// <summary>
        /// Gets the TextBlock named takeScreenshotTextBlock
        /// </summary>
        public System.Windows.Controls.TextBlock takeScreenshotTextBlock {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "takeScreenshotTextBlock");
            }
        }
        
        /// <summary>
        /// Gets the Grid named blackboardHotkeyGrid
        /// </summary>
        public System.Windows.Controls.Grid blackboardHotkeyGrid {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "blackboardHotkeyGrid");
            }
        }
        
        /// <summary>
        /// Gets the TextBlock named blackboardTextBlock
        /// </summary>
        public System.Windows.Controls.TextBlock blackboardTextBlock {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "blackboardTextBlock");
            }
        }
        
        /// <summary>
        /// Gets the Grid named whiteboardHotkeyGrid
        /// </summary>
        public System.Windows.Controls.Grid whiteboardHotkeyGrid {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "whiteboardHotkeyGrid");
            }
        }
        
        /// <summary>
        /// Gets the TextBlock named whiteboardTextBlock
        /// </summary>
        public System.Windows.Controls.TextBlock whiteboardTextBlock {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "whiteboardTextBlock");
            }
        }
        
        /// <summary>
        /// Gets the Grid named clearScreenHotkeyGrid
        /// </summary>
        public System.Windows.Controls.Grid clearScreenHotkeyGrid {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "clearScreenHotkeyGrid");
            }
        }
        
        /// <summary>
        /// Gets the TextBlock named clearScreenTextBlock
        /// </summary>
        public System.Windows.Controls.TextBlock clearScreenTextBlock {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "clearScreenTextBlock");
            }
        }
        
        /// <summary>
        /// Gets the Grid named undoHotkeyGrid
        /// </summary>
        public System.Windows.Controls.Grid undoHotkeyGrid {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "undoHotkeyGrid");
            }
        }
        
        /// <summary>
        /// Gets the TextBlock named undoTextBlock
        /// </summary>
        public System.Windows.Controls.TextBlock undoTextBlock {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "undoTextBlock");
            }
        }
        
        /// <summary>
        /// Gets the Grid named eraserHotkeyGrid
        /// </summary>
        public System.Windows.Controls.Grid eraserHotkeyGrid {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "eraserHotkeyGrid");
            }
        }
        
        /// <summary>
        /// Gets the TextBlock named eraserTextBlock
        /// </summary>
        public System.Windows.Controls.TextBlock eraserTextBlock {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "eraserTextBlock");
            }
        }
        
        /// <summary>
        /// Gets the Grid named arrowHotkeyGrid
        /// </summary>
        public System.Windows.Controls.Grid arrowHotkeyGrid {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "arrowHotkeyGrid");
            }
        }
        
        /// <summary>
        /// Gets the TextBlock named arrowTextBlock
        /// </summary>
        public System.Windows.Controls.TextBlock arrowTextBlock {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "arrowTextBlock");
            }
        }
        
        /// <summary>
        /// Gets the Grid named rectangleHotkeyGrid
        /// </summary>
        public System.Windows.Controls.Grid rectangleHotkeyGrid {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "rectangleHotkeyGrid");
            }
        }
        
        /// <summary>
        /// Gets the TextBlock named rectangleTextBlock
        /// </summary>
        public System.Windows.Controls.TextBlock rectangleTextBlock {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "rectangleTextBlock");
            }
        }
        
        /// <summary>
        /// Gets the Grid named ellipseHotkeyGrid
        /// </summary>
        public System.Windows.Controls.Grid ellipseHotkeyGrid {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "ellipseHotkeyGrid");
            }
        }
        
        /// <summary>
        /// Gets the TextBlock named ellipseTextBlock
        /// </summary>
        public System.Windows.Controls.TextBlock ellipseTextBlock {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "ellipseTextBlock");
            }
        }
        
        /// <summary>
        /// Gets the Grid named lineHotkeyGrid
        /// </summary>
        public System.Windows.Controls.Grid lineHotkeyGrid {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "lineHotkeyGrid");
            }
        }
        
        /// <summary>
        /// Gets the TextBlock named lineTextBlock
        /// </summary>
        public System.Windows.Controls.TextBlock lineTextBlock {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "lineTextBlock");
            }
        }
        
        /// <summary>
        /// Gets the Grid named textHotkeyGrid
        /// </summary>
        public System.Windows.Controls.Grid textHotkeyGrid {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "textHotkeyGrid");
            }
        }
        
        /// <summary>
        /// Gets the TextBlock named textTextBlock
        /// </summary>
        public System.Windows.Controls.TextBlock textTextBlock {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "textTextBlock");
            }
        }
        
        /// <summary>
        /// Gets the Grid named highlighterHotkeyGrid
        /// </summary>
        public System.Windows.Controls.Grid highlighterHotkeyGrid {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "highlighterHotkeyGrid");
            }
        }
        
        /// <summary>
        /// Gets the TextBlock named highlighterTextBlock
        /// </summary>
        public System.Windows.Controls.TextBlock highlighterTextBlock {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "highlighterTextBlock");
            }
        }
        
        /// <summary>
        /// Gets the Grid named pencilHotkeyGrid
        /// </summary>
        public System.Windows.Controls.Grid pencilHotkeyGrid {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "pencilHotkeyGrid");
            }
        }
        
        /// <summary>
        /// Gets the TextBlock named pencilTextBlock
        /// </summary>
        public System.Windows.Controls.TextBlock pencilTextBlock {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "pencilTextBlock");
            }
        }
        
        /// <summary>
        /// Gets the Grid named cursorHotkeyGrid
        /// </summary>
        public System.Windows.Controls.Grid cursorHotkeyGrid {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "cursorHotkeyGrid");
            }
        }
        
        /// <summary>
        /// Gets the TextBlock named cursorTextBlock
        /// </summary>
        public System.Windows.Controls.TextBlock cursorTextBlock {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "cursorTextBlock");
            }
        }
        
        /// <summary>
        /// Gets the Grid named inkVisibleHotkeyGrid
        /// </summary>
        public System.Windows.Controls.Grid inkVisibleHotkeyGrid {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "inkVisibleHotkeyGrid");
            }
        }
        
        /// <summary>
        /// Gets the TextBlock named toggleVisibilityTextBlock
        /// </summary>
        public System.Windows.Controls.TextBlock toggleVisibilityTextBlock {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "toggleVisibilityTextBlock");
            }
        }
        
        /// <summary>
        /// Gets the TextBlock named disableHotkeysTextBlock
        /// </summary>
        public System.Windows.Controls.TextBlock disableHotkeysTextBlock {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "disableHotkeysTextBlock");
            }
        }
        
        /// <summary>
        /// Gets the Grid named disableHotkeysGrid
        /// </summary>
        public System.Windows.Controls.Grid disableHotkeysGrid {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "disableHotkeysGrid");
            }
        }
        
        /// <summary>
        /// Gets the TextBlock named resetToDefaultTextBlock
        /// </summary>
        public System.Windows.Controls.TextBlock resetToDefaultTextBlock {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "resetToDefaultTextBlock");
            }
        }
        
        /// <summary>
        /// Gets the Grid named resetToDefaultButton
        /// </summary>
        public System.Windows.Controls.Grid resetToDefaultButton {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "resetToDefaultButton");
            }
        }
        
        /// <summary>
        /// Gets the TextBlock named hotkeysTextBlock
        /// </summary>
        public System.Windows.Controls.TextBlock hotkeysTextBlock {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "hotkeysTextBlock");
            }
        }
        
        /// <summary>
        /// Gets the TextBlock named takeFullDesktopScreenshotTextBlock
        /// </summary>
        public System.Windows.Controls.TextBlock takeFullDesktopScreenshotTextBlock {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "takeFullDesktopScreenshotTextBlock");
            }
        }
        
        /// <summary>
        /// Gets the Grid named takeFullDesktopScreenshotGrid
        /// </summary>
        public System.Windows.Controls.Grid takeFullDesktopScreenshotGrid {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "takeFullDesktopScreenshotGrid");
            }
        }
        
        /// <summary>
        /// Gets the TextBlock named folderLocationTextBlock
        /// </summary>
        public System.Windows.Controls.TextBlock folderLocationTextBlock {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "folderLocationTextBlock");
            }
        }
        
        /// <summary>
        /// Gets the Grid named folderLocationGrid
        /// </summary>
        public System.Windows.Controls.Grid folderLocationGrid {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "folderLocationGrid");
            }
        }
        
        /// <summary>
        /// Gets the TextBlock named alwaysSaveToTextBlock
        /// </summary>
        public System.Windows.Controls.TextBlock alwaysSaveToTextBlock {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "alwaysSaveToTextBlock");
            }
        }
        
        /// <summary>
        /// Gets the Grid named alwaysSaveToFolderGrid
        /// </summary>
        public System.Windows.Controls.Grid alwaysSaveToFolderGrid {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "alwaysSaveToFolderGrid");
            }
        }
        
        /// <summary>
        /// Gets the TextBlock named alwaysAskWhereTextBlock
        /// </summary>
        public System.Windows.Controls.TextBlock alwaysAskWhereTextBlock {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "alwaysAskWhereTextBlock");
            }
        }
        
        /// <summary>
        /// Gets the Grid named askWhereToSaveGrid
        /// </summary>
        public System.Windows.Controls.Grid askWhereToSaveGrid {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "askWhereToSaveGrid");
            }
        }
        
        /// <summary>
        /// Gets the TextBlock named screenshotTextBlock
        /// </summary>
        public System.Windows.Controls.TextBlock screenshotTextBlock {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "screenshotTextBlock");
            }
        }
        
        /// <summary>
        /// Gets the ComboBox named langugaeComboBox
        /// </summary>
        public System.Windows.Controls.ComboBox langugaeComboBox {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.ComboBox>(this, "langugaeComboBox");
            }
        }
        
        /// <summary>
        /// Gets the TextBlock named languageTextBlock
        /// </summary>
        public System.Windows.Controls.TextBlock languageTextBlock {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "languageTextBlock");
            }
        }
        
        /// <summary>
        /// Gets the TextBlock named hideProToolsTextBlock
        /// </summary>
        public System.Windows.Controls.TextBlock hideProToolsTextBlock {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "hideProToolsTextBlock");
            }
        }
        
        /// <summary>
        /// Gets the Grid named hideProToolsGrid
        /// </summary>
        public System.Windows.Controls.Grid hideProToolsGrid {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "hideProToolsGrid");
            }
        }
        
        /// <summary>
        /// Gets the TextBlock named rememberWhenClosedTextbox
        /// </summary>
        public System.Windows.Controls.TextBlock rememberWhenClosedTextbox {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "rememberWhenClosedTextbox");
            }
        }
        
        /// <summary>
        /// Gets the Grid named rememberWhenClosedGrid
        /// </summary>
        public System.Windows.Controls.Grid rememberWhenClosedGrid {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "rememberWhenClosedGrid");
            }
        }
        
        /// <summary>
        /// Gets the TextBlock named generalTextBlock
        /// </summary>
        public System.Windows.Controls.TextBlock generalTextBlock {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "generalTextBlock");
            }
        }
        
        /// <summary>
        /// Gets the StackPanel named generalGrid
        /// </summary>
        public System.Windows.Controls.StackPanel generalGrid {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.StackPanel>(this, "generalGrid");
            }
        }
        
        /// <summary>
        /// Gets the TextBlock named headerTextBlock
        /// </summary>
        public System.Windows.Controls.TextBlock headerTextBlock {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBlock>(this, "headerTextBlock");
            }
        }
        
        /// <summary>
        /// Gets the Border named headerGrid
        /// </summary>
        public System.Windows.Controls.Border headerGrid {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Border>(this, "headerGrid");
            }
        }
        
        /// <summary>
        /// Gets the StackPanel named alignmentGrid
        /// </summary>
        public System.Windows.Controls.StackPanel alignmentGrid {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.StackPanel>(this, "alignmentGrid");
            }
        }
        
        /// <summary>
        /// Gets the Grid named rootGrid
        /// </summary>
        public System.Windows.Controls.Grid rootGrid {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "rootGrid");
            }
        }
        
        /// <summary>
        /// Gets the Border named Border__
        /// </summary>
        public System.Windows.Controls.Border Border__ {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Border>(this, "Border__");
            }
        }
        
        /// <summary>
        /// Gets the Border named DropDownBorder
        /// </summary>
        public System.Windows.Controls.Border DropDownBorder {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Border>(this, "DropDownBorder");
            }
        }
        
        /// <summary>
        /// Gets the Grid named DropDown
        /// </summary>
        public System.Windows.Controls.Grid DropDown {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Grid>(this, "DropDown");
            }
        }
        
        /// <summary>
        /// Gets the Popup named Popup
        /// </summary>
        public System.Windows.Controls.Primitives.Popup Popup {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Primitives.Popup>(this, "Popup");
            }
        }
        
        /// <summary>
        /// Gets the Border named PART_ContentHost
        /// </summary>
        public System.Windows.Controls.Border PART_ContentHost {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Border>(this, "PART_ContentHost");
            }
        }
        
        /// <summary>
        /// Gets the TextBox named PART_EditableTextBox
        /// </summary>
        public System.Windows.Controls.TextBox PART_EditableTextBox {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.TextBox>(this, "PART_EditableTextBox");
            }
        }
        
        /// <summary>
        /// Gets the ContentPresenter named ContentSite
        /// </summary>
        public System.Windows.Controls.ContentPresenter ContentSite {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.ContentPresenter>(this, "ContentSite");
            }
        }
        
        /// <summary>
        /// Gets the ToggleButton named ToggleButton
        /// </summary>
        public System.Windows.Controls.Primitives.ToggleButton ToggleButton {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Primitives.ToggleButton>(this, "ToggleButton");
            }
        }
        
        /// <summary>
        /// Gets the Path named Arrow
        /// </summary>
        public System.Windows.Shapes.Path Arrow {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Shapes.Path>(this, "Arrow");
            }
        }
        
        /// <summary>
        /// Gets the Border named ButtonBorder
        /// </summary>
        public System.Windows.Controls.Border ButtonBorder {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Border>(this, "ButtonBorder");
            }
        }
        
        /// <summary>
        /// Gets the Border named Border_
        /// </summary>
        public System.Windows.Controls.Border Border_ {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Border>(this, "Border_");
            }
        }
        
        /// <summary>
        /// Gets the ScrollBar named PART_HorizontalScrollBar
        /// </summary>
        public System.Windows.Controls.Primitives.ScrollBar PART_HorizontalScrollBar {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Primitives.ScrollBar>(this, "PART_HorizontalScrollBar");
            }
        }
        
        /// <summary>
        /// Gets the ScrollBar named PART_VerticalScrollBar
        /// </summary>
        public System.Windows.Controls.Primitives.ScrollBar PART_VerticalScrollBar {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Primitives.ScrollBar>(this, "PART_VerticalScrollBar");
            }
        }
        
        /// <summary>
        /// Gets the Track named PART_Track2
        /// </summary>
        public System.Windows.Controls.Primitives.Track PART_Track2 {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Primitives.Track>(this, "PART_Track2");
            }
        }
        
        /// <summary>
        /// Gets the Track named PART_Track
        /// </summary>
        public System.Windows.Controls.Primitives.Track PART_Track {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Primitives.Track>(this, "PART_Track");
            }
        }
        
        /// <summary>
        /// Gets the Border named Border
        /// </summary>
        public System.Windows.Controls.Border Border {
            get {
                return FsXaml.MemberAccessor.GetNamedMember<System.Windows.Controls.Border>(this, "Border");
            }
        }
        
        private bool __components_initialized;
        
        /// <summary>
        /// SettingsWindow
        /// </summary>
        public SettingsWindow() {
            ((System.Windows.Markup.IComponentConnector)this).InitializeComponent();
        }
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        void System.Windows.Markup.IComponentConnector.InitializeComponent() {
            if (!__components_initialized) {
    		this.__components_initialized = true;
    		FsXaml.InjectXaml.from("SettingsWindow.xaml", true, this);
            }    
    
        }
        
        /// <summary>
        /// Connect
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1025:ReplaceRepetitiveArgumentsWithParamsArray")]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
        }
    }
}
