/*
 * Enumerations for the AI wizard: how much text is selected, selection or whole-presentation
 * scope, where results go, plain or HTML text, and prompt tree item kinds and insert positions.
 */
using Svg;

namespace telteZo.Modules.AIWizard
{
    public enum ESelectedText
    {
        None, // 0
        Caret, // 1
        AtLeastOne, // 2
    }

    public enum EScope
    {
        CurrentSelection, // 0
        EntirePresentation // 1
    }

    internal enum PromptTreeItemType
    {
        PredefinedPromptsGroup, // 0
        UsersPromptsGroup, // 1
        Folder, // 2
        Prompt // 3
    }

    public enum ETarget
    {
        ReplaceOriginal, // 0
        SlideCopy, // 1
        PresentationCopy // 2
    }
    public enum ETextFormat
    {
        Plain, // 0
        Html // 1
    }

    internal enum ItemInsertPosition
    {
        AsChild, // 0
        Before, // 1
        After // 2
    }
}
