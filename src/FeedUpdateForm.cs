/*
 * Shows a borderless dialog that runs a feed update on a background worker as soon as it appears,
 * logging each step to a read-only rich text box. The worker reads the tree node given to the
 * constructor: a level-0 node is a channel whose child feeds are updated one by one, and a level-1
 * node is a single feed under its parent channel. For each feed, GetKeywords builds the string
 * passed to LicenseInfo.FeedUpdate, which also writes back the feed's update timestamp. SetText
 * carries log lines from the worker to the UI thread. The one button cancels while work runs and
 * closes the form afterwards.
 */
using System;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using RSSWinApp;

public sealed class FeedUpdateForm : KryptonForm
{
    /// <summary>
    /// Matches SetText's signature so SetText can re-invoke itself on the UI thread through
    /// Control.Invoke.
    /// </summary>
    private delegate void UpdateLogDelegate(object data);

    private System.ComponentModel.IContainer    components;
    private KryptonButton                       m_btnCancel;
    private KryptonRichTextBox                  m_listBox;
    private System.ComponentModel.BackgroundWorker  m_bwFeedUpdate;
    private LicenseInfo                         m_Main;
    /// <summary>
    /// Node selected in the caller's tree; its Level picks the work in OnDoWork and its Tag holds
    /// the XMLChannel or XMLFeed to send.
    /// </summary>
    private TreeNode                            m_Node;

    /// <summary>
    /// Channel and feed being processed, written on the worker thread; GetKeywords reads m_chChild,
    /// so m_chChild must be set before GetKeywords is called.
    /// </summary>
    private XMLChannel                          m_chParent;
    private XMLFeed                             m_chChild;
    /// <summary>
    /// Result of the latest FeedUpdate call, used only to pick the OK or FAIL text.
    /// </summary>
    private bool                                m_Passed;
    
