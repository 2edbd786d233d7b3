namespace MAPI33.WellKnownValues
{
    /// <summary>
    /// Plain codes; zero means the format is unknown.
    /// </summary>
    public enum PR_MSG_EDITOR_FORMAT : uint
    {
        Rtf = (3),
        Html = (2),
        PlainText = (1),
        DontKnown = (0)
    }
}
