// Stand-in for Syncfusion's small editor controls over their Windows Forms counterparts: CheckBoxAdv,
// RadioButtonAdv, AutoLabel, TextBoxExt, ComboBoxAdv (with its TextBox/ListBox parts), ButtonTypes.
using System.ComponentModel;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    public enum ButtonTypes { Normal, Up, Down, Left, Right, Browse, Calendar, Check, Redo, Undo }

    public class CheckBoxAdv : CheckBox, ISupportInitialize
    {
        public bool ThemesEnabled { get; set; }

        public VisualStyle Style { get; set; }

        public void BeginInit() { }

        public void EndInit() { }
    }

    public class RadioButtonAdv : RadioButton, ISupportInitialize
    {
        public bool ThemesEnabled { get; set; }

        public VisualStyle Style { get; set; }

        public void BeginInit() { }

        public void EndInit() { }
    }

    /// <summary>A label that names another control.</summary>
    public class AutoLabel : Label
    {
        public AutoLabel()
        {
            AutoSize = true;
        }

        public Control LabeledControl { get; set; }

        public int DX { get; set; }

        public int DY { get; set; }

        public int Gap { get; set; }
    }

    public class TextBoxExt : TextBox
    {
        public string OverflowIndicatorToolTipText { get; set; }

        public VisualStyle Style { get; set; }
    }

    public class ComboBoxBaseDataBound : ComboBox, ISupportInitialize
    {
        public VisualStyle Style { get; set; }

        public void BeginInit() { }

        public void EndInit() { }
    }

    /// <summary>A combo box whose TextBox and ListBox parts act on the combo box itself.</summary>
    public class ComboBoxAdv : ComboBoxBaseDataBound
    {
        public ComboBoxAdv()
        {
            TextBox = new EditPart(this);
            ListBox = new ComboListBox(this);
        }

        /// <summary>The edit part: its Text is the combo box's text.</summary>
        public TextBox TextBox { get; private set; }

        /// <summary>The list part: BeginUpdate/EndUpdate suspend the combo box's drawing.</summary>
        public ComboListBox ListBox { get; private set; }

        private class EditPart : TextBox
        {
            private readonly ComboBox m_owner;

            public EditPart(ComboBox owner)
            {
                m_owner = owner;
            }

            public override string Text
            {
                get { return m_owner.Text; }
                set { m_owner.Text = value; }
            }

            public override void Refresh()
            {
                m_owner.Refresh();
            }
        }

        public class ComboListBox : ListBox
        {
            private readonly ComboBox m_owner;

            internal ComboListBox(ComboBox owner)
            {
                m_owner = owner;
            }

            public new void BeginUpdate() { m_owner.BeginUpdate(); }

            public new void EndUpdate() { m_owner.EndUpdate(); }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                TextBox.Dispose();
                ListBox.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
