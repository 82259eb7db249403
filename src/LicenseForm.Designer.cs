sealed partial class LicenseForm
{
	private System.ComponentModel.IContainer components = null;
	private System.Windows.Forms.PictureBox picLogo;
	private System.Windows.Forms.Label lblMachineID;
	private System.Windows.Forms.Label lblLicenseID;
	private System.Windows.Forms.Label lblMID;
	private System.Windows.Forms.Label lblLID;
	private System.Windows.Forms.Label lblDescription1;
	private System.Windows.Forms.Label lblCaption;
	private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtLID;
	private ComponentFactory.Krypton.Toolkit.KryptonButton btnClose;
	private ComponentFactory.Krypton.Toolkit.KryptonButton btnSave;
	private ComponentFactory.Krypton.Toolkit.KryptonButton btnCopy;
	private LicenseInfo dataInfo;
	private bool isEditing = false;
}
