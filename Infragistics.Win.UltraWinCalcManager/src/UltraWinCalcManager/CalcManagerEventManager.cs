using System;
using Infragistics.Shared;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinCalcManager
{
	/// <summary>
	/// Use this class to disable specific events.
	/// </summary>
	public class CalcManagerEventManager : EventManagerBase
	{
		private UltraCalcManager ultraCalcManager		= null;
		private	int[]			 formulaErrorEventIndexes			= null;

		/// <summary>
		/// Constructor.
		/// </summary>
		public CalcManagerEventManager (UltraCalcManager ultraCalcManager) : base( 9 )
		{
			this.ultraCalcManager	= ultraCalcManager;
		}
		internal UltraCalcManager CalcManager
		{
			get { return this.ultraCalcManager; }
		}

		#region Overrides

		#region InProgress
		/// <summary>
		/// Returns a boolean indicating whether the specified event is currently in progress.
		/// </summary>
		/// <param name="eventid"></param>
		/// <returns></returns>
		public bool InProgress( CalcManagerEventIds eventid ) 			{ return base.InProgress((int)eventid); }
		#endregion //InProgress

		#region IsEnabled
		/// <summary>
		/// Returns a boolean indicating whether the calcManager will fire the specified event.
		/// </summary>
		/// <param name="eventid"></param>
		/// <returns></returns>
		public bool IsEnabled( CalcManagerEventIds eventid )			{ return base.IsEnabled((int)eventid); }


		/// <summary>
		/// Enables or disables an event of the calcManager.
		/// </summary>
		/// <param name="eventid">CalcManagerEventIds Enum, representing the event to enable or disable</param>
		/// <param name="enabled">Indicate whether the event should be enabled or disabled</param>
		public void SetEnabled( CalcManagerEventIds eventid, bool enabled )			{  base.SetEnabled((int)eventid, enabled); }


		/// <summary>
		/// Returns whether the event group will fire events.
		/// </summary>
		/// <param name="group">Group to query</param>
		/// <returns>true if the event group will fire events</returns>
		public bool IsEnabled( CalcManagerEventGroups group )
		{
			switch ( group )
			{
				case CalcManagerEventGroups.AllEvents: return (this.AllEventsEnabled);
				// ErrorEvents is enabled only when all of its events are enabled.
				case CalcManagerEventGroups.ErrorEvents:
					foreach ( int index in this.FormulaErrorEventIndexes )
					{
						if ( !base.IsEnabled( index ) )
							return false;
					}
					return true;
			}

			return false;
		}
		#endregion //IsEnabled

		#region FormulaErrorEventIndexes
		private int[] FormulaErrorEventIndexes
		{
			get
			{
				if ( this.formulaErrorEventIndexes == null)
				{
					// The error group also contains the parse and format value events, so
					// disabling ErrorEvents silences value conversion requests too.
					this.formulaErrorEventIndexes = new int[] 
					{
						(int)CalcManagerEventIds.FormulaCalculationError, 
						(int)CalcManagerEventIds.FormulaReferenceError, 
						(int)CalcManagerEventIds.FormulaCircularityError, 
						(int)CalcManagerEventIds.FormulaSyntaxError, 
						(int)CalcManagerEventIds.ParseValue, 
						(int)CalcManagerEventIds.FormatValue
					};
				}

				return this.formulaErrorEventIndexes;
			}
		}
		#endregion //FormulaErrorEventIndexes

		#region SetEnabled
		/// <summary>
		/// Enables/disables given group of events.
		/// </summary>
		/// <param name="group">Group of events to disable.</param>
		/// <param name="enabled">New state for the group.</param>
	 	public void SetEnabled( CalcManagerEventGroups group, bool enabled )
		{
            if (group == CalcManagerEventGroups.AllEvents)
                base.AllEventsEnabled = enabled;
            else if (group == CalcManagerEventGroups.ErrorEvents)
                base.SetEnabled(this.FormulaErrorEventIndexes, enabled);
			return;
		}
		#endregion //SetEnabled

		#region IncrementInProgress
		/// <summary>
		/// Increments the InProgress counter for a given event
		/// </summary>
		/// <param name="eventid"></param>
		internal void IncrementInProgress( CalcManagerEventIds eventid ) 	{ base.IncrementInProgress((int)eventid); }
		#endregion //IncrementInProgress

		#region DecrementInProgress
		/// <summary>
		/// Decrements the InProgress counter for a given event
		/// </summary>
		/// <param name="eventid"></param>
		internal void DecrementInProgress( CalcManagerEventIds eventid ) 	{ base.DecrementInProgress((int)eventid); }
		#endregion //DecrementInProgress

		#region CanFireEvent
		/// <summary>
		/// Returns whether the given event can be fired.
		/// </summary>
		/// <param name="eventid">Event</param>
		/// <returns></returns>
		internal bool CanFireEvent( CalcManagerEventIds eventid ) { return this.IsEnabled( eventid ); }
		#endregion //CanFireEvent

		#endregion //Overrides
	}
}
