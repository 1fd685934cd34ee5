/*
 * Checks licensing with no licence and no server: the integrity check fails with a message, trial
 * activation answers an error, and the serial step opens the offline dialog; a server-backed class
 * checks that hardware-ID activation fails.
 */
using System.Linq;
using System.Windows.Forms;
using VelraVik;
using Xunit;

public class TLLInterfaceTests
{
    [Fact]
    public void No_licence_passes_the_library_integrity_check()
    {
        string message = "";
        Assert.False(new TLLInterface().IsLicenseValid(ref message));
        Assert.Equal("Library integrity check failed.", message);
    }

    [Fact]
    public void An_unreachable_server_answers_error_and_the_serial_step_opens_the_offline_dialog()
    {
        Assert.StartsWith("error|", new TLLInterface().ActivateTrial());
        using (var activate = new ActivateNow())
        using (var windows = new Windows(activate))
        {
            // The first click only reveals the serial box; the second attempts activation.
            activate.Button3.PerformClick();
            windows.WaitFor(() => activate.TextBox1.Visible);
            activate.Button3.PerformClick();
            // Waiting for Button3 to re-enable means the attempt has finished.
            windows.WaitFor(() => windows.Opened.Count > 0 && activate.Button3.Enabled);
            Assert.IsType<frmOfflineLicense>(windows.Opened.Single());
        }
    }
}

[Collection("licence server")]
public class TLLInterfaceServerTests
{
    [Fact]
    public void Activate_hwid_fails_after_every_product_is_refused()
    {
        Assert.Equal("Activation failed", new TLLInterface().ActivateHWID());
    }
}
