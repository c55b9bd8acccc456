// Replacement for ObjectListView (namespace BrightIdeasSoftware), which no registry serves.
// A plain WinForms ListView that shows objects: one row per object, each column's text read from the
// object's property named by the column's AspectName. Only the members SyreNor calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    public class OLVColumn : ColumnHeader
    {
        public string AspectName { get; set; }

        internal string GetText(object row)
        {
            if (row == null || string.IsNullOrEmpty(AspectName)) return "";
            var property = row.GetType().GetProperty(AspectName);
            object value = property != null ? property.GetValue(row, null) : row.GetType().GetField(AspectName)?.GetValue(row);
            return value == null ? "" : value.ToString();
        }
    }

    public class OLVListItem : ListViewItem
    {
        public OLVListItem(object rowObject) { RowObject = rowObject; }

        public object RowObject { get; private set; }
    }

    public class ObjectListView : ListView, System.ComponentModel.ISupportInitialize
    {
        public enum ColumnSelectBehaviour { None, Submenu }

        private readonly List<object> objects = new List<object>();

        public ObjectListView()
        {
            View = View.Details;
            FullRowSelect = true;
        }

        public List<OLVColumn> AllColumns { get; } = new List<OLVColumn>();
        public bool CellEditUseWholeCell { get; set; }
        public bool HeaderUsesThemes { get; set; }
        public bool HeaderWordWrap { get; set; }
        public bool IncludeColumnHeadersInCopy { get; set; }
        public bool ShowImagesOnSubItems { get; set; }
        public bool UseSubItemCheckBoxes { get; set; }
        public Color HighlightBackgroundColor { get; set; }
        public Color HighlightForegroundColor { get; set; }
        public int RowHeight { get; set; }
        public ColumnSelectBehaviour SelectColumnsOnRightClickBehaviour { get; set; }
        // The objects are always held as real items, so the virtual mode of the original is only recorded.
        public new bool VirtualMode { get; set; }

        public IEnumerable Objects { get { return objects.ToArray(); } }

        public void BeginInit() { }

        public void EndInit() { }

        public object SelectedObject
        {
            get { return SelectedItem?.RowObject; }
        }

        public OLVListItem SelectedItem
        {
            get { return SelectedItems.Count > 0 ? SelectedItems[0] as OLVListItem : null; }
            set
            {
                SelectedItems.Clear();
                if (value != null) value.Selected = true;
            }
        }

        public int SelectedIndex
        {
            set
            {
                SelectedItems.Clear();
                if (value >= 0 && value < Items.Count) Items[value].Selected = true;
            }
        }

        public static ArrayList EnumerableToArray(IEnumerable collection, bool alwaysCreate)
        {
            var list = new ArrayList();
            foreach (var item in collection) list.Add(item);
            return list;
        }

        public void AddObject(object modelObject)
        {
            AddObjects(new[] { modelObject });
        }

        public void AddObjects(ICollection modelObjects)
        {
            BeginUpdate();
            foreach (var modelObject in modelObjects)
            {
                objects.Add(modelObject);
                Items.Add(MakeItem(modelObject));
            }
            EndUpdate();
        }

        public void ClearObjects()
        {
            objects.Clear();
            Items.Clear();
        }

        public void RefreshObject(object modelObject)
        {
            foreach (OLVListItem item in Items)
            {
                if (!ReferenceEquals(item.RowObject, modelObject)) continue;
                var fresh = MakeItem(modelObject);
                for (int i = 0; i < fresh.SubItems.Count && i < item.SubItems.Count; i++)
                    item.SubItems[i].Text = fresh.SubItems[i].Text;
            }
        }

        public void UncheckObjects(IEnumerable modelObjects)
        {
            foreach (var modelObject in modelObjects)
                foreach (OLVListItem item in Items)
                    if (ReferenceEquals(item.RowObject, modelObject)) item.Checked = false;
        }

        private OLVListItem MakeItem(object modelObject)
        {
            var item = new OLVListItem(modelObject);
            var columns = new List<OLVColumn>();
            foreach (ColumnHeader column in Columns)
                if (column is OLVColumn olv) columns.Add(olv);
            if (columns.Count == 0) columns = AllColumns;
            for (int i = 0; i < columns.Count; i++)
            {
                string text = columns[i].GetText(modelObject);
                if (i == 0) item.Text = text; else item.SubItems.Add(text);
            }
            return item;
        }
    }

    public class FastObjectListView : ObjectListView
    {
    }
}
