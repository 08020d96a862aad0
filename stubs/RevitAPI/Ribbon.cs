/*
 * Stand-in for Revit's ribbon types (Autodesk.Revit.UI), which no registry serves. A panel keeps
 * the items added to it; images are typed as object, since under Mono a field of a PresentationCore
 * type makes its whole class fail to load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI.Events;

namespace Autodesk.Revit.UI
{
    public abstract class RibbonItemData
    {
        protected RibbonItemData(string name)
        {
            this.Name = name;
        }

        public string Name { get; set; }

        public string ToolTip { get; set; }

        public string LongDescription { get; set; }

        public object ToolTipImage { get; set; }
    }

    public class PushButtonData : RibbonItemData
    {
        public PushButtonData(string name, string text, string assemblyName, string className)
            : base(name)
        {
            this.Text = text;
            this.AssemblyName = assemblyName;
            this.ClassName = className;
        }

        public string Text { get; set; }

        public string AssemblyName { get; set; }

        public string ClassName { get; set; }
    }

    public class ComboBoxData : RibbonItemData
    {
        public ComboBoxData(string name)
            : base(name)
        {
        }
    }

    public class ComboBoxMemberData : RibbonItemData
    {
        public ComboBoxMemberData(string name, string text)
            : base(name)
        {
            this.Text = text;
        }

        public string Text { get; set; }
    }

    public class RibbonItem
    {
        internal RibbonItem(string name, string itemText)
        {
            this.Name = name;
            this.ItemText = itemText;
        }

        public string Name { get; }

        public string ItemText { get; set; }

        public bool Enabled { get; set; } = true;

        public bool Visible { get; set; } = true;
    }

    public class RibbonButton : RibbonItem
    {
        internal RibbonButton(string name, string itemText)
            : base(name, itemText)
        {
        }

        public object Image { get; set; }

        public object LargeImage { get; set; }
    }

    public class PushButton : RibbonButton
    {
        /// <summary>
        /// Only the name and text are kept. ToolTip, LongDescription and ToolTipImage are dropped,
        /// whereas Revit carries them to the button.
        /// </summary>
        internal PushButton(PushButtonData data)
            : base(data.Name, data.Text)
        {
        }

        public string AvailabilityClassName { get; set; }
    }

    public class ComboBox : RibbonItem
    {
        private readonly List<ComboBoxMemberData> members = new List<ComboBoxMemberData>();

        internal ComboBox(ComboBoxData data)
            : base(data.Name, data.Name)
        {
        }

        public event EventHandler<ComboBoxCurrentChangedEventArgs> CurrentChanged;

        public void AddItem(ComboBoxMemberData memberData)
        {
            this.members.Add(memberData);
        }
    }

    public class RibbonPanel
    {
        private readonly List<RibbonItem> items = new List<RibbonItem>();

        internal RibbonPanel(string name)
        {
            this.Name = name;
        }

        public string Name { get; set; }

        public RibbonItem AddItem(RibbonItemData itemData)
        {
            // Data other than a push button is cast to ComboBoxData, so other kinds throw here.
            // Revit builds those kinds too.
            RibbonItem item = itemData is PushButtonData button ? new PushButton(button) : (RibbonItem)new ComboBox((ComboBoxData)itemData);
            this.items.Add(item);
            return item;
        }

        public void AddSeparator()
        {
        }

        public IList<RibbonItem> GetItems() => this.items.ToList();
    }
}
