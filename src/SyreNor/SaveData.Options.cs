/*
 * Builds the export options of the SaveData form: the list of save formats, the folder tree the
 * user picks from, and the option panels that follow the chosen format. Everything revolves around
 * the shared saveAsType field. The format list, the radio buttons and the form's load step all
 * write it. After each write, the handlers enable or disable the PST options group (groupBox3) and
 * the single-MBOX check box (checkBox1) to match. The folder tree is rebuilt by
 * FolderTreeNodeSelect from sourceFileListData. That method also fills the shared FolderList and
 * NodesList fields as it goes. The load handler runs these steps in a fixed order, so the defaults
 * it sets last are the ones that stick.
 */
namespace SyreNor
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using System.IO;
    using BrightIdeasSoftware;

    using MRG.Controls.UI;
    using System.Collections;

    partial class SaveData
    {        
        /// <summary>
        /// Runs once when the form loads. It fills _exportOptions with thirteen formats, binds them
        /// to the list, builds the folder tree, and then checks the first root node. Any exception
        /// thrown after the list is filled is swallowed, so the form still opens, possibly with an
        /// empty tree.
        /// </summary>
        private void SaveData_Load(object sender, System.EventArgs args) {
            this.saveAsType                 = CommonMethods.GetValueFromKey(25480);
            this.checkBox1.Enabled         = false;
            // FindString returns -1 when no item starts with the looked-up text, and setting
            // SelectedIndex to -1 leaves the size box with no selection.
            int timeZoneIndex               = this.comboBox1.FindString(CommonMethods.GetValueFromKey(7108));
            this.comboBox1.SelectedIndex   = timeZoneIndex;

            // One variable is reused for each option, so each block must create a fresh
            // ExportDataOption before filling it. Otherwise the list would hold the same object
            // several times.
            ExportDataOption e          = new ExportDataOption();

            // Only this first option gets exportcheck set to true; the twelve that follow leave it
            // at its default.
            e.exportcheck               = true;
            e.ExportOption              = CommonMethods.GetValueFromKey(42532);
            e.ExportDesc                = CommonMethods.GetValueFromKey(42542);
            this._exportOptions.Add(e);

            e                           = new ExportDataOption();
            e.ExportOption              = CommonMethods.GetValueFromKey(42588);
            e.ExportDesc                = CommonMethods.GetValueFromKey(42598);
            this._exportOptions.Add(e);

            e                           = new ExportDataOption();
            e.ExportOption              = CommonMethods.GetValueFromKey(42662);
            e.ExportDesc                = CommonMethods.GetValueFromKey(42674);
            this._exportOptions.Add(e);

            e                           = new ExportDataOption();
            e.ExportOption              = CommonMethods.GetValueFromKey(42730);
            e.ExportDesc                = CommonMethods.GetValueFromKey(42740);
            this._exportOptions.Add(e);

            e                           = new ExportDataOption();
            e.ExportOption              = CommonMethods.GetValueFromKey(42794);
            e.ExportDesc                = CommonMethods.GetValueFromKey(42806);
            this._exportOptions.Add(e);

            e                           = new ExportDataOption();
            e.ExportOption              = CommonMethods.GetValueFromKey(42854);
            e.ExportDesc                = CommonMethods.GetValueFromKey(42866);
            this._exportOptions.Add(e);

            e                           = new ExportDataOption();
            e.ExportOption              = CommonMethods.GetValueFromKey(42912);
            e.ExportDesc                = CommonMethods.GetValueFromKey(42922);
            this._exportOptions.Add(e);


            e                           = new ExportDataOption();
            e.ExportOption              = CommonMethods.GetValueFromKey(42968);
            e.ExportDesc                = CommonMethods.GetValueFromKey(42978);
            this._exportOptions.Add(e);

            e                           = new ExportDataOption();
            e.ExportOption              = CommonMethods.GetValueFromKey(43034);
            e.ExportDesc                = CommonMethods.GetValueFromKey(43044);
            this._exportOptions.Add(e);

            e                           = new ExportDataOption();
            e.ExportOption              = CommonMethods.GetValueFromKey(43074);
            e.ExportDesc                = CommonMethods.GetValueFromKey(43084);
            this._exportOptions.Add(e);

            e                           = new ExportDataOption();
            e.ExportOption              = CommonMethods.GetValueFromKey(43134);
            e.ExportDesc                = CommonMethods.GetValueFromKey(43144);
            this._exportOptions.Add(e);

            e                           = new ExportDataOption();
            e.ExportOption              = CommonMethods.GetValueFromKey(43192);
            e.ExportDesc                = CommonMethods.GetValueFromKey(43202);
            this._exportOptions.Add(e);

            e                           = new ExportDataOption();
            e.ExportOption              = CommonMethods.GetValueFromKey(43248);
            e.ExportDesc                = CommonMethods.GetValueFromKey(43258);
            this._exportOptions.Add(e);

            // The list and tree steps sit inside the try, so a failure in any of them, such as a
            // folder with a null type, stops the rest of the setup without an error message.
            try
            {
                this.fastObjectListView1.AddObjects(this._exportOptions);
                // Selecting row 0 raises ExportOptionList_SelectedIndexChanged, which checks that
                // row, unchecks the rest and writes saveAsType from the row's lowercased
                // ExportOption.
                this.fastObjectListView1.SelectedIndex = 0;

                // Written again after the selection handler has run, so this key, not the value
                // the handler derived, is the saveAsType the form starts with.
                this.saveAsType                     = CommonMethods.GetValueFromKey(25480);

                // Builds the tree with the key that takes the unfiltered branch of
                // FolderTreeNodeSelect, so every folder of every source file is shown.
                this.FolderTreeNodeSelect(CommonMethods.GetValueFromKey(9854));

                // An empty tree, for example when sourceFileListData has no entries, skips the
                // default selection so that Nodes[0] is never read.
                if (treeView2.Nodes != null && treeView2.Nodes.Count > 0) {

                    this.treeView2.ExpandAll();
                    this.treeView2.SelectedNode    = this.treeView2.Nodes[0];
                    // Checking the first root node raises the tree's AfterCheck handler, the same
                    // path a user's click on that check box takes.
                    this.treeView2.SelectedNode.Checked = true;
                }
            }
            catch { }
        }

        /// <summary>
        /// Picks an index into imageList1, which holds 11 images, so every result from 0 to 10 is
        /// valid. The branches are tested in order and the first match wins. A name equal to
        /// ProductName therefore gets 0 even when its type would match a later branch. Names are
        /// compared exactly. Types are tested with Contains, which is case-sensitive. Anything that
        /// matches no branch falls through to 10.
        /// </summary>
        private int GetFolderImageIndex(string folderName, string folderType)
        {
            // A null type is replaced so that the Contains calls below cannot throw; such a folder
            // can then be matched only by its name.
            if (folderType == null) {
                folderType = "";
            }
            int imgType = 0;
            if (folderName == this.ProductName) {
                imgType = 0;
            } else if (folderName == CommonMethods.GetValueFromKey(9864) || folderName == CommonMethods.GetValueFromKey(9878)) {
                imgType = 3;
            } else if (folderName == CommonMethods.GetValueFromKey(9908) || folderName == CommonMethods.GetValueFromKey(9920)) {
                imgType = 10;
            } else if (folderName == CommonMethods.GetValueFromKey(9944)) {
                imgType = 9;
            } else if (folderName == CommonMethods.GetValueFromKey(9988)) {
                imgType = 7;
            } else if (folderName == CommonMethods.GetValueFromKey(9840)) {
                imgType = 5;
            } else if (folderName == CommonMethods.GetValueFromKey(10008)) {
                imgType = 10;
            } else if (folderName == CommonMethods.GetValueFromKey(10030)) {
                imgType = 4;
            } else if (folderName == CommonMethods.GetValueFromKey(10046)
                       || folderType.Contains(CommonMethods.GetValueFromKey(10066))
                       || folderType.Contains(CommonMethods.GetValueFromKey(10092))) {
                imgType = 2;
            } else if (folderName == CommonMethods.GetValueFromKey(10118)
                       || folderType.Contains(CommonMethods.GetValueFromKey(10138))
                       || folderType.Contains(CommonMethods.GetValueFromKey(10172))) {
                imgType = 1;
            } else if (folderName == CommonMethods.GetValueFromKey(5498)
                       || folderType.Contains(CommonMethods.GetValueFromKey(10206))
                       || folderType.Contains(CommonMethods.GetValueFromKey(10238))) {
                imgType = 8;
            } else if (folderName == CommonMethods.GetValueFromKey(10270)
                       || folderType.Contains(CommonMethods.GetValueFromKey(10288))
                       || folderType.Contains(CommonMethods.GetValueFromKey(10314))) {
                imgType = 6;
            } else if (folderName == CommonMethods.GetValueFromKey(9854)) {
                imgType = 10;
            } else if (folderName == CommonMethods.GetValueFromKey(10340)
                       || folderName == CommonMethods.GetValueFromKey(10358)
                       || folderName == CommonMethods.GetValueFromKey(10374)
                       || folderType.Contains(CommonMethods.GetValueFromKey(10386))
                       || folderType.Contains(CommonMethods.GetValueFromKey(10406))) {
                imgType = 9;
            } else if (folderName == CommonMethods.GetValueFromKey(10426)) {
                imgType = 10;
            } else if (folderName == CommonMethods.GetValueFromKey(10446)) {
                imgType = 10;
            } else if (folderName == CommonMethods.GetValueFromKey(10470)) {
                imgType = 10;
            } else {
                // The default agrees with several named branches above that also give 10, and with
                // the image used for each source file's root node.
                imgType = 10;
            }
            return imgType;
        }

        /// <summary>
        /// Rebuilds treeView2 from scratch: one root node per source file, keyed and labelled with
        /// its FilePath, and beneath it the folder path of each folder in that file. pretype picks
        /// the branch. The first branch takes every folder. The other five take only folders whose
        /// lowercased type contains a given key; in two of them that key differs from the one
        /// pretype was matched against. Each new node is also appended to NodesList.
        /// </summary>
        private void FolderTreeNodeSelect(string pretype)
        {
            /*When the Source File(Backup File) selected, make default FolderTreeView(TreeView2)*/
            this.treeView2.Nodes.Clear();
            // Folder paths are split on a single backslash; a path written with forward slashes
            // stays one segment.
            char separator    = '\\';

            // FolderList is overwritten for each source file, so after the loop it holds only the
            // last file's folders.
            foreach (sourceFileList sourceFiles in this.sourceFileListData) {
                this.FolderList = sourceFiles.FolderList;
                //모든 폴더 구조 만들기
                TreeNode sourceRootFolder = this.treeView2.Nodes.Add(sourceFiles.FilePath, sourceFiles.FilePath, 10, 10);
                // Each folder is placed under the root node of its own source file, added just
                // above with image 10.
                foreach (clsFolderList layer1 in this.FolderList) {
                    if (pretype == CommonMethods.GetValueFromKey(9854)){
                        string keyPath = "";
                        TreeNode node       = null;
                        string FullPath     = layer1.FullPath;
                        if (FullPath != null)
                        {
                            //Let's removed path of source file (Zimbra File) and make \
                            FullPath = FullPath.Replace(sourceFiles.FilePath, "");
                            // Taking away the source path leaves a leading separator, so the first
                            // segment is empty and is skipped. For a FullPath of root\Inbox\Work
                            // and a FilePath of root, the remainder \Inbox\Work gives the segments
                            // Inbox and Work.
                            foreach (string restName in FullPath.Split(separator)) {
                                if (restName != "")
                                {
                                    // The key piles up the segments seen so far, so Inbox gets the
                                    // key Inbox\ and Work gets Inbox\Work\. Equal keys therefore
                                    // mean equal paths from the root.
                                    keyPath = keyPath + restName + separator;
                                    int imgType = this.GetFolderImageIndex(restName, layer1.type);
                                    // Find with true searches the whole subtree of this root, so a
                                    // folder reached earlier through another folder's path is
                                    // found by its cumulative key and never added twice.
                                    TreeNode[] subFolderList = sourceRootFolder.Nodes.Find(keyPath, true);

                                    //Check if the folder node already exists
                                    if (subFolderList.Length == 0) {
                                        // A null node means this is the first segment, so it hangs
                                        // directly under the source root. Later segments hang
                                        // under the node from the previous segment.
                                        if (node == null) {
                                            node = sourceRootFolder.Nodes.Add(keyPath, restName, imgType, imgType);
                                        } else {
                                            node = node.Nodes.Add(keyPath, restName, imgType, imgType);
                                        }
                                        this.NodesList.Add(node);
                                    } else {
                                        // Reusing the existing node makes the next segment nest
                                        // under it; this is how sibling folders share one parent.
                                        node = subFolderList[0];
                                    }
                                    // Nodes are expanded as they are built, and ExpandAll at the
                                    // end expands the whole tree again.
                                    node.Expand();
                                }
                            }
                        }
                    }else if (pretype == CommonMethods.GetValueFromKey(10492)){
                        string keyPath = "";
                        TreeNode node       = null;
                        string FullPath     = layer1.FullPath;
                        // Unlike the first branch, this test calls ToLower on layer1.type, so the
                        // folder's type must not be null here. The lowercased type must contain
                        // the same key that pretype was matched against.
                        if (FullPath != null && layer1.type.ToLower().Contains(CommonMethods.GetValueFromKey(10492))) {
                            //Let's removed path of source file (Zimbra File) and make \
                            FullPath = FullPath.Replace(sourceFiles.FilePath, "");
                            foreach (string restName in FullPath.Split(separator)) {                                
                                if (restName != "")                    
                                {
                                    keyPath = keyPath + restName + separator;
                                    int imgType = this.GetFolderImageIndex(restName, layer1.type);
                                    TreeNode[] subFolderList = sourceRootFolder.Nodes.Find(keyPath, true);

                                    //Check if the folder node already exists
                                    if (subFolderList.Length == 0) {
                                        if (node == null) {
                                            node = sourceRootFolder.Nodes.Add(keyPath, restName, imgType, imgType);
                                        } else {
                                            node = node.Nodes.Add(keyPath, restName, imgType, imgType);
                                        }
                                        this.NodesList.Add(node);
                                    } else {
                                        node = subFolderList[0];
                                    }
                                    node.Expand();
                                }
                            }
                        }
                    }else if (pretype == CommonMethods.GetValueFromKey(10510)){
                        string keyPath = "";
                        TreeNode node       = null;
                        string FullPath     = layer1.FullPath;
                        // Here the type is tested against a key other than the one matched by
                        // pretype, unlike the branch above.
                        if (FullPath != null && layer1.type.ToLower().Contains(CommonMethods.GetValueFromKey(10530))) {
                            //Let's removed path of source file (Zimbra File) and make \
                            FullPath = FullPath.Replace(sourceFiles.FilePath, "");
                            foreach (string restName in FullPath.Split(separator)){
                                if (restName != "")                    
                                {
                                    keyPath = keyPath + restName + separator;
                                    int imgType = this.GetFolderImageIndex(restName, layer1.type);
                                    TreeNode[] subFolderList = sourceRootFolder.Nodes.Find(keyPath, true);

                                    //Check if the folder node already exists
                                    if (subFolderList.Length == 0) {
                                        if (node == null) {
                                            node = sourceRootFolder.Nodes.Add(keyPath, restName, imgType, imgType);
                                        } else {
                                            node = node.Nodes.Add(keyPath, restName, imgType, imgType);
                                        }
                                        this.NodesList.Add(node);
                                    } else {
                                        node = subFolderList[0];
                                    }
                                    node.Expand();
                                }
                            }
                        }
                    } else if (pretype == CommonMethods.GetValueFromKey(10556)) {
                        string keyPath = "";
                        TreeNode node = null;
                        string FullPath = layer1.FullPath;
                        // As in the branch above, the type filter key is not the key used to pick
                        // this branch.
                        if (FullPath != null && layer1.type.ToLower().Contains(CommonMethods.GetValueFromKey(10570))) {
                            //Let's removed path of source file (Zimbra File) and make \
                            FullPath = FullPath.Replace(sourceFiles.FilePath, "");
                            foreach (string restName in FullPath.Split(separator)) {                                
                                if (restName != "")                    
                                {
                                    keyPath = keyPath + restName + separator;
                                    int imgType = this.GetFolderImageIndex(restName, layer1.type);
                                    TreeNode[] subFolderList = sourceRootFolder.Nodes.Find(keyPath, true);

                                    //Check if the folder node already exists
                                    if (subFolderList.Length == 0) {
                                        if (node == null) {
                                            node = sourceRootFolder.Nodes.Add(keyPath, restName, imgType, imgType);
                                        } else {
                                            node = node.Nodes.Add(keyPath, restName, imgType, imgType);
                                        }
                                        this.NodesList.Add(node);
                                    } else {
                                        node = subFolderList[0];
                                    }
                                    node.Expand();
                                }
                            }
                        }
                    } else if (pretype == CommonMethods.GetValueFromKey(10594)) {
                        string keyPath = "";
                        TreeNode node = null;
                        string FullPath = layer1.FullPath;
                        // The filter key is the same one pretype was matched against.
                        if (FullPath != null && layer1.type.ToLower().Contains(CommonMethods.GetValueFromKey(10594))) {
                            //Let's removed path of source file (Zimbra File) and make \
                            FullPath = FullPath.Replace(sourceFiles.FilePath, "");
                            foreach (string restName in FullPath.Split(separator)) {                                
                                if (restName != "")                    
                                {
                                    keyPath = keyPath + restName + separator;
                                    int imgType = this.GetFolderImageIndex(restName, layer1.type);
                                    TreeNode[] subFolderList = sourceRootFolder.Nodes.Find(keyPath, true);

                                    //Check if the folder node already exists
                                    if (subFolderList.Length == 0) {
                                        if (node == null) {
                                            node = sourceRootFolder.Nodes.Add(keyPath, restName, imgType, imgType);
                                        } else {
                                            node = node.Nodes.Add(keyPath, restName, imgType, imgType);
                                        }
                                        this.NodesList.Add(node);
                                    } else {
                                        node = subFolderList[0];
                                    }
                                    node.Expand();
                                }
                            }
                        }
                    } else if (pretype == CommonMethods.GetValueFromKey(10606)) {
                        string keyPath = "";
                        TreeNode node = null;
                        string FullPath = layer1.FullPath;
                        // The filter key is again the pretype key; a folder whose lowercased type
                        // lacks it is left out of the tree.
                        if (FullPath != null && layer1.type.ToLower().Contains(CommonMethods.GetValueFromKey(10606))) {
                            //Let's removed path of source file (Zimbra File) and make \
                            FullPath = FullPath.Replace(sourceFiles.FilePath, "");
                            foreach (string restName in FullPath.Split(separator)) {                                
                                if (restName != "")                    
                                {
                                    keyPath = keyPath + restName + separator;
                                    int imgType = this.GetFolderImageIndex(restName, layer1.type);
                                    TreeNode[] subFolderList = sourceRootFolder.Nodes.Find(keyPath, true);

                                    //Check if the folder node already exists
                                    if (subFolderList.Length == 0) {
                                        if (node == null) {
                                            node = sourceRootFolder.Nodes.Add(keyPath, restName, imgType, imgType);
                                        } else {
                                            node = node.Nodes.Add(keyPath, restName, imgType, imgType);
                                        }
                                        this.NodesList.Add(node);
                                    } else {
                                        node = subFolderList[0];
                                    }
                                    node.Expand();
                                }
                            }
                        }
                    }
                }
            }
            // Expands every node under every root, covering nodes that were found, not created, in
            // the loop.
            this.treeView2.ExpandAll();
        }

        /// <summary>
        /// Wired to the close picture on the title bar; Close still raises FormClosing, so
        /// SaveData_FormClosing runs.
        /// </summary>
        private void CloseButton_Click(object sender, System.EventArgs e) {
            Close();
        }
        /// <summary>
        /// Radio buttons raise CheckedChanged both when checked and when unchecked, so saveAsType
        /// and groupBox3 are set either way. Only the test below looks at whether radioButton9 is
        /// actually checked.
        /// </summary>
        private void CustomOption_CheckedChanged(object sender, System.EventArgs e) {
            this.saveAsType             = CommonMethods.GetValueFromKey(42262);
            this.groupBox3.Enabled     = false;

            // The all-folders-into-one-MBOX check box is available only while this radio button is
            // on.
            if (this.radioButton9.Checked)
            {
                this.checkBox1.Enabled = true;
            }
            else {
                this.checkBox1.Enabled = false;
            }
        }
        /// <summary>
        /// Makes the checkable list act like a single choice, then applies the chosen format. The
        /// option's ExportOption is lowercased into saveAsType and compared with two keys. One
        /// match enables the PST options group, the other enables the single-MBOX check box, and
        /// any other format disables both.
        /// </summary>
        private void ExportOptionList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            BrightIdeasSoftware.OLVListItem selectedItem    = this.fastObjectListView1.SelectedItem;
            // A selection change also fires when the selection is cleared, so a null item leaves
            // the check marks as they are.
            if (selectedItem != null) {
                selectedItem.Checked            = true;
                // Copies every bound object and removes the selected one, so UncheckObjects clears
                // all rows except the selected one.
                ArrayList items                 = ObjectListView.EnumerableToArray(this.fastObjectListView1.Objects, true);
                items.Remove(selectedItem.RowObject);
                this.fastObjectListView1.UncheckObjects(items);
            }


            // Read again rather than reused from above, because the method goes on only when a
            // model object is selected.
            object selectResult = this.fastObjectListView1.SelectedObject;
            if (selectResult == null) {
                return;
            }
            ExportDataOption eDataOption    = (ExportDataOption)selectResult;
            // Lowercasing means an option such as PST compares equal to a key written in lower
            // case.
            this.saveAsType                 = eDataOption.ExportOption.ToLower();

            // The same key as the load default and FullOption_CheckedChanged, so all three paths
            // leave groupBox3 in the same state for this format.
            if (this.saveAsType == CommonMethods.GetValueFromKey(25480)){
                this.groupBox3.Enabled     = true;
                this.checkBox1.Enabled     = false;
            }
            else if (this.saveAsType == CommonMethods.GetValueFromKey(42262)) {
                this.checkBox1.Enabled     = true;
                this.groupBox3.Enabled     = false;
            }
            else {
                this.checkBox1.Enabled     = false;
                this.groupBox3.Enabled     = false;
            }
        }
        private void OptionCheckBox1_CheckedChanged(object sender, System.EventArgs e) {
        }
        private void OptionCheckBox2_CheckedChanged(object sender, System.EventArgs e) {
        }
        /// <summary>
        /// Like every format radio handler except FullOption_CheckedChanged, it disables the PST
        /// options group after setting its format key.
        /// </summary>
        private void FormatOptionF_CheckedChanged(object sender, System.EventArgs e) {
            this.saveAsType             = CommonMethods.GetValueFromKey(41998);
            this.groupBox3.Enabled     = false;
        }
        private void FormatOptionG_CheckedChanged(object sender, System.EventArgs e) {
            this.saveAsType             = CommonMethods.GetValueFromKey(42030);
            this.groupBox3.Enabled     = false;
        }
        private void FormatOptionD_CheckedChanged(object sender, System.EventArgs e) {
            this.saveAsType             = CommonMethods.GetValueFromKey(7328);
            this.groupBox3.Enabled     = false;
        }
        private void FormatOptionC_CheckedChanged(object sender, System.EventArgs e) {
            this.saveAsType             = CommonMethods.GetValueFromKey(41976);
            this.groupBox3.Enabled     = false;
        }
        /// <summary>
        /// Uses the same key as FormatOptionC_CheckedChanged, so these two radio buttons set the
        /// same saveAsType.
        /// </summary>
        private void FormatOptionH_CheckedChanged(object sender, System.EventArgs e) {
            this.saveAsType             = CommonMethods.GetValueFromKey(41976);
            this.groupBox3.Enabled     = false;
        }
        private void FormatOptionB_CheckedChanged(object sender, System.EventArgs e)
        {
            this.saveAsType             = CommonMethods.GetValueFromKey(42062);
            this.groupBox3.Enabled     = false;
        }
        private void FormatOptionA_CheckedChanged(object sender, System.EventArgs e) {
            this.saveAsType             = CommonMethods.GetValueFromKey(42052);
            this.groupBox3.Enabled     = false;
        }

        /// <summary>
        /// The only radio handler that enables groupBox3, matching what the list handler does for
        /// the same key.
        /// </summary>
        private void FullOption_CheckedChanged(object sender, System.EventArgs e) {
            this.saveAsType             = CommonMethods.GetValueFromKey(25480);
            this.groupBox3.Enabled     = true;
        }

        /// <summary>
        /// Keeps the list to one check mark by making the checked row the selection and unchecking
        /// all others.
        /// </summary>
        private void ExportOptionList_ItemChecked(object sender, System.Windows.Forms.ItemCheckedEventArgs e) {
            BrightIdeasSoftware.OLVListItem item = e.Item as BrightIdeasSoftware.OLVListItem;
            // Unchecking the other rows raises this event again with Checked false; testing
            // Checked stops those calls from doing anything.
            if (item != null && e.Item.Checked) {
                // Changing the selection makes the SelectedIndexChanged handler run, and that
                // handler sets saveAsType and the option groups for the new row.
                this.fastObjectListView1.SelectedItem    = item;
                ArrayList items                 = ObjectListView.EnumerableToArray(this.fastObjectListView1.Objects, true);
                items.Remove(item.RowObject);
                this.fastObjectListView1.UncheckObjects(items);
            }
        }

        private void FolderTree_Changed(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Checks the text of comboBox1 (the split-size box) on every change. Empty text skips the
        /// check. Text that parses as a negative integer shows one message. Text that
        /// Convert.ToInt32 cannot parse, such as letters or a value beyond Int32, throws and is
        /// caught, showing another message. Both cases put back the same replacement text and
        /// return focus to the box.
        /// </summary>
        private void TimeZoneCombo_Changed(object sender, System.EventArgs e)
        {
            try {
                if (this.comboBox1.Text != "" && Convert.ToInt32(this.comboBox1.Text) < 0) {
                    MessageBox.Show(CommonMethods.GetValueFromKey(43304)
                                        , CommonMethods.GetValueFromKey(43364)
                                        , MessageBoxButtons.OK
                                        , MessageBoxIcon.Information);
                    // Setting Text raises TextChanged again, so this handler checks the
                    // replacement value before returning.
                    this.comboBox1.Text = CommonMethods.GetValueFromKey(25822);
                    this.comboBox1.Focus();
                }
            }
            catch{
                // Reached by FormatException or OverflowException from the conversion, and also by
                // any other exception thrown in the try.
                MessageBox.Show(CommonMethods.GetValueFromKey(43390)
                                    , CommonMethods.GetValueFromKey(43364)
                                    ,MessageBoxButtons.OK
                                    ,MessageBoxIcon.Information);
                this.comboBox1.Text = CommonMethods.GetValueFromKey(25822);
                this.comboBox1.Focus();
            }
        }

/// <summary>
/// The usual designer dispose: managed parts are released only when disposing is true.
/// </summary>
protected override void Dispose(bool disposing){
    // components owns imageList1, so disposing the container releases it together with the form.
    if (disposing && (this.components != null)){
      this.components.Dispose();
    }
    base.Dispose(disposing);
}
    }
}
