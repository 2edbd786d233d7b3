/*
 * Checks UltraToolbarsManager tools on a form. Manager builds the manager, and ShownItem finds the
 * ToolStrip item showing a tool by its caption, so a test can click it as a user would. A click
 * must come back as ToolClick with the tool's key. Checking one state button of an option set must
 * uncheck the other, both on the tool and on the shown button.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using Xunit;

namespace Tests.Infragistics
{
	/// <summary>
	/// Tests in this collection run one after another, never in parallel.
	/// </summary>
	[Collection("WinForms")]
	public class ToolsTests
	{
		/// <summary>A manager on a form with a root tool per key and a toolbar holding instances of them, set up as designer code does.</summary>
		static UltraToolbarsManager Manager(Form form, params ToolBase[] roots)
		{
			var manager = new UltraToolbarsManager();
			((ISupportInitialize)manager).BeginInit();
			manager.DockWithinContainer = form;
			manager.Tools.AddRange(roots);
			var bar = new UltraToolbar("Main");
			manager.Toolbars.AddRange(new[] { bar });
			// The toolbar's instances are added by key, naming the root tools added to
			// manager.Tools just above.
			bar.Tools.AddToolRange(System.Array.ConvertAll(roots, t => t.Key));
			((ISupportInitialize)manager).EndInit();
			return manager;
		}

		static ToolStripItem ShownItem(Form form, string text)
		{
			// Only direct child controls of the form are searched, and null comes back when no
			// shown item carries that text.
			foreach (Control c in form.Controls)
				if (c is ToolStrip strip)
					foreach (ToolStripItem item in strip.Items)
						if (item.Text == text) return item;
			return null;
		}

		[Fact]
		public void ClickingAShownToolRaisesToolClickWithItsKey()
		{
			using (var form = new Form())
			{
				var save = new ButtonTool("Save");
				var print = new ButtonTool("Print");
				var manager = Manager(form, save, print);
				// Captions are set through the root tools' SharedProps after the manager is built,
				// and the shown items carry them, which is what ShownItem matches on.
				save.SharedProps.Caption = "Save it";
				print.SharedProps.Caption = "Print it";
				string clicked = null;
				// The key, not the caption, is recorded, so the assertion tells the two tools
				// apart.
				manager.ToolClick += (s, e) => clicked = e.Tool.Key;

				ShownItem(form, "Print it").PerformClick();

				Assert.Equal("Print", clicked);
			}
		}

		[Fact]
		public void CheckingAStateButtonOfAnOptionSetUnchecksTheOthers()
		{
			using (var form = new Form())
			{
				var list = new StateButtonTool("List", "View");
				var outline = new StateButtonTool("Outline", "View");
				var manager = Manager(form, list, outline);
				// Both tools name View as their option set, and the set is added after them.
				manager.OptionSets.Add(new OptionSet("View") { AllowAllUp = false });
				list.SharedProps.Caption = "List";
				outline.SharedProps.Caption = "Outline";
				// List starts checked, so clicking Outline has to move the check.
				list.Checked = true;

				ShownItem(form, "Outline").PerformClick();

				Assert.True(((StateButtonTool)manager.Tools["Outline"]).Checked);
				Assert.False(((StateButtonTool)manager.Tools["List"]).Checked);
				// The shown ToolStripButton reflects the new state as well, not only the tool.
				Assert.True(((ToolStripButton)ShownItem(form, "Outline")).Checked);
			}
		}
	}
}
