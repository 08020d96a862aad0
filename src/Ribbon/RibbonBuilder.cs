/*
 * Turns every type in this add-in's assembly that carries an IRibbonMetaData attribute into a
 * ribbon control. Types are grouped by tab and panel name, groups are visited by the highest
 * PanelIndex among their items, and items inside a group run by Order. The attribute on each type
 * decides what is added: a push button that runs the type as a command, a separator, or a combo
 * box whose entries and change handler come from static methods on the type. Each control goes
 * onto the panel that GetRibbonPanel returns for the tab and panel names.
 */
using Autodesk.Revit.UI;

using System;
using System.Linq;
using System.Reflection;

namespace Evleria.Quavolio.SearchPlugin.Ribbon
{
    internal static class RibbonBuilder
    {
        public static void BuildRibbon(this UIControlledApplication application)
        {
            var assembly = Assembly.GetAssembly(typeof(RibbonBuilder));

            // Only the first IRibbonMetaData attribute of a type is kept, so a type with several
            // attributes still yields one entry.
            var types = (from type in assembly.GetTypes()
                         where type.GetCustomAttributes(true).OfType<IRibbonMetaData>().Count() > 0
                         select new Tuple<Type, IRibbonMetaData>(type, type.GetCustomAttributes(true).OfType<IRibbonMetaData>().FirstOrDefault())).ToList();

            // The key joins tab and panel with an underscore, so tab "A" and panel "B" give "A_B".
            // Groups sort by their largest PanelIndex: a group holding indexes 1 and 5 ranks 5,
            // which places it after a group whose largest index is 2.
            foreach (var pan in types.GroupBy(x => x.Item2.TabName + "_" + x.Item2.PanelName)
                                     .ToDictionary(x => x.Key, x => x.ToList())
                                     .OrderBy(x => x.Value.Max(y => y.Item2.PanelIndex)))
            {
                // Order is ascending inside a panel, and separators are sorted in the same
                // sequence, so Order alone decides which buttons a separator falls between.
                foreach (var item in pan.Value.OrderBy(X => X.Item2.Order))
                {
                    // The attribute checks run in a fixed order. A type that carries both
                    // ButtonAttribute and ComboBoxAttribute becomes a button only.
                    if (item.Item1.GetCustomAttributes(true).OfType<ButtonAttribute>().Count() > 0)
                    {
                        var commandType = item.Item1;
                        var button = commandType.GetCustomAttributes(true).OfType<ButtonAttribute>().FirstOrDefault();
                        // The panel comes from the ButtonAttribute's own TabName and PanelName,
                        // not from the metadata used for grouping.
                        RibbonPanel panel = application.GetRibbonPanel(button.TabName, button.PanelName);

                        // Spaces in the label become line breaks, so "Find Items" shows on two
                        // lines. The assembly path and the full class name let Revit load
                        // commandType as the external command.
                        PushButton revitButton = (PushButton)panel.AddItem(new PushButtonData(button.Name, button.Text.Replace(" ", Environment.NewLine), assembly.Location, commandType.FullName));

                        // Implement IExternalCommandAvailibilty in class. Then the PushButton will be enabled/disabled based on the Command Availibility.
                        if (commandType.GetInterfaces().Any(Z => Z.Equals(typeof(IExternalCommandAvailability))))
                        {
                            // Revit asks the command class itself whether the button is available,
                            // so the class doubles as its own availability check.
                            revitButton.AvailabilityClassName = commandType.FullName;
                        }

                        if (revitButton != null)
                        {
                            if (!String.IsNullOrEmpty(button.LargeImage))
                            {
                                // Image names are looked up among the assembly's embedded
                                // resources. An empty name leaves the button's image unset.
                                revitButton.LargeImage = AssemblyImages.GetEmbeddedImageShortName(assembly, button.LargeImage);
                            }
                            if (!String.IsNullOrEmpty(button.Image))
                            {
                                revitButton.Image = AssemblyImages.GetEmbeddedImageShortName(assembly, button.Image);
                            }

                            // Enabled and Visible are always copied from the attribute, whether or
                            // not images were set.
                            revitButton.Enabled = button.Enabled;
                            revitButton.Visible = button.Visible;
                        }
                    }
                    else if (item.Item1.GetCustomAttributes(true).OfType<RibbonSeperatorAttribute>().Count() > 0)
                    {
                        // A separator carries no data of its own; only the tab and panel names
                        // from its metadata are used.
                        var panel = application.GetRibbonPanel(item.Item2.TabName, item.Item2.PanelName);
                        panel.AddSeparator();
                    }
                    else if (item.Item1.GetCustomAttributes(true).OfType<ComboBoxAttribute>().Count() > 0)
                    {
                        var panel = application.GetRibbonPanel(item.Item2.TabName, item.Item2.PanelName);
                        var comboBoxType = item.Item1;
                        var comboBoxAttribute = comboBoxType.GetCustomAttributes(true).OfType<ComboBoxAttribute>().FirstOrDefault();
                        var cbd = new ComboBoxData(comboBoxAttribute.Name);
                        cbd.LongDescription = comboBoxAttribute.LongDescription;

                        if (!string.IsNullOrEmpty(comboBoxAttribute.TooltipImage))
                        {
                            cbd.ToolTipImage = AssemblyImages.GetEmbeddedImageShortName(assembly, comboBoxAttribute.TooltipImage);
                        }

                        cbd.Name = comboBoxAttribute.Name;
                        cbd.ToolTip = comboBoxAttribute.Tooltip;

                        var cb = panel.AddItem(cbd) as ComboBox;
                        // The static method named "CurrentChanged" is looked up on every change
                        // and invoked with the sender and event args. Invoke with a null target
                        // requires a static method that takes those two arguments.
                        cb.CurrentChanged += (a, e) =>
                        {
                            comboBoxType.GetMethod("CurrentChanged").Invoke(null, new object[] { a, e });
                        };

                        // "Options" is invoked as a static, parameterless method and its result is
                        // read as a List<string>.
                        var options = comboBoxType.GetMethod("Options").Invoke(null, null) as System.Collections.Generic.List<string>;

                        foreach (var option in options)
                        {
                            // Each option string serves as both the member's name and its
                            // displayed text.
                            ComboBoxMemberData comboBoxMemberData = new ComboBoxMemberData(option, option);
                            cb.AddItem(comboBoxMemberData);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Marks a type as a separator position. BuildRibbon reads only TabName, PanelName, PanelIndex
    /// and Order from it.
    /// </summary>
    public class RibbonSeperatorAttribute : Attribute, IRibbonMetaData
    {
        public int PanelIndex { get; set; }

        public string TabName { get; set; }

        public string PanelName { get; set; }

        public string LongDescription { get; set; }

        public string Name { get; set; }

        public string Tooltip { get; set; }

        public string TooltipImage { get; set; }

        public bool Visible { get; set; }

        public bool Enabled { get; set; }

        /// <summary>
        /// A separator sorts with Order 0 within its panel unless the attribute sets Order.
        /// </summary>
        public int Order
        {
            get;
            set;
        }
    }
}
