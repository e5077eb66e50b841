namespace Free_Snipping_Tool.Classes.TextEntry
{
    /// <summary>
    /// What a press at a point of a text box does.
    /// </summary>
    public enum ActionType
    {
        None,
        Move,
        ResizeHorizontal,
        ResizeVertical
    }
}
