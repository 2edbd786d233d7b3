using System;

namespace Solnotec
{
    /// <summary>
    /// The e-mail table has been fully populated
    /// </summary>
    internal class TableFilledEventArgs : EventArgs
    {
        SyncTableState state;
        /// <summary>
        /// Carries the sync table state reached when the e-mail table finished filling.
        /// </summary>
        internal TableFilledEventArgs(SyncTableState state)
        {
            this.state = state;
        }
        internal SyncTableState SyncTableState
        {
            get { return state; }
        }
    }
}
