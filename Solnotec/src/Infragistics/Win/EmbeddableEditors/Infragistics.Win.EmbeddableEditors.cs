/*
 * Declares a combinable bit-flag set of rich text editor states.
 */
namespace Infragistics.Win.EmbeddableEditors
{
    [System.Flags]
    public enum RichTextEditorStates : int
    {
        /// <summary>
        /// Bit value 1, so it combines with other flags by bitwise OR.
        /// </summary>
        InEditMode = 1,
    }
}
