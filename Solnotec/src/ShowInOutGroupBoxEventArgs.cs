/*
 * Carries the ShowInOutGroupBox an event concerns, set once in the constructor and read through
 * Where.
 */
using System;

namespace Solnotec
{
	/// <summary>
	/// Summary description for ShowInOutGroupBoxEventArgs.
	/// </summary>
	internal class ShowInOutGroupBoxEventArgs : EventArgs
	{
		ShowInOutGroupBox where;

		internal ShowInOutGroupBoxEventArgs(ShowInOutGroupBox where)
		{
			this.where = where;
		}

		internal ShowInOutGroupBox Where
		{
			get { return where; }
		}
	}
}
