/*
 * Assigns numeric codes to the symbols of the formula grammar: single tokens take 1001 to 1024 and
 * grammar rules built from them take 2001 to 2021.
 */
namespace Infragistics.Win.CalcEngine {
	/// <summary>
	/// Symbol identifiers of the formula grammar used by the parser.
	/// </summary>
	internal enum UCparserConstants
	{
		/// <summary>
		/// Token codes run without gaps, so a new token needs a fresh number that stays clear of
		/// the 2001 range.
		/// </summary>
		LEFT_PAREN = 1001, 
		RIGHT_PAREN = 1002, 
		NUMBER = 1003, 
		TEXT = 1004, 
		WHITESPACE = 1005, 
		OP_DOT = 1006, 
		OP_EQUAL = 1007,
		OP_GT = 1008, 
		OP_LT = 1009, 
		OP_GE = 1010, 
		OP_LE = 1011, 
		OP_NE = 1012, 
		/// <summary>
		/// A second not-equal token, separate from OP_NE.
		/// </summary>
		OP_ALT_NE = 1013, 
		OP_CONCAT = 1014, 
		OP_PLUS = 1015, 
		OP_MINUS = 1016, 
		OP_TIMES = 1017,
		OP_DIV = 1018, 
		OP_EXPON = 1019, 
		OP_PERCENT = 1020, 
		ARG_SEP = 1021,//,
		RANGE_SEP = 1022,//:
		REFERENCE = 1023, 
		QUOTED_STRING = 1024, 
		/// <summary>
		/// Rule codes start at 2001, so they never collide with token codes.
		/// </summary>
		FORMULA = 2001, 
		COMPARISON_OP = 2002, 
		COMPARISON_TERM = 2003, 
		CONCAT_OP = 2004, 
		CONCAT_TERM = 2005, 
		ADDITIVE_OP = 2006, 
		ADDITIVE_TERM = 2007, 
		MULT_OP = 2008, 
		MULT_TERM = 2009, 
		EXPON_OP = 2010, 
		POSTFIX_OP = 2011, 
		EXPON_TERM = 2012, 
		PREFIX_OP = 2013, 
		POSTFIX_TERM = 2014, 
		CONSTANT = 2015, 
		TERM = 2016, 
		RANGE = 2017, 
		FUNC_ID = 2018, 
		FUNC_ARGS = 2019, 
		FUNC_ARG = 2020, 
		FUNCTION = 2021
	}
}
