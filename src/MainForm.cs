/*
 * Loads the saved channels into a two-level tree, binds the selected channel or feed to the
 * property grid for editing, and runs the toolbar's commands on the in-memory collection. Each
 * node's Tag holds the channel or feed it shows, and its Level tells which. The handlers therefore
 * cast the Tag by level and use a node's Index as its item's index in the collection. Update,
 * Upload and Register open modal dialogs that share one LicenseInfo, and saving after each dialog
 * keeps the values it changed.
 */
using System;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using RSSWinApp;

/// <summary>
/// The main window: a tree of the channels, each with its feeds below it, beside a property grid
/// for the selected node. Every command saves the store; so does closing the window.
/// </summary>
public sealed class MainForm : KryptonForm
{
    private ToolStrip                           m_toolStrip;
    private PictureBox                          m_picLogo;
    private TreeView                            m_treeView;
    private KryptonPropertyGrid                 m_propertyGrid;
    private ChannelStore                        m_Store;
    private XMLChannelCollection                m_Channels;
    /// <summary>
    /// One engine for the whole window, handed to the update, upload and register dialogs.
    /// </summary>
    private LicenseInfo                         m_Main;

    public MainForm()
    {
        InitializeComponent();
        m_Main              = new LicenseInfo();
        m_Store             = new ChannelStore();
        m_Store.Load();
        m_Channels          = m_Store.GetChannels();
        // level 0: a node per channel, level 1: a node per feed
        foreach (XMLChannel channel in m_Channels.Items)
        {
            // Nodes are added in collection order, so each node's Index equals its item's index,
            // which OnRemove relies on.
            TreeNode ChannelNode    = m_treeView.Nodes.Add(channel.Name);
            ChannelNode.Tag         = channel;
            foreach (XMLFeed feed in channel.Feeds.Items)
            {
                ChannelNode.Nodes.Add(feed.Title).Tag   = feed;
            }
        }
        m_treeView.ExpandAll();
    }
    /// <summary>
    /// Controls are added with the Fill grid first. Windows Forms docks the last-added control
    /// first, so the tool strip and logo take the top, the tree the left, and the grid fills what
    /// remains.
    /// </summary>
    private void InitializeComponent()
    {
        // instantiate forms members
        this.m_toolStrip                            = new System.Windows.Forms.ToolStrip();
        this.m_picLogo                              = new System.Windows.Forms.PictureBox();
        this.m_treeView                             = new System.Windows.Forms.TreeView();
        this.m_propertyGrid                         = new KryptonPropertyGrid();
        this.SuspendLayout();
        // m_toolStrip
        this.m_toolStrip.Items.Add("New channel", null, this.OnNewChannel);
        this.m_toolStrip.Items.Add("New feed", null, this.OnNewFeed);
        this.m_toolStrip.Items.Add("Remove", null, this.OnRemove);
        this.m_toolStrip.Items.Add("Remove all feeds", null, this.OnRemoveAll);
        this.m_toolStrip.Items.Add(new ToolStripSeparator());
        this.m_toolStrip.Items.Add("Update", null, this.OnUpdate);
        this.m_toolStrip.Items.Add("Upload", null, this.OnUpload);
        this.m_toolStrip.Items.Add("Register", StronglyTypedResources.GetLockSmallBitmap(), this.OnRegister);
        this.m_toolStrip.Name                       = "m_toolStrip";
        // m_picLogo
        this.m_picLogo.Dock                         = System.Windows.Forms.DockStyle.Top;
        this.m_picLogo.Image                        = StronglyTypedResources.GetRSSWinBitmap();
        this.m_picLogo.Name                         = "m_picLogo";
        this.m_picLogo.Size                         = new System.Drawing.Size(640, 48);
        this.m_picLogo.SizeMode                     = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
        // m_treeView
        this.m_treeView.Dock                        = System.Windows.Forms.DockStyle.Left;
        this.m_treeView.HideSelection               = false;
        this.m_treeView.Name                        = "m_treeView";
        this.m_treeView.Size                        = new System.Drawing.Size(220, 400);
        this.m_treeView.AfterSelect                 += this.OnAfterSelect;
        // m_propertyGrid
        this.m_propertyGrid.Dock                    = System.Windows.Forms.DockStyle.Fill;
        this.m_propertyGrid.Name                    = "m_propertyGrid";
        this.m_propertyGrid.PropertySort            = System.Windows.Forms.PropertySort.Categorized;
        this.m_propertyGrid.ToolbarVisible          = false;
        this.m_propertyGrid.PropertyValueChanged    += this.OnPropertyValueChanged;
        // form
        this.AutoScaleDimensions                    = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode                          = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize                             = new System.Drawing.Size(640, 480);
        this.Controls.Add(this.m_propertyGrid);
        this.Controls.Add(this.m_treeView);
        this.Controls.Add(this.m_picLogo);
        this.Controls.Add(this.m_toolStrip);
        this.Name                                   = "MainForm";
        this.StartPosition                          = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text                                   = "RSS Feeds";
        this.FormClosing                            += delegate(object sender, FormClosingEventArgs e) { this.SaveStore(); };
        this.ResumeLayout(false);
        this.PerformLayout();
    }
    // save the channels and show what a command changed
    private void SaveStore()
    {
        // The collection goes back to the store before Save writes it. Refresh shows any value a
        // dialog changed on the bound object.
        m_Store.SetChannels(m_Channels);
        m_Store.Save();
        m_propertyGrid.Refresh();
    }
    // the channel node of the selection, the selected node itself or its parent
    private TreeNode GetChannelNode()
    {
        TreeNode Node       = m_treeView.SelectedNode;
        // Returns null when nothing is selected. A feed node (level 1) gives its parent channel
        // node.
        return (Node == null || Node.Level == 0) ? Node : Node.Parent;
    }
    private void OnAfterSelect(object sender, TreeViewEventArgs e)
    {
        // Level 0 is a channel, and any deeper node is a feed.
        if (e.Node.Level == 0)
        {
            new SettingsEditor(e.Node.Tag as XMLChannel).BindToGrid(m_propertyGrid);
        }
        else
        {
            new FeedSettingsHost(e.Node.Tag as XMLFeed).BindToGrid(m_propertyGrid);
        }
    }
    // a changed name or title renames the node
    private void OnPropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
    {
        TreeNode Node       = m_treeView.SelectedNode;
        if (Node.Level == 0)
        {
            // The text is read back from the edited object, so a rename in the grid shows in the
            // tree at once.
            Node.Text       = (Node.Tag as XMLChannel).Name;
        }
        else
        {
            Node.Text       = (Node.Tag as XMLFeed).Title;
        }
        SaveStore();
    }
    private void OnNewChannel(object sender, EventArgs e)
    {
        XMLChannel channel              = m_Channels.Add();
        TreeNode Node                   = m_treeView.Nodes.Add(channel.Name);
        Node.Tag                        = channel;
        // Setting SelectedNode raises AfterSelect, which binds the new item to the grid.
        m_treeView.SelectedNode         = Node;
        SaveStore();
    }
    private void OnNewFeed(object sender, EventArgs e)
    {
        TreeNode ChannelNode            = GetChannelNode();
        if (ChannelNode == null)
        {
            return;
        }
        // The feed joins the selection's channel, whether the channel itself or one of its feeds
        // is selected.
        XMLFeed feed                    = (ChannelNode.Tag as XMLChannel).Feeds.Add();
        TreeNode Node                   = ChannelNode.Nodes.Add(feed.Title);
        Node.Tag                        = feed;
        m_treeView.SelectedNode         = Node;
        SaveStore();
    }
    // removing a channel or a feed deletes the feeds' generated files
    private void OnRemove(object sender, EventArgs e)
    {
        TreeNode Node                   = m_treeView.SelectedNode;
        if (Node == null)
        {
            return;
        }
        if (Node.Level == 0)
        {
            // The item is removed by the node's Index before Node.Remove, while that index still
            // matches the collection.
            m_Channels.RemoveAt(Node.Index);
        }
        else
        {
            (Node.Parent.Tag as XMLChannel).Feeds.RemoveAt(Node.Index);
        }
        Node.Remove();
        m_treeView.SelectedNode         = null;
        // Clearing the grid stops it from editing the removed object.
        m_propertyGrid.SelectedObject   = null;
        SaveStore();
    }
    private void OnRemoveAll(object sender, EventArgs e)
    {
        TreeNode ChannelNode            = GetChannelNode();
        if (ChannelNode == null)
        {
            return;
        }
        (ChannelNode.Tag as XMLChannel).Feeds.RemoveAll();
        ChannelNode.Nodes.Clear();
        // A selected feed node goes away with Clear, so the selection moves to the channel.
        m_treeView.SelectedNode         = ChannelNode;
        SaveStore();
    }
    private void OnUpdate(object sender, EventArgs e)
    {
        // The dialog gets the selected node, or null if none. The save afterwards keeps the time
        // stamps the dialog set on the feeds.
        using (FeedUpdateForm form = new FeedUpdateForm(m_Main, m_treeView.SelectedNode))
        {
            form.ShowDialog(this);
        }
        SaveStore();
    }
    // string.Empty: each feed is uploaded with its own default extension
    private void OnUpload(object sender, EventArgs e)
    {
        using (UploadForm form = new UploadForm(m_Main, m_treeView.SelectedNode, string.Empty))
        {
            form.ShowDialog(this);
        }
        SaveStore();
    }
    private void OnRegister(object sender, EventArgs e)
    {
        using (LicenseForm form = new LicenseForm(m_Main))
        {
            form.ShowDialog(this);
        }
        SaveStore();
    }
}
