// Replacement for OutlookStyleControls.OutlookBar, which no registry serves: a stack of category buttons
// built from plain WinForms buttons, raising ButtonClicked with the button that was pressed.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace OutlookStyleControls
{
    public class OutlookBarButton
    {
        public OutlookBarButton(string text, Image image)
        {
            Text = text;
            Image = image;
        }

        public string Text { get; set; }
        public Image Image { get; set; }
    }

    public class OutlookBarButtonCollection : List<OutlookBarButton>
    {
        private readonly OutlookBar owner;

        internal OutlookBarButtonCollection(OutlookBar owner) { this.owner = owner; }

        public new void Add(OutlookBarButton button)
        {
            base.Add(button);
            owner.AddButtonControl(button);
        }
    }

    public class OutlookBar : UserControl
    {
        public class ButtonClickEventArgs : EventArgs
        {
            public ButtonClickEventArgs(OutlookBarButton button) { SelectedButton = button; }

            public OutlookBarButton SelectedButton { get; private set; }
        }

        public delegate void ButtonClickEventHandler(object sender, ButtonClickEventArgs e);

        public event ButtonClickEventHandler ButtonClicked;

        public OutlookBar()
        {
            Buttons = new OutlookBarButtonCollection(this);
        }

        public OutlookBarButtonCollection Buttons { get; private set; }

        internal void AddButtonControl(OutlookBarButton button)
        {
            var control = new Button
            {
                Text = button.Text,
                Image = button.Image,
                ImageAlign = ContentAlignment.MiddleLeft,
                TextAlign = ContentAlignment.MiddleCenter,
                Dock = DockStyle.Top,
                Height = 30,
                FlatStyle = FlatStyle.Flat,
            };
            control.Click += (s, e) => PerformClick(button);
            Controls.Add(control);
            control.BringToFront();
        }

        private void PerformClick(OutlookBarButton button)
        {
            ButtonClicked?.Invoke(this, new ButtonClickEventArgs(button));
        }
    }
}
