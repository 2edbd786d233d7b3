/*
 * Creates and disposes an UltraCalcManager, printing its CalcFrequency, and returns 1 with the
 * exception's type and message when licensing fails.
 */
using System;
using System.ComponentModel;
using Infragistics.Win.UltraWinCalcManager;

static class Program
{
	static int Main()
	{
		try
		{
			using (UltraCalcManager calcManager = new UltraCalcManager())
				Console.WriteLine("Created: " + calcManager.CalcFrequency);
			return 0;
		}
		catch (LicenseException e)
		{
			Console.WriteLine(e.GetType().Name + ": " + e.Message);
			return 1;
		}
	}
}