    public FeedUpdateForm(LicenseInfo Main, TreeNode Node)
    {
        InitializeComponent();
        m_Main              = Main;
        m_Node              = Node;
        m_btnCancel.Text    = Resx.Text_CANCEL;
    }                
    protected override void Dispose(bool disposing)
    {
        if(disposing == true && components != null)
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
        this.m_bwFeedUpdate                         = new System.ComponentModel.BackgroundWorker();
        this.SuspendLayout();
        // form
        this.AutoScaleDimensions                    = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode                          = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor                              = System.Drawing.Color.FromArgb(83, 83, 83);
        this.ClientSize                             = new System.Drawing.Size(400, 270);
        this.Controls.Add(this.m_listBox);
        this.Controls.Add(this.m_btnCancel);
        this.FormBorderStyle                        = System.Windows.Forms.FormBorderStyle.None;
        this.MaximizeBox                            = false;
        this.MinimizeBox                            = false;
        this.Name                                   = "BuildFeedForm";
        this.ShowInTaskbar                          = false;
        this.StartPosition                          = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text                                   = "BuildFeedForm";
        this.Shown                                  += this.OnFormShown;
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
        // m_bwFeedUpdate
        this.m_bwFeedUpdate.WorkerSupportsCancellation     = true;
        this.m_bwFeedUpdate.DoWork              += this.OnDoWork;
        this.m_bwFeedUpdate.RunWorkerCompleted  += this.OnRunWorkerCompleted;            
        this.ResumeLayout(false);
    }
    private void SetText(object data) 
    {
        // check for invokation required
        if (this.m_listBox.InvokeRequired == true)
        {
            // Invoke blocks the worker until the UI thread has appended the text, so log lines
            // keep their order.
            m_listBox.Invoke(new UpdateLogDelegate(SetText), new object[] { data });
        }
        else
        {
            // append text
            m_listBox.AppendText(data.ToString());
            // AppendText adds no separator; moving the caret to the end and scrolling keeps the
            // newest text visible.
            m_listBox.SelectionStart    = m_listBox.TextLength;
            m_listBox.ScrollToCaret();
        }
    }
    /// <summary>
    /// Takes the domain of the first catalog service whose locale compares equal to the current
    /// feed's locale. It then formats the feed's tracking id, URL-encoded keywords, search index
    /// and a timestamp, and joins the result with resource fragments, the domain and a signature
    /// computed over the domain-based cross reference. If no locale matches, Location stays empty
    /// and is joined as is.
    /// </summary>
    private string GetKeywords()
    {
        string Location     = string.Empty;
        
        // get regional service domain
        foreach (Service service in new ServiceCatalog().GetServices().Services)
        {
            // match
            if (service.Locale.CompareTo(this.m_chChild.Locale) == 0)
            {
                // domain
                Location    = service.Domain;
                // break out
                break;
            }
        }
        // create copyright
        string CopyRight    = string.Format(Resx.CopyRightFormat, this.m_chChild.TrackingId, EncodingHelper.UrlEncode(this.m_chChild.Keywords), this.m_chChild.SearchIndex, EncodingHelper.GetTimestamp(), Resx.CopyRightTail);
        // replace out domain
        CopyRight           = CopyRight.Replace(Resx.SubFindDomain, Resx.SubWithDomain);
        // create cross reference
        string CrossRef     = Resx.HttpPrefix + Location + Resx.DomainToRef + CopyRight;
        // return combined cross reference with copyright
        return   Resx.FormBottom 
               + Location 
               + Resx.FormTop 
               + CopyRight 
               + Resx.AnchorBottom 
               + Resx.AmazonTop 
               + Location 
               + Resx.AmazonBottom 
               + Resx.BrBr 
               + EncodingHelper.ComputeSignature(Resx.CrossRefAs, CrossRef) 
               + Resx.AnchorBottom  
               + Resx.BrBr;
    }
    // form shown event
    private void OnFormShown(object sender, EventArgs e)
    {
        // The argument 2000 becomes OnDoWork's pause, in milliseconds, before each child feed of a
        // channel. Any exception thrown in OnDoWork reaches OnRunWorkerCompleted as e.Error.
        this.m_bwFeedUpdate.RunWorkerAsync(2000);
    }
    // form worker thread
    private void OnDoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
    {
        // check if background worker thread instance
        System.ComponentModel.BackgroundWorker bw   = sender as System.ComponentModel.BackgroundWorker;
        // get the sleep period
        int     SleepPeriod                         = (int)e.Argument;
        // nothing selected
        if (this.m_Node == null)
        {
            // With no node the worker ends without error or cancel, so OnRunWorkerCompleted logs
            // the complete text.
            return;
        }
        // process selected node level         
        switch (this.m_Node.Level)
        {
            // Channel node: each direct child feed is updated in turn. Cancellation is checked
            // only after each pause, so a FeedUpdate already running finishes before the loop
            // stops.
            case 0:
                // get parent
                this.m_chParent     = this.m_Node.Tag as XMLChannel;
                // iterate single level children only
                foreach (TreeNode Node in this.m_Node.Nodes)
                {                                        
                    // wait for thread
                    System.Threading.Thread.Sleep(SleepPeriod);
                    // if generation is cancel pending
                    if (bw.CancellationPending == true)
                    {
                        // set cancel
                        e.Cancel = true;
                        // break out
                        break;
                    }
                    else
                    {
                        // get child
                        this.m_chChild      = Node.Tag as XMLFeed;
                        // notification
                        SetText(string.Format(Resx.Text_GENERATING, this.m_chChild.Title));
                        // set feed update
                        this.m_Passed       = this.m_Main.FeedUpdate(this.m_chParent.ToXML(), this.m_chChild.ToXML(), this.GetKeywords(), out this.m_chChild.LastUpdateTimeStamp);
                        // notification
                        SetText(string.Format(Resx.Text_GENERATED, this.m_Passed ? Resx.Text_OK : Resx.Text_FAIL));                                
                    }
                }
                break;
            // Feed node: only this feed is updated, paired with its parent node's channel, and no
            // cancellation check is made. Nodes at deeper levels match no case and do nothing.
            case 1:
                // get parent
                this.m_chParent     = this.m_Node.Parent.Tag as XMLChannel;
                // get child
                this.m_chChild      = this.m_Node.Tag as XMLFeed;
                // notification
                SetText(string.Format(Resx.Text_GENERATING, this.m_chChild.Title));
                // set feed update
                this.m_Passed       = this.m_Main.FeedUpdate(this.m_chParent.ToXML(), this.m_chChild.ToXML(), this.GetKeywords(), out this.m_chChild.LastUpdateTimeStamp);
                // notification
                SetText(string.Format(Resx.Text_GENERATED, this.m_Passed ? Resx.Text_OK : Resx.Text_FAIL));
                break;
        }
    }
    // form complete work thread
    private void OnRunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
    {
        // check if generation operation canceled
        if (e.Cancelled == true)
        {
            // notification
            SetText(Resx.Text_CANCELED);
        }
        // check for error
        else
        {
            // exception error
            if (e.Error != null)
            {
                // notification
                SetText(string.Format(Resx.Text_ERROR, e.Error.Message));
            }
            else
            {
                // notification
                SetText(Resx.Text_COMPLETE);
            }
        }
        // set button close text
        this.m_btnCancel.Text   = Resx.Text_CLOSE;
    }
    // form button click
    private void OnCancelBtn(object sender, System.EventArgs e)
    {
        // ignore if background work is currently busy
        if (this.m_bwFeedUpdate.IsBusy == true)
        {
            // cancel backgroud worker thread
            this.m_bwFeedUpdate.CancelAsync();
        }
        else
        {
            // Reached once the worker has finished, after OnRunWorkerCompleted has relabeled the
            // button to Close.
            this.Close();
        }
    }
}
