/*
 * Names two editor actions: opening a file and saving a file, each through a dialog.
 */
namespace Infragistics.Win.EmbeddableEditors
{
	public enum RichTextEditorAction : int
	{
		OpenFileThroughDialog = 0,
		SaveFileThroughDialog = 1,
	}
}
