// Stand-in for the Infragistics library (Infragistics.Win.UltraWinMaskedEdit).
namespace Infragistics.Win.UltraWinMaskedEdit
{
	public enum MaskMode { Raw, IncludeLiterals, IncludePromptChars, IncludeBoth, IncludeLiteralsWithPadding }
}
