/*
 * Shows a registration dialog for the LicenseInfo passed to the constructor. Labels display its
 * machine ID and license ID. The copy button puts the machine ID on the clipboard. The save button
 * switches between a read-only license label and a hidden text box at the same spot, writing the
 * edited text into dataInfo.LicenseId when editing ends.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

public sealed partial class LicenseForm : KryptonForm
{
	public LicenseForm(LicenseInfo info)
	{
		InitializeComponent();
		dataInfo = info;
		lblCaption.Text = "Registration";
		lblDescription1.Text = "Machine ID and License ID are needed for the software to be registered";
		lblMID.Text = dataInfo.MachineId;
		// The text box is filled too, so edit mode starts from the current license ID.
		lblLID.Text = txtLID.Text = dataInfo.LicenseId;
	}
	protected override void Dispose(Boolean disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseForm));
		this.picLogo = new System.Windows.Forms.PictureBox();
		this.lblLID = new System.Windows.Forms.Label();
		this.lblLicenseID = new System.Windows.Forms.Label();
		this.lblMID = new System.Windows.Forms.Label();
		this.lblMachineID = new System.Windows.Forms.Label();
		this.lblDescription1 = new System.Windows.Forms.Label();
		this.lblCaption = new System.Windows.Forms.Label();
		this.txtLID = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
		this.btnClose = new ComponentFactory.Krypton.Toolkit.KryptonButton();
		this.btnSave = new ComponentFactory.Krypton.Toolkit.KryptonButton();
		this.btnCopy = new ComponentFactory.Krypton.Toolkit.KryptonButton();
		((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
		this.SuspendLayout();
		// 
		// picLogo
		// 
		this.picLogo.Image = ((System.Drawing.Image)(resources.GetObject("picLogo.Image")));
		this.picLogo.InitialImage = null;
		this.picLogo.Location = new System.Drawing.Point(72, 12);
		this.picLogo.Name = "picLogo";
		this.picLogo.Size = new System.Drawing.Size(290, 65);
		this.picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
		this.picLogo.TabIndex = 19;
		this.picLogo.TabStop = false;
		// 
		// lblLID
		// 
		this.lblLID.Location = new System.Drawing.Point(132, 148);
		this.lblLID.Name = "lblLID";
		this.lblLID.Size = new System.Drawing.Size(250, 17);
        this.lblLID.TabIndex = 5;
        this.lblLID.Text = "License ID";
		this.lblLID.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// lblLicenseID
		// 
		this.lblLicenseID.Location = new System.Drawing.Point(13, 148);
		this.lblLicenseID.Name = "lblLicenseID";
		this.lblLicenseID.Size = new System.Drawing.Size(113, 17);
		this.lblLicenseID.TabIndex = 4;
        this.lblLicenseID.Text = "License ID";
		this.lblLicenseID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		// 
		// lblMID
		// 
		this.lblMID.Location = new System.Drawing.Point(132, 125);
		this.lblMID.Name = "lblMID";
		this.lblMID.Size = new System.Drawing.Size(250, 17);
        this.lblMID.TabIndex = 3;
        this.lblMID.Text = "MID";
		this.lblMID.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// lblMachineID
		// 
		this.lblMachineID.Location = new System.Drawing.Point(13, 125);
		this.lblMachineID.Name = "lblMachineID";
		this.lblMachineID.Size = new System.Drawing.Size(113, 17);
		this.lblMachineID.TabIndex = 2;
        this.lblMachineID.Text = "Machine ID";
		this.lblMachineID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		// 
		// lblDescription1
		// 
		this.lblDescription1.Location = new System.Drawing.Point(12, 99);
		this.lblDescription1.Name = "lblDescription1";
		this.lblDescription1.Size = new System.Drawing.Size(413, 17);
		this.lblDescription1.TabIndex = 1;
        this.lblDescription1.Text = "ID No. are needed for the software to be registered";
		this.lblDescription1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		// 
		// lblCaption
		// 
		this.lblCaption.Location = new System.Drawing.Point(12, 81);
		this.lblCaption.Name = "lblCaption";
		this.lblCaption.Size = new System.Drawing.Size(413, 17);
		this.lblCaption.TabIndex = 0;
        this.lblCaption.Text = "Caption";
		this.lblCaption.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		// 
		// txtLID
		// 
		this.txtLID.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
		this.txtLID.Location = new System.Drawing.Point(132, 146);
		this.txtLID.Name = "txtLID";
		this.txtLID.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
		this.txtLID.Size = new System.Drawing.Size(250, 20);
		this.txtLID.TabIndex = 6;
		this.txtLID.Text = "License ID";
		this.txtLID.Visible = false;
		// 
		// btnClose
		// 
		this.btnClose.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
		this.btnClose.Location = new System.Drawing.Point(344, 180);
		this.btnClose.Name = "btnClose";
		this.btnClose.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
        this.btnClose.Size = new System.Drawing.Size(78, 25);
        this.btnClose.TabIndex = 9;
        this.btnClose.Text = "Close";
        this.btnClose.Values.ExtraText = string.Empty;
        this.btnClose.Values.Image = null;
        this.btnClose.Values.ImageStates.ImageCheckedNormal = null;
        this.btnClose.Values.ImageStates.ImageCheckedPressed = null;
        this.btnClose.Values.ImageStates.ImageCheckedTracking = null;
        this.btnClose.Values.Text = "Close";
        this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
		// 
		// btnSave
		// 
		this.btnSave.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
		this.btnSave.Location = new System.Drawing.Point(164, 180);
		this.btnSave.Name = "btnSave";
		this.btnSave.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
        this.btnSave.Size = new System.Drawing.Size(147, 25);
        this.btnSave.TabIndex = 8;
        this.btnSave.Text = "Write or Change License ID";
        this.btnSave.Values.ExtraText = string.Empty;
        this.btnSave.Values.Image = null;
        this.btnSave.Values.ImageStates.ImageCheckedNormal = null;
        this.btnSave.Values.ImageStates.ImageCheckedPressed = null;
        this.btnSave.Values.ImageStates.ImageCheckedTracking = null;
        this.btnSave.Values.Text = "Write or Change License ID";
        this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
		// 
		// btnCopy
		// 
		this.btnCopy.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
		this.btnCopy.Location = new System.Drawing.Point(11, 180);
		this.btnCopy.Name = "btnCopy";
		this.btnCopy.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
		this.btnCopy.Size = new System.Drawing.Size(147, 25);
		this.btnCopy.TabIndex = 7;
        this.btnCopy.Text = "Copy Machine ID";
        this.btnCopy.Values.ExtraText = string.Empty;
        this.btnCopy.Values.Image = null;
        this.btnCopy.Values.ImageStates.ImageCheckedNormal = null;
        this.btnCopy.Values.ImageStates.ImageCheckedPressed = null;
        this.btnCopy.Values.ImageStates.ImageCheckedTracking = null;
        this.btnCopy.Values.Text = "Copy Machine ID";
        this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
		// 
		// LicenseForm
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.BackColor = System.Drawing.Color.White;
		this.ClientSize = new System.Drawing.Size(434, 217);
		this.Controls.Add(this.lblLID);
		this.Controls.Add(this.lblLicenseID);
		this.Controls.Add(this.lblMID);
		this.Controls.Add(this.lblMachineID);
		this.Controls.Add(this.lblDescription1);
		this.Controls.Add(this.lblCaption);
		this.Controls.Add(this.txtLID);
		this.Controls.Add(this.btnClose);
		this.Controls.Add(this.btnSave);
		this.Controls.Add(this.btnCopy);
		this.Controls.Add(this.picLogo);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
		this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "RegisterForm";
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "Register";
		((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();

	}
    private void btnSave_Click(object sender, System.EventArgs e)
    {
        // The first click enters edit mode and the second commits it.
        if (isEditing)
        {
            lblLID.Visible = true;
            lblLID.Text = txtLID.Text;
            txtLID.Visible = false;
            btnSave.Text = "Write or Change License ID";
            isEditing = false;
            // Only this commit step updates dataInfo, so closing during editing discards the typed
            // text.
            dataInfo.LicenseId = lblLID.Text;
        }
        else
        {
            txtLID.Visible = true;
            lblLID.Visible = false;
            btnSave.Text = "Save";
            isEditing = true;
        }
    }
    private void btnCopy_Click(object sender, EventArgs e)
    {
        // Passing true keeps the text on the clipboard after the application exits.
        System.Windows.Forms.Clipboard.SetDataObject(lblMID.Text, true);
    }
    private void btnClose_Click(object sender, System.EventArgs e)
    {
        this.Close();
    }
}
