using System.ComponentModel;
using System.Windows.Forms;

namespace Solnotec
{
	/// <summary>
	/// Summary description for NullableDatePicker.
	/// </summary>
	public class NullableDatePicker : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Has no child controls; the designer only sets its name, so the control draws nothing of
		/// its own.
		/// </summary>
		public NullableDatePicker()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Null until the designer adds a component that needs disposing.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// NullableDatePicker
			// 
			this.Name = "NullableDatePicker";
		}
		#endregion
	}
}
