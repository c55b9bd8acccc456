namespace SyreNor
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using System.IO;
    using Paravit;

    using MRG.Controls.UI;
    using System.Collections;

    partial class SaveData
    {        
        private void SaveData_Load(object obj, System.EventArgs sender) {
            this.Q9XBXEy9Ix                 = Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(25480);
            this.D7cscN3IKK.Enabled         = false;
            int timeZoneIndex               = this.EhysxWM92r.FindString(Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(7108));
            this.EhysxWM92r.SelectedIndex   = timeZoneIndex;

            ExportDataOption e          = new ExportDataOption();

            e.exportcheck               = true;
            e.ExportOption              = Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(42532);
            e.ExportDesc                = Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(42542);
            this.AJVsJevpqu.Add(e);

            e                           = new ExportDataOption();
            e.ExportOption              = Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(42588);
            e.ExportDesc                = Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(42598);
            this.AJVsJevpqu.Add(e);

            e                           = new ExportDataOption();
            e.ExportOption              = Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(42662);
            e.ExportDesc                = Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(42674);
            this.AJVsJevpqu.Add(e);

            e                           = new ExportDataOption();
            e.ExportOption              = Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(42730);
            e.ExportDesc                = Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(42740);
            this.AJVsJevpqu.Add(e);

            e                           = new ExportDataOption();
            e.ExportOption              = Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(42794);
            e.ExportDesc                = Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(42806);
            this.AJVsJevpqu.Add(e);

            e                           = new ExportDataOption();
            e.ExportOption              = Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(42854);
            e.ExportDesc                = Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(42866);
            this.AJVsJevpqu.Add(e);

            e                           = new ExportDataOption();
            e.ExportOption              = Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(42912);
            e.ExportDesc                = Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(42922);
            this.AJVsJevpqu.Add(e);


            e                           = new ExportDataOption();
            e.ExportOption              = Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(42968);
            e.ExportDesc                = Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(42978);
            this.AJVsJevpqu.Add(e);

            e                           = new ExportDataOption();
            e.ExportOption              = Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(43034);
            e.ExportDesc                = Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(43044);
            this.AJVsJevpqu.Add(e);

            e                           = new ExportDataOption();
            e.ExportOption              = Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(43074);
            e.ExportDesc                = Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(43084);
            this.AJVsJevpqu.Add(e);

            e                           = new ExportDataOption();
            e.ExportOption              = Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(43134);
            e.ExportDesc                = Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(43144);
            this.AJVsJevpqu.Add(e);

            e                           = new ExportDataOption();
            e.ExportOption              = Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(43192);
            e.ExportDesc                = Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(43202);
            this.AJVsJevpqu.Add(e);

            e                           = new ExportDataOption();
            e.ExportOption              = Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(43248);
            e.ExportDesc                = Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(43258);
            this.AJVsJevpqu.Add(e);

            try
            {
                this.ohqfZ1aRIo.AddObjects(this.AJVsJevpqu);
                this.ohqfZ1aRIo.SelectedIndex = 0;

                this.Q9XBXEy9Ix                     = Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(25480);

                this.FolderTreeNodeSelect(Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(9854));

                if (EPJsY58t94.Nodes != null && EPJsY58t94.Nodes.Count > 0) {

                    this.EPJsY58t94.ExpandAll();
                    this.EPJsY58t94.SelectedNode    = this.EPJsY58t94.Nodes[0];
                    this.EPJsY58t94.SelectedNode.Checked = true;
                }
            }
            catch { }
        }

        private int GetFolderImageIndex(string folderName, string folderType)
        {
            if (folderType == null) {
                folderType = "";
            }
            int imgType = 0;
            if (folderName == this.ProductName) {
                imgType = 0;
            } else if (folderName == Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(9864) || folderName == Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(9878)) {
                imgType = 3;
            } else if (folderName == Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(9908) || folderName == Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(9920)) {
                imgType = 10;
            } else if (folderName == Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(9944)) {
                imgType = 9;
            } else if (folderName == Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(9988)) {
                imgType = 7;
            } else if (folderName == Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(9840)) {
                imgType = 5;
            } else if (folderName == Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(10008)) {
                imgType = 10;
            } else if (folderName == Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(10030)) {
                imgType = 4;
            } else if (folderName == Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(10046)
                       || folderType.Contains(Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(10066))
                       || folderType.Contains(Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(10092))) {
                imgType = 2;
            } else if (folderName == Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(10118)
                       || folderType.Contains(Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(10138))
                       || folderType.Contains(Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(10172))) {
                imgType = 1;
            } else if (folderName == Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(5498)
                       || folderType.Contains(Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(10206))
                       || folderType.Contains(Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(10238))) {
                imgType = 8;
            } else if (folderName == Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(10270)
                       || folderType.Contains(Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(10288))
                       || folderType.Contains(Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(10314))) {
                imgType = 6;
            } else if (folderName == Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(9854)) {
                imgType = 10;
            } else if (folderName == Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(10340)
                       || folderName == Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(10358)
                       || folderName == Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(10374)
                       || folderType.Contains(Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(10386))
                       || folderType.Contains(Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(10406))) {
                imgType = 9;
            } else if (folderName == Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(10426)) {
                imgType = 10;
            } else if (folderName == Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(10446)) {
                imgType = 10;
            } else if (folderName == Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(10470)) {
                imgType = 10;
            } else {
                imgType = 10;
            }
            return imgType;
        }

        private void FolderTreeNodeSelect(string pretype)
        {
            /*When the Source File(Backup File) selected, make default FolderTreeView(TreeView2)*/
            this.EPJsY58t94.Nodes.Clear();
            char separator    = '\\';

            foreach (sourceFileList sourceFiles in this.sourceFileListData) {
                this.FolderList = sourceFiles.FolderList;
                //모든 폴더 구조 만들기
                TreeNode sourceRootFolder = this.EPJsY58t94.Nodes.Add(sourceFiles.FilePath, sourceFiles.FilePath, 10, 10);
                foreach (clsFolderList layer1 in this.FolderList) {
                    if (pretype == Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(9854)){
                        string keyPath = "";
                        TreeNode node       = null;
                        string FullPath     = layer1.FullPath;
                        if (FullPath != null)
                        {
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
                                        this.G7xsfEBApm.Add(node);
                                    } else {
                                        node = subFolderList[0];
                                    }
                                    node.Expand();
                                }
                            }
                        }
                    }else if (pretype == Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(10492)){
                        string keyPath = "";
                        TreeNode node       = null;
                        string FullPath     = layer1.FullPath;
                        if (FullPath != null && layer1.type.ToLower().Contains(Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(10492))) {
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
                                        this.G7xsfEBApm.Add(node);
                                    } else {
                                        node = subFolderList[0];
                                    }
                                    node.Expand();
                                }
                            }
                        }
                    }else if (pretype == Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(10510)){
                        string keyPath = "";
                        TreeNode node       = null;
                        string FullPath     = layer1.FullPath;
                        if (FullPath != null && layer1.type.ToLower().Contains(Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(10530))) {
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
                                        this.G7xsfEBApm.Add(node);
                                    } else {
                                        node = subFolderList[0];
                                    }
                                    node.Expand();
                                }
                            }
                        }
                    } else if (pretype == Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(10556)) {
                        string keyPath = "";
                        TreeNode node = null;
                        string FullPath = layer1.FullPath;
                        if (FullPath != null && layer1.type.ToLower().Contains(Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(10570))) {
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
                                        this.G7xsfEBApm.Add(node);
                                    } else {
                                        node = subFolderList[0];
                                    }
                                    node.Expand();
                                }
                            }
                        }
                    } else if (pretype == Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(10594)) {
                        string keyPath = "";
                        TreeNode node = null;
                        string FullPath = layer1.FullPath;
                        if (FullPath != null && layer1.type.ToLower().Contains(Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(10594))) {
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
                                        this.G7xsfEBApm.Add(node);
                                    } else {
                                        node = subFolderList[0];
                                    }
                                    node.Expand();
                                }
                            }
                        }
                    } else if (pretype == Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(10606)) {
                        string keyPath = "";
                        TreeNode node = null;
                        string FullPath = layer1.FullPath;
                        if (FullPath != null && layer1.type.ToLower().Contains(Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(10606))) {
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
                                        this.G7xsfEBApm.Add(node);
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
            this.EPJsY58t94.ExpandAll();
        }

        private void CloseButton_Click(object obj, System.EventArgs sender) {
            Close();
        }
        private void CustomOption_CheckedChanged(object obj, System.EventArgs sender) {
            this.Q9XBXEy9Ix             = Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(42262);
            this.jNysdMcNbr.Enabled     = false;

            if (this.QwusNsjESB.Checked)
            {
                this.D7cscN3IKK.Enabled = true;
            }
            else {
                this.D7cscN3IKK.Enabled = false;
            }
        }
        private void ExportOptionList_SelectedIndexChanged(object obj, System.EventArgs sender)
        {
            Paravit.OLVListItem selectedItem    = this.ohqfZ1aRIo.SelectedItem;
            if (selectedItem != null) {
                selectedItem.Checked            = true;
                ArrayList items                 = ObjectListView.EnumerableToArray(this.ohqfZ1aRIo.Objects, true);
                items.Remove(selectedItem.RowObject);
                this.ohqfZ1aRIo.UncheckObjects(items);
            }


            object selectResult = this.ohqfZ1aRIo.SelectedObject;
            if (selectResult == null) {
                return;
            }
            ExportDataOption eDataOption    = (ExportDataOption)selectResult;
            this.Q9XBXEy9Ix                 = eDataOption.ExportOption.ToLower();

            if (this.Q9XBXEy9Ix == Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(25480)){
                this.jNysdMcNbr.Enabled     = true;
                this.D7cscN3IKK.Enabled     = false;
            }
            else if (this.Q9XBXEy9Ix == Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(42262)) {
                this.D7cscN3IKK.Enabled     = true;
                this.jNysdMcNbr.Enabled     = false;
            }
            else {
                this.D7cscN3IKK.Enabled     = false;
                this.jNysdMcNbr.Enabled     = false;
            }
        }
        private void OptionCheckBox1_CheckedChanged(object obj, System.EventArgs sender) {
        }
        private void OptionCheckBox2_CheckedChanged(object sender, System.EventArgs obj) {
        }
        private void FormatOptionF_CheckedChanged(object obj, System.EventArgs sender) {
            this.Q9XBXEy9Ix             = Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(41998);
            this.jNysdMcNbr.Enabled     = false;
        }
        private void FormatOptionG_CheckedChanged(object obj, System.EventArgs sender) {
            this.Q9XBXEy9Ix             = Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(42030);
            this.jNysdMcNbr.Enabled     = false;
        }
        private void FormatOptionD_CheckedChanged(object obj, System.EventArgs sender) {
            this.Q9XBXEy9Ix             = Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(7328);
            this.jNysdMcNbr.Enabled     = false;
        }
        private void FormatOptionC_CheckedChanged(object obj, System.EventArgs sender) {
            this.Q9XBXEy9Ix             = Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(41976);
            this.jNysdMcNbr.Enabled     = false;
        }
        private void FormatOptionH_CheckedChanged(object obj, System.EventArgs sender) {
            this.Q9XBXEy9Ix             = Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(41976);
            this.jNysdMcNbr.Enabled     = false;
        }
        private void FormatOptionB_CheckedChanged(object obj, System.EventArgs sender)
        {
            this.Q9XBXEy9Ix             = Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(42062);
            this.jNysdMcNbr.Enabled     = false;
        }
        private void FormatOptionA_CheckedChanged(object obj, System.EventArgs sender) {
            this.Q9XBXEy9Ix             = Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(42052);
            this.jNysdMcNbr.Enabled     = false;
        }

        private void FullOption_CheckedChanged(object obj, System.EventArgs sender) {
            this.Q9XBXEy9Ix             = Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(25480);
            this.jNysdMcNbr.Enabled     = true;
        }

        private void ExportOptionList_ItemChecked(object obj, System.Windows.Forms.ItemCheckedEventArgs sender) {
            Paravit.OLVListItem item = sender.Item as Paravit.OLVListItem;
            if (item != null && sender.Item.Checked) {
                this.ohqfZ1aRIo.SelectedItem    = item;
                ArrayList items                 = ObjectListView.EnumerableToArray(this.ohqfZ1aRIo.Objects, true);
                items.Remove(item.RowObject);
                this.ohqfZ1aRIo.UncheckObjects(items);
            }
        }

        private void FolderTree_Changed(object sender, EventArgs e)
        {

        }

        private void TimeZoneCombo_Changed(object obj, System.EventArgs sender)
        {
            try {
                if (this.EhysxWM92r.Text != "" && Convert.ToInt32(this.EhysxWM92r.Text) < 0) {
                    MessageBox.Show(Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(43304)
                                        , Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(43364)
                                        , MessageBoxButtons.OK
                                        , MessageBoxIcon.Information);
                    this.EhysxWM92r.Text = Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(25822);
                    this.EhysxWM92r.Focus();
                }
            }
            catch{
                MessageBox.Show(Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(43390)
                                    , Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(43364)
                                    ,MessageBoxButtons.OK
                                    ,MessageBoxIcon.Information);
                this.EhysxWM92r.Text = Vy4IGYgbIh13MSwhwl.CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(25822);
                this.EhysxWM92r.Focus();
            }
        }

protected override void Dispose(bool disposing){
    if (disposing && (this.Ab5slsgNDS != null)){
      this.Ab5slsgNDS.Dispose();
    }
    base.Dispose(disposing);
}
    }
}
