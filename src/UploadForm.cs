/*
 * Shows a borderless dialog that uploads feeds over FTP on a background worker started when the
 * form is shown, logging each step and server response through SetText. The worker opens a
 * session, then connects and sets the path from the parent channel's FTP settings. It uploads
 * every child feed of a level-0 channel node, or the single level-1 feed node, then disconnects
 * and closes the session. On cancel it tears the session down inside the loop; on an exception the
 * completion handler does it.
 */
using System;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using RSSWinApp;

public sealed class UploadForm : KryptonForm
{
    private delegate void UploadLogDelegate(object data);

    private System.ComponentModel.IContainer    components;
    private KryptonButton                       m_btnCancel;
    private KryptonRichTextBox                  m_listBox;
    private System.ComponentModel.BackgroundWorker  m_bwFTPUpload;
    private LicenseInfo                         m_Main;
    private TreeNode                            m_Node;
    private XMLChannel                          m_chParent;
    private XMLFeed                             m_chChild;
    /// <summary>
    /// Extension passed to FeedUpload; when it is empty, the logged name uses the feed's
    /// DefaultExtension instead.
    /// </summary>
    private string                              m_FileExtension;

    public UploadForm(LicenseInfo Main, TreeNode Node, string FileExtension)
    {
        InitializeComponent();
        m_Main              = Main;
        m_Node              = Node;
        m_FileExtension     = FileExtension;
        m_btnCancel.Text    = Resx.Text_CANCEL;
    }
    protected override void Dispose(bool disposing)
    {
        if((disposing == true) && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    private void InitializeComponent()
    {
        // instantiate forms members
        this.m_btnCancel                            = new ComponentFactory.Krypton.Toolkit.KryptonButton();
        this.m_listBox                              = new ComponentFactory.Krypton.Toolkit.KryptonRichTextBox();
        this.m_bwFTPUpload                          = new System.ComponentModel.BackgroundWorker();
        this.SuspendLayout();
        // form
        this.AutoScaleDimensions                    = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode                          = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor                              = System.Drawing.Color.FromArgb(83, 83, 83);
        this.ClientSize                             = new System.Drawing.Size(400, 270);
        this.Controls.Add(this.m_listBox);
        this.Controls.Add(this.m_btnCancel);
        this.FormBorderStyle                        = System.Windows.Forms.FormBorderStyle.None;
        this.Name                                   = "FtpUploadForm";
        this.ShowInTaskbar                          = false;
        this.StartPosition                          = FormStartPosition.CenterParent;
        this.Text                                   = "FtpUploadForm";
        this.Shown                                  += delegate(object sender, System.EventArgs e) { this.m_bwFTPUpload.RunWorkerAsync(2000); };
        // m_btnCancel
        this.m_btnCancel.ButtonStyle                = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
        this.m_btnCancel.Location                   = new System.Drawing.Point(155, 231);
        this.m_btnCancel.Name                       = "m_btnCancel";
        this.m_btnCancel.PaletteMode                = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
        this.m_btnCancel.Size                       = new System.Drawing.Size(90, 25);
        this.m_btnCancel.TabIndex                   = 1;
        this.m_btnCancel.Values.ExtraText           = string.Empty;
        this.m_btnCancel.Values.Image               = null;
        this.m_btnCancel.Values.ImageStates.ImageCheckedNormal      = null;
        this.m_btnCancel.Values.ImageStates.ImageCheckedPressed     = null;
        this.m_btnCancel.Values.ImageStates.ImageCheckedTracking    = null;
        this.m_btnCancel.Values.Text                = string.Empty;
        this.m_btnCancel.Click                      += this.OnCancelBtn;
        // m_listBox
        this.m_listBox.InputControlStyle            = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
        this.m_listBox.Location                     = new System.Drawing.Point(13, 14);
        this.m_listBox.Name                         = "m_listBox";
        this.m_listBox.PaletteMode                  = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
        this.m_listBox.ReadOnly                     = true;
        this.m_listBox.ScrollBars                   = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
        this.m_listBox.Size                         = new System.Drawing.Size(375, 202);
        this.m_listBox.TabIndex                     = 0;
        this.m_listBox.WordWrap                     = false;
        // m_bwFTPUpload
        this.m_bwFTPUpload.WorkerSupportsCancellation   = true;
        this.m_bwFTPUpload.DoWork               += new System.ComponentModel.DoWorkEventHandler((s, e) => 
        {
            // check if background worker thread instance
            System.ComponentModel.BackgroundWorker bw   = s as System.ComponentModel.BackgroundWorker;
            // get the sleep period
            int     SleepPeriod                         = (int)e.Argument;
            // nothing selected
            if (this.m_Node == null)
            {
                return;
            }
            // set parent channel
            if (this.m_Node.Level == 0)
            {
                this.m_chParent     = this.m_Node.Tag as XMLChannel;
            }
            else
            {
                this.m_chParent     = this.m_Node.Parent.Tag as XMLChannel;
            }
            // ftp server binding
            SetText(Resx.Text_BINDING);
            // ftp bind
            bool Passed         = this.m_Main.FtpOpenSession();
            if (Passed == true)
            {
                // ftp connect
                SetText(Resx.Text_CONNECT);
                Passed              = this.m_Main.FtpConnect(this.m_chParent.Ftp.ToXML());
                // server response
                SetText(this.m_Main.FtpResponseMessage);
                if(Passed == true)
                {
                    // set ftp/pwd
                    Passed              = this.m_Main.FtpSetPath(this.m_chParent.Ftp.ToXML());
                    // server response
                    SetText(this.m_Main.FtpResponseMessage);
                    if(Passed == true)
                    {
                        // set selected command
                        switch (this.m_Node.Level)
                        {
                            case 0:
                                foreach (TreeNode Node in this.m_Node.Nodes)
                                {                                        
                                    // wait for thread
                                    System.Threading.Thread.Sleep(SleepPeriod);
                                    // if ftp is cancel pending
                                    if (bw.CancellationPending == true)
                                    {
                                        // notification
                                        SetText(Resx.Text_CANCELED);
                                        // ftp disconnect
                                        this.m_Main.FtpDisconnect();
                                        // ftp not connected
                                        SetText(Resx.Text_UNBIND);
                                        // ftp unbind
                                        this.m_Main.FtpCloseSession();
                                        // notification
                                        SetText(Resx.Text_UNBINDINGSERVER);
                                        // set cancel
                                        e.Cancel = true;
                                        // leave the worker, the session is closed
                                        return;
                                    }
                                    else
                                    {
                                        // save node for feed upload
                                        this.m_chChild      = Node.Tag as XMLFeed;
                                        // uploading FTP...
                                        SetText(string.Format(Resx.Text_UPLOAD, this.m_chChild.FileName, this.m_FileExtension.Length == 0 ? this.m_chChild.DefaultExtension.ToLower() : this.m_FileExtension.ToLower()));
                                        // set feed upload
                                        Passed              = this.m_Main.FeedUpload(this.m_chParent.ToXML(), this.m_chChild.ToXML(), this.m_FileExtension, out this.m_chChild.LastUploadTimeStamp);
                                        // server response
                                        SetText(this.m_Main.FtpResponseMessage);
                                        // notification
                                        SetText(string.Format(Resx.Text_UPLOADING, Passed ? Resx.Text_SUCCEED : Resx.Text_FAILED));
                                    }
                                }
                                break;
                            case 1:
                                // save node for feed upload
                                this.m_chChild      = this.m_Node.Tag as XMLFeed;
                                // uploading FTP...
                                SetText(string.Format(Resx.Text_UPLOAD, this.m_chChild.FileName, this.m_FileExtension.Length == 0 ? this.m_chChild.DefaultExtension.ToLower() : this.m_FileExtension.ToLower()));
                                // set feed upload
                                Passed              = this.m_Main.FeedUpload(this.m_chParent.ToXML(), this.m_chChild.ToXML(), this.m_FileExtension, out this.m_chChild.LastUploadTimeStamp);
                                // server response
                                SetText(this.m_Main.FtpResponseMessage);
                                // notification
                                SetText(string.Format(Resx.Text_UPLOADING, Passed ? Resx.Text_SUCCEED : Resx.Text_FAILED));
                                break;
                        }
                    }
                }
                // ftp disconnect
                this.m_Main.FtpDisconnect();
                // ftp not connected
                SetText(Resx.Text_UNBIND);
                // ftp unbind
                this.m_Main.FtpCloseSession();
                // notification
                SetText(Resx.Text_UNBINDINGSERVER);
            }
            else
            {
                // notification
                SetText(Resx.Text_FAILBINDING);
            }
        });
        this.m_bwFTPUpload.RunWorkerCompleted              += delegate(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // ftp connection exception error
            if(e.Error != null)
            {
                // notification
                SetText(string.Format(Resx.Text_ERRORCONNECTION, e.Error.Message));
                // the worker stopped before its teardown
                this.m_Main.FtpDisconnect();
                this.m_Main.FtpCloseSession();
            }
            // set button close text
            this.m_btnCancel.Text   = Resx.Text_CLOSE;
        };
        this.ResumeLayout(false);
    }
    private void SetText(object data)
    {
        // check for invokation required
        if (this.m_listBox.InvokeRequired == true)
        {
            m_listBox.Invoke(new UploadLogDelegate(SetText), new object[] { data });
        }
        else
        {
            // append text
            m_listBox.AppendText(data.ToString());
            m_listBox.SelectionStart    = m_listBox.TextLength;
            m_listBox.ScrollToCaret();
        }
    }
    // form button click
    private void OnCancelBtn(object sender, System.EventArgs e)
    {
        // ignore if background work is currently busy
        if (this.m_bwFTPUpload.IsBusy == true)
        {
            // cancel backgroud worker thread
            this.m_bwFTPUpload.CancelAsync();
        }
        else
        {
            this.Close();
        }
    }
}
