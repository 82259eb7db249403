/*
 * Drives LicenseForm through its buttons as a user would, checking that the machine ID is shown
 * and copied and that a saved license ID is read back.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class LicenseFormTests
{
	private static void Click(Form form, string text)
	{
		form.Controls.OfType<Button>().Single(b => b.Text == text).PerformClick();
	}

	[Fact]
	public void ButtonsCopyTheMachineIdAndKeepTheNewLicenseId()
	{
		LicenseInfo info = new LicenseInfo();
		LicenseForm form = new LicenseForm(info);
		form.Show();
		Assert.Contains(form.Controls.OfType<Label>(), l => l.Text == info.MachineId);

		Click(form, "Copy Machine ID");
		Assert.Equal(info.MachineId, Clipboard.GetText());

		Click(form, "Write or Change License ID");
		form.Controls.OfType<TextBox>().Single().Text = "LID-0042";
		Click(form, "Save");
		// Fresh LicenseInfo instances show that Save kept the new ID and left the machine ID
		// unchanged.
		Assert.Equal("LID-0042", new LicenseInfo().LicenseId);
		Assert.Equal(info.MachineId, new LicenseInfo().MachineId);

		Click(form, "Close");
		Assert.True(form.IsDisposed);
	}
}
