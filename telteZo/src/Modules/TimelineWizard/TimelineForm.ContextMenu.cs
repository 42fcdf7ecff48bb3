using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using telteZo.Helpers;
using telteZo.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace telteZo.Modules.TimelineWizard
{
    public partial class TimelineForm : Form
    {
        /// <summary>
        /// Builds the main chart context menu once; later code finds entries by their Name, so
        /// renaming any Name here breaks those lookups.
        /// </summary>
        private void CreateContextMenu()
        {
            // The separator lists gather separators by the group they belong to, so each group can
            // be shown or hidden together.
            contextMenu = new ContextMenuStrip();
            separators = new List<ToolStripSeparator>();
            separatorsItem = new List<ToolStripSeparator>();
            separatorsShade = new List<ToolStripSeparator>();
            // Closing is hooked here so the Closing handler can decide whether a click keeps the
            // menu open.
            contextMenu.Closing += new ToolStripDropDownClosingEventHandler(ToolStripDropDown_Closing);

            ToolStripMenuItem toolStripMenuItem;
            ToolStripSeparator separator;

            // begin show Settings dialog item
            toolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem.Text = resourcesCM.GetString("Settings");
            toolStripMenuItem.Image = resourcesTW.GetObject("Settings") as Image;
            toolStripMenuItem.Click += new EventHandler(Settings_Click);
            contextMenu.Items.Add(toolStripMenuItem);
            // end show Settings dialog item

            // begin interval properties item
            toolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem.Text = resourcesCM.GetString("IntervalProperties");
            toolStripMenuItem.Name = "IntervalProperties";
            toolStripMenuItem.Image = resourcesTW.GetObject("Properties") as Image;
            toolStripMenuItem.Click += new EventHandler(this.IntervalProperties_Click);
            contextMenu.Items.Add(toolStripMenuItem);
            // end interval properties item

            // begin interval color menu item
            intervalColorMenu = new ToolStripMenuItem();
            intervalColorMenu.Text = resourcesCM.GetString("IntervalColor");
            intervalColorMenu.Name = "IntervalColor";
            intervalColorMenu.Image = resourcesTW.GetObject("Colors") as Image;
            intervalColorMenu.DropDownOpening += new EventHandler(this.IntervalColorMenu_DropDownOpening);
            // With no children, a ToolStripMenuItem shows no submenu arrow and never raises
            // DropDownOpening. This placeholder makes the opening event fire, and
            // CreateContextMenuColumnItems then clears it and fills in the real colours.
            intervalColorMenu.DropDownItems.Add(new ToolStripSeparator());
            contextMenu.Items.Add(intervalColorMenu);
            // end interval color menu item

            // begin delete shade item
            deleteShade = new ToolStripMenuItem();
            deleteShade.Text = resourcesCM.GetString("DeleteShade");
            deleteShade.Name = "DeleteShades";
            deleteShade.Image = resourcesTW.GetObject("DeleteIntervalShade") as Image;
            deleteShade.Click += new EventHandler(this.DeleteShade_Click);
            contextMenu.Items.Add(deleteShade);
            // end delete shade item

            // begin separator
            separator = new ToolStripSeparator();
            // This one separator goes into both separators and separatorsShade, so either group
            // can change its visibility.
            separators.Add(separator);
            separatorsShade.Add(separator);
            contextMenu.Items.Add(separator);

            // begin date position shade item
            toolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem.Text = resourcesCM.GetString("DatePosition");
            toolStripMenuItem.Name = "DateShadePos";
            // Its sub-items are added further down, in the date position loop, under the Name
            // "DateShadePos".
            contextMenu.Items.Add(toolStripMenuItem);
            // end date position shade item

            // begin date format shade item
            toolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem.Text = resourcesCM.GetString("DateFormat");
            toolStripMenuItem.Name = "DateShadeFormat";
            contextMenu.Items.Add(toolStripMenuItem);
            // end date format shade item

            // begin delete label shade item
            deleteShadeLabel = new ToolStripMenuItem();
            deleteShadeLabel.Text = resourcesCM.GetString("DeleteLabels");
            deleteShadeLabel.Name = "DeleteShadeLabel";
            deleteShadeLabel.Click += new EventHandler(this.DeleteLabel_Click);
            contextMenu.Items.Add(deleteShadeLabel);
            // end delete label shade item

            // begin separator
            separator = new ToolStripSeparator();
            // This separator goes into separatorsShade only, so only the shade group changes its
            // visibility.
            separatorsShade.Add(separator);
            contextMenu.Items.Add(separator);

            // begin insert item item
            toolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem.Text = resourcesCM.GetString("InsertItem");
            toolStripMenuItem.Name = "InsertItem";
            toolStripMenuItem.Image = resourcesTW.GetObject("InsertItem") as Image;
            // Its sub-items come from the layout's calendar elements in the first foreach below;
            // they are found by the Name "InsertItem".
            contextMenu.Items.Add(toolStripMenuItem);
            // end insert item item

            // begin insert interval shade item
            toolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem.Text = resourcesCM.GetString("InsertIntervalShades");
            toolStripMenuItem.Name = "InsertIntervalShades";
            toolStripMenuItem.Image = resourcesTW.GetObject("InsertIntervalShade") as Image;
            toolStripMenuItem.Click += new EventHandler(this.InsertIntervalShade_Click);
            contextMenu.Items.Add(toolStripMenuItem);
            // end insert interval shade item

            // insert separator
            separatorInsertItemShade = new ToolStripSeparator();
            contextMenu.Items.Add(separatorInsertItemShade);

            // begin show row shades menu item
            toolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem.Text = resourcesCM.GetString("RowShades");
            toolStripMenuItem.Name = "RowShades";
            toolStripMenuItem.Image = resourcesTW.GetObject("RowShades") as Image;
            // CheckState is set after Checked, so the item starts checked.
            toolStripMenuItem.Checked = false;
            toolStripMenuItem.CheckOnClick = true;
            // Row shades start checked, unlike LineAbove below.
            toolStripMenuItem.CheckState = CheckState.Checked;
            // MouseDown is handled as well as CheckOnClick, so the handler runs before the click
            // toggles the check mark.
            toolStripMenuItem.MouseDown += new MouseEventHandler(CheckBoxRowShadeMenuItem_MouseDown);
            contextMenu.Items.Add(toolStripMenuItem);

            // begin row color menu
            rowColorMenu = new ToolStripMenuItem();
            rowColorMenu.Text = resourcesCM.GetString("RowColor");
            rowColorMenu.Name = "RowColor";
            rowColorMenu.Image = resourcesTW.GetObject("Colors") as Image;
            rowColorMenu.DropDownOpening += new EventHandler(this.RowColorMenu_DropDownOpening);
            // Placeholder so that DropDownOpening fires; the real row colours replace it when the
            // submenu opens.
            rowColorMenu.DropDownItems.Add(new ToolStripSeparator());
            contextMenu.Items.Add(rowColorMenu);
            // end row color menu

            // begin separator
            separator = new ToolStripSeparator();
            separators.Add(separator);
            contextMenu.Items.Add(separator);

            // begin show LineAbove menu item
            toolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem.Text = resourcesCM.GetString("LineAbove");
            toolStripMenuItem.Name = "LineAbove";
            toolStripMenuItem.Image = resourcesTW.GetObject("LineAbove") as Image;
            toolStripMenuItem.Checked = false;
            toolStripMenuItem.CheckOnClick = true;
            // LineAbove starts unchecked; LineBelow below starts checked.
            toolStripMenuItem.CheckState = CheckState.Unchecked;
            toolStripMenuItem.MouseDown += new MouseEventHandler(CheckBoxLineAboveMenuItem_MouseDown);
            contextMenu.Items.Add(toolStripMenuItem);
            // end show LineAbove menu item

            // begin show LineBelow menu item
            toolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem.Text = resourcesCM.GetString("LineBelow");
            toolStripMenuItem.Name = "LineBelow";
            toolStripMenuItem.Image = resourcesTW.GetObject("LineBelow") as Image;
            toolStripMenuItem.Checked = false;
            toolStripMenuItem.CheckOnClick = true;
            toolStripMenuItem.CheckState = CheckState.Checked;
            toolStripMenuItem.MouseDown += new MouseEventHandler(CheckBoxLineBelowMenuItem_MouseDown);
            contextMenu.Items.Add(toolStripMenuItem);
            // end show LineBelow menu item

            // begin separator
            separator = new ToolStripSeparator();
            separators.Add(separator);
            contextMenu.Items.Add(separator);

            // begin insert row menu
            insertRowMenu = new ToolStripMenuItem();
            insertRowMenu.Text = resourcesCM.GetString("InsertRow");
            insertRowMenu.Name = "InsertRow";
            insertRowMenu.Image = resourcesTW.GetObject("InsertRow") as Image;
            insertRowMenu.Click += new EventHandler(this.InsertRow_Click);
            // Insert row starts disabled and stays so until other code enables it.
            insertRowMenu.Enabled = false;
            contextMenu.Items.Add(insertRowMenu);
            // end insert row menu

            // begin add row menu
            toolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem.Text = resourcesCM.GetString("AddRow");
            toolStripMenuItem.ShortcutKeyDisplayString = resourcesCM.GetString("Insert");
            toolStripMenuItem.Name = "AddRow";
            toolStripMenuItem.Image = resourcesTW.GetObject("AddRow") as Image;
            toolStripMenuItem.Click += new EventHandler(this.AddRow_Click);
            contextMenu.Items.Add(toolStripMenuItem);
            // end add row menu

            // begin delete rows menu
            toolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem.Text = resourcesCM.GetString("DeleteRows");
            toolStripMenuItem.ShortcutKeyDisplayString = resourcesCM.GetString("Delete");
            toolStripMenuItem.Name = "DeleteRow";
            toolStripMenuItem.Image = resourcesTW.GetObject("DeleteRows") as Image;
            toolStripMenuItem.Click += new EventHandler(this.DeleteRow_Click);
            contextMenu.Items.Add(toolStripMenuItem);
            // end delete rows menu

            // begin separator
            separator = new ToolStripSeparator();
            separators.Add(separator);
            contextMenu.Items.Add(separator);

            // begin copy project plan menu
            toolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem.Text = resourcesCM.GetString("CopyProjectPlan");
            toolStripMenuItem.ShortcutKeyDisplayString = resourcesCM.GetString("Copy");
            toolStripMenuItem.Name = "Copy";
            toolStripMenuItem.Image = resourcesTW.GetObject("Copy") as Image;
            toolStripMenuItem.Click += new EventHandler(this.Copy_Click);
            contextMenu.Items.Add(toolStripMenuItem);
            // end copy project plan menu

            // begin cut project plan menu
            toolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem.Text = resourcesCM.GetString("CutProjectPlan");
            toolStripMenuItem.ShortcutKeyDisplayString = resourcesCM.GetString("Cut");
            toolStripMenuItem.Name = "Cut";
            toolStripMenuItem.Image = resourcesTW.GetObject("Cut") as Image;
            toolStripMenuItem.Click += new EventHandler(this.Cut_Click);
            contextMenu.Items.Add(toolStripMenuItem);
            // end cut project plan menu

            // begin separator
            separator = new ToolStripSeparator();
            separators.Add(separator);
            contextMenu.Items.Add(separator);

            // begin export to xml menu
            toolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem.Text = resourcesCM.GetString("ExportToXml_Caption");
            toolStripMenuItem.Name = "Export";
            toolStripMenuItem.Image = resourcesTW.GetObject("ExportToXml_Image") as Image;
            toolStripMenuItem.Click += new EventHandler(this.ExportToXml_Click);
            contextMenu.Items.Add(toolStripMenuItem);
            // end export to xml menu

            // begin import from xml menu
            toolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem.Text = resourcesCM.GetString("ImportFromXml_Caption");
            toolStripMenuItem.Name = "Import";
            toolStripMenuItem.Image = resourcesTW.GetObject("ImportFromXml_Image") as Image;
            toolStripMenuItem.Click += new EventHandler(this.ImportFromXml_Click);
            contextMenu.Items.Add(toolStripMenuItem);
            // end import from xml menu

            // begin separator
            separator = new ToolStripSeparator();
            separators.Add(separator);
            contextMenu.Items.Add(separator);

            // begin export to excel menu
            toolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem.Text = resourcesCM.GetString("ExportToExcel_Caption");
            toolStripMenuItem.Name = "ExportToExcel";
            toolStripMenuItem.Image = resourcesTW.GetObject("ExportToExcel_Image") as Image;
            toolStripMenuItem.Click += new EventHandler(this.ExportToExcel_Click);
            contextMenu.Items.Add(toolStripMenuItem);
            // end export to excel menu

            // begin import to excel menu
            toolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem.Text = resourcesCM.GetString("ImportFromExcel_Caption");
            toolStripMenuItem.Name = "ImportFromExcel";
            toolStripMenuItem.Image = resourcesTW.GetObject("ImportFromExcel_Image") as Image;
            toolStripMenuItem.Click += new EventHandler(this.ImportFromExcel_Click);
            contextMenu.Items.Add(toolStripMenuItem);
            // end import from excel menu

            // begin properties item
            toolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem.Text = resourcesCM.GetString("Property");
            toolStripMenuItem.Name = "Property";
            toolStripMenuItem.Image = resourcesTW.GetObject("Properties") as Image;
            toolStripMenuItem.Click += new EventHandler(this.Properties_Click);
            contextMenu.Items.Add(toolStripMenuItem);
            // end properties menu

            // begin color menu item
            colorMenu = new ToolStripMenuItem();
            colorMenu.Text = resourcesCM.GetString("ItemColor");
            colorMenu.Name = "Color";
            colorMenu.Image = resourcesTW.GetObject("Colors") as Image;
            colorMenu.DropDownOpening += new EventHandler(this.ColorMenu_DropDownOpening);
            // Placeholder so that DropDownOpening fires; the item colours replace it when the
            // submenu opens.
            colorMenu.DropDownItems.Add(new ToolStripSeparator());
            contextMenu.Items.Add(colorMenu);
            // end color menu

            // begin shape menu item
            shapeMenu = new ToolStripMenuItem();
            shapeMenu.Text = resourcesCM.GetString("ShapeType");
            shapeMenu.Name = "Shape";
            shapeMenu.Image = resourcesTW.GetObject("ItemType") as Image;
            // The shape submenu gets no opening handler; it is filled once from the layout
            // elements below.
            contextMenu.Items.Add(shapeMenu);
            // end shape menu item

            // begin delete item
            deleteItem = new ToolStripMenuItem();
            deleteItem.Text = resourcesCM.GetString("DeleteItems");
            deleteItem.Name = "DeleteItem";
            deleteItem.Image = resourcesTW.GetObject("DeleteItems") as Image;
            deleteItem.Click += new EventHandler(this.DeleteItem_Click);
            contextMenu.Items.Add(deleteItem);
            // end delete item

            // begin separator
            separator = new ToolStripSeparator();
            separatorsItem.Add(separator);
            contextMenu.Items.Add(separator);

            // begin date position item
            toolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem.Text = resourcesCM.GetString("DatePosition");
            toolStripMenuItem.Name = "DatePos";
            // Its sub-items come from the date position loop; "DatePos" is for items and
            // "DateShadePos" is for shades.
            contextMenu.Items.Add(toolStripMenuItem);
            // end date position item

            // begin date format item
            toolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem.Text = resourcesCM.GetString("DateFormat");
            toolStripMenuItem.Name = "DateFormat";
            // "DateFormat" here is the item variant; "DateShadeFormat" is the shade variant with
            // the same entries.
            contextMenu.Items.Add(toolStripMenuItem);
            // end date format item

            // begin delete label item
            deleteLabel = new ToolStripMenuItem();
            deleteLabel.Text = resourcesCM.GetString("DeleteLabels");
            deleteLabel.Name = "DeleteLabel";
            deleteLabel.Click += new EventHandler(this.DeleteLabel_Click);
            contextMenu.Items.Add(deleteLabel);
            // end delete label item


            foreach (XmlElement node in Timeline.Layout.XmlElement.SelectNodes("calendar/elements/element"))
            {
                // begin add insert item to menu
                string type = node.GetAttribute("type");
                // Both the image key and the label key combine type and autoShapeType, e.g. type
                // "1" with autoShapeType "2" reads "Element_1_2_Label".
                int typeInt = FileHelpers.ParseInt(type);
                string autoShapeType = node.GetAttribute("autoShapeType");
                Image image = resourcesTW.GetObject(string.Format("Element_{0}_{1}_Image", type, autoShapeType)) as Image;
                ToolStripMenuItem menuItem = new ToolStripMenuItem();
                menuItem.Tag = node;
                // Each entry carries its layout XmlElement in Tag, so InsertItem_Click can tell
                // which element to create.
                menuItem.Click += new EventHandler(InsertItem_Click);
                string label = resourcesTW.GetString(string.Format("Element_{0}_{1}_Label", type, autoShapeType));
                menuItem.Text = label;
                menuItem.ToolTipText = label;
                // The image is set even when the resource lookup returned null, which leaves the
                // entry without an icon.
                menuItem.Image = image;
                ((ToolStripMenuItem)contextMenu.Items.Find("InsertItem", false).First()).DropDownItems.Add(menuItem);
                // end add insert item to menu
            }

            // This walks the same element list a second time. A ToolStripItem can have only one
            // owner, so the shape menu needs its own item instances.
            foreach (XmlElement node in Timeline.Layout.XmlElement.SelectNodes("calendar/elements/element"))
            {
                // begin add shape to menu
                string type = node.GetAttribute("type");
                int typeInt = FileHelpers.ParseInt(type);
                string autoShapeType = node.GetAttribute("autoShapeType");
                Image image = resourcesTW.GetObject(string.Format("Element_{0}_{1}_Image", type, autoShapeType)) as Image;
                string label = resourcesTW.GetString(string.Format("Element_{0}_{1}_Label", type, autoShapeType));
                ToolStripMenuItem menuItem = new ToolStripMenuItem();
                menuItem.Tag = node;
                menuItem.Click += new EventHandler(this.Shape_Click);
                menuItem.Text = label;
                menuItem.ToolTipText = label;
                // An entry without a matching image resource keeps the default empty image.
                if (image != null)
                {
                    menuItem.Image = image;
                }
                shapeMenu.DropDownItems.Add(menuItem);
                // end add shape to menu
            }

            // begin date position menu item
            string[] dataInLabels = new string[] 
            {
                resourcesST.GetString("DataInLabelHide"), 
                resourcesST.GetString("DataInLabelBefore"), 
                resourcesST.GetString("DataInLabelAfter"), 
                resourcesST.GetString("DataInLabelAbove"), 
                resourcesST.GetString("DataInLabelBelow")
            };
            // The list index is the value stored in each Tag, so the order of this array decides
            // what DatePosInLabel_Click receives. Reordering it changes the meaning of saved
            // choices.
            datePositionsInLabel = dataInLabels.ToList();
            for (int i = 0; i < datePositionsInLabel.Count; i++)
            {
                string dataInLabel = datePositionsInLabel[i];
                ToolStripMenuItem newMenu = new ToolStripMenuItem();
                // Tag is the position index, 0 for "hide" up to 4 for "below".
                newMenu.Tag = i;

                newMenu.Click += new EventHandler(DatePosInLabel_Click);
                newMenu.Text = dataInLabel;
                newMenu.ToolTipText = dataInLabel;
                ((ToolStripMenuItem)contextMenu.Items.Find("DatePos", false).First()).DropDownItems.Add(newMenu);

                // A second, separate item is needed for the shade submenu, because adding the same
                // item to two drop-downs moves it out of the first one.
                newMenu = new ToolStripMenuItem();
                newMenu.Tag = i;
                newMenu.Click += new EventHandler(DatePosInLabel_Click);
                newMenu.Text = dataInLabel;
                newMenu.ToolTipText = dataInLabel;
                ((ToolStripMenuItem)contextMenu.Items.Find("DateShadePos", false).First()).DropDownItems.Add(newMenu);
            }
            // end date position menu item
            // begin date format menu item
            string[] dataInFormats = new string[] 
            {
                resourcesST.GetString("DataInLabelFormatStart"), 
                resourcesST.GetString("DataInLabelFormatStartEnd"), 
                resourcesST.GetString("DataInLabelFormatStartEndDays"),
                resourcesST.GetString("DataInLabelFormatStartEndWorkingDays"), 
                resourcesST.GetString("DataInLabelFormatStartEnd2Lines"), 
                resourcesST.GetString("DataInLabelFormatDays"), 
                resourcesST.GetString("DataInLabelFormatWorkingDays") 
            };
            // As with the positions, the index is the Tag value passed to DateFormatInLabel_Click,
            // so the order here is significant.
            dateFormatsInLabel = dataInFormats.ToList();
            for (int i = 0; i < dateFormatsInLabel.Count; i++)
            {
                string dataInFormat = dateFormatsInLabel[i];
                ToolStripMenuItem newMenu = new ToolStripMenuItem();
                newMenu.Tag = i;

                newMenu.Click += new EventHandler(DateFormatInLabel_Click);
                newMenu.Text = dataInFormat;
                newMenu.ToolTipText = dataInFormat;
                ((ToolStripMenuItem)contextMenu.Items.Find("DateFormat", false).First()).DropDownItems.Add(newMenu);

                // Each entry gets its own instance for the shade submenu, since an item can belong
                // to only one drop-down.
                newMenu = new ToolStripMenuItem();
                newMenu.Tag = i;
                newMenu.Click += new EventHandler(DateFormatInLabel_Click);
                newMenu.Text = dataInFormat;
                newMenu.ToolTipText = dataInFormat;
                ((ToolStripMenuItem)contextMenu.Items.Find("DateShadeFormat", false).First()).DropDownItems.Add(newMenu);
            }
            // end date format menu item
        }

        /// <summary>
        /// Create the context menu color items
        /// </summary>
        /// <param name="colorMenu">The color menu</param>
        /// <param name="colors">List of the colors to create the items for</param>
        /// <param name="colorsCustom">Should and optional "Custom color" menu item be created</param>
        /// <param name="standardColor">Optional converted standard color</param>
        private void CreateContextMenuColorItems(ToolStripMenuItem colorMenu, List<TimelineColor> colors, bool colorsCustom, TimelineColor standardColor = null)
        {
            // Clearing first drops both the placeholder separator and any items built on an
            // earlier opening, so the menu is rebuilt from scratch every time.
            colorMenu.DropDownItems.Clear();
            // The swatch size is scaled for the display DPI of this window, so it is 16 pixels at
            // 100% and larger on scaled displays.
            int size = UiHelpers.Zoom(16, Handle);
            bool currentColorFound = false;
            ToolStripSeparator menuSeparator;
            ToolStripMenuItem toolStripMenuItem;

            // begin standard color menu item
            toolStripMenuItem = new ToolStripMenuItem();
            // Tag can be null when no standard colour is given; Color_Click then receives null as
            // the chosen colour.
            toolStripMenuItem.Tag = standardColor;
            toolStripMenuItem.Click += new EventHandler(this.Color_Click);
            toolStripMenuItem.Text = resourcesTW.GetString("Standard");
            toolStripMenuItem.ToolTipText = resourcesTW.GetString("Standard");
            toolStripMenuItem.Image = standardColor == null ? null : TimelineHelpers.CreateZoomedImage(size, standardColor.Color);
            // Only the part before '!' is compared with the current colour, so a value carrying a
            // suffix after '!' still matches its base colour.
            if (standardColor != null && standardColor.Value.Split('!').First() == currentTimelineColor.Value)
            {
                toolStripMenuItem.CheckState = CheckState.Checked;
                currentColorFound = true;
            }
            colorMenu.DropDownItems.Add(toolStripMenuItem);
            // end standard color menu item

            // begin separator
            menuSeparator = new ToolStripSeparator();
            colorMenu.DropDownItems.Add(menuSeparator);

            // The first colour never gets a separator in front of it, even when it begins a group,
            // because the separator after "Standard" already divides them.
            bool firstGroup = true;
            // begin color items
            foreach (TimelineColor timelineColor in colors)
            {
                if (timelineColor.BeginGroup && !firstGroup)
                {
                    menuSeparator = new ToolStripSeparator();
                    colorMenu.DropDownItems.Add(menuSeparator);
                }
                firstGroup = false;

                string colorValue = timelineColor.Value;
                if (colorValue.Contains("!"))
                {
                    // Only the base part before '!' is kept for the Tag and the swatch, so the
                    // click handler never sees the suffix.
                    colorValue = colorValue.Split('!')[0];
                }

                // begin fill colors item
                toolStripMenuItem = new ToolStripMenuItem();
                toolStripMenuItem.Tag = new TimelineColor(colorValue);
                toolStripMenuItem.Click += new EventHandler(this.Color_Click);
                toolStripMenuItem.Text = timelineColor.Description;
                toolStripMenuItem.ToolTipText = timelineColor.Description;
                toolStripMenuItem.Image = TimelineHelpers.CreateZoomedImage(size, new TimelineColor(colorValue).Color);
                // More than one entry can be checked if several share the same base value; any
                // match counts as found.
                if (timelineColor.Value.Split('!').First() == currentTimelineColor.Value)
                {
                    toolStripMenuItem.CheckState = CheckState.Checked;
                    currentColorFound = true;
                }
                colorMenu.DropDownItems.Add(toolStripMenuItem);
                // end fill colors item
            }
            // end color items

            if (colorsCustom)
            {
                // begin custom item
                menuSeparator = new ToolStripSeparator();
                colorMenu.DropDownItems.Add(menuSeparator);

                toolStripMenuItem = new ToolStripMenuItem();
                // The Tag is only a placeholder; the chosen colour comes from the picker that
                // ColorPicker_Click opens.
                toolStripMenuItem.Tag = new TimelineColor(Color.White.ToString());
                toolStripMenuItem.Text = resourcesTW.GetString("ColorPicker_Text");
                toolStripMenuItem.ToolTipText = resourcesTW.GetString("ColorPicker_Text");
                // The swatch shows the current colour, so a custom colour that is not in the list
                // is still visible here.
                toolStripMenuItem.Image = TimelineHelpers.CreateZoomedImage(size, currentTimelineColor.Color);
                toolStripMenuItem.Click += new EventHandler(this.ColorPicker_Click);
                // The custom entry is checked only when neither the standard colour nor any listed
                // colour matched the current one.
                if (!currentColorFound) toolStripMenuItem.CheckState = CheckState.Checked;
                colorMenu.DropDownItems.Add(toolStripMenuItem);
                // end custom item
            }
        }

        /// <summary>
        /// Create the settings dialog context menu
        /// </summary>
        private void CreateSettingsContextMenu()
        {
            // A separate strip is used for the settings grid; its entries are found by their Name.
            contextMenuColumns = new ContextMenuStrip();

            // begin settings columns menu item
            ToolStripMenuItem menuItem = new ToolStripMenuItem();
            menuItem.Text = resourcesST.GetString("ColumnsMenu_Text");
            menuItem.Name = "Columns";
            menuItem.Click += new EventHandler(this.SettingsColumns_Click);
            contextMenuColumns.Items.Add(menuItem);
            // end settings columns menu item

            // begin settings calendar menu item
            menuItem = new ToolStripMenuItem();
            menuItem.Text = resourcesST.GetString("CalendarMenu_Text");
            menuItem.Name = "Calendar";
            menuItem.Click += new EventHandler(this.SettingsCalendar_Click);
            contextMenuColumns.Items.Add(menuItem);
            // end settings calendar menu item

            // begin delete column menu item
            menuItem = new ToolStripMenuItem();
            menuItem.Text = resourcesCM.GetString("DeleteColumn");
            menuItem.Name = "DeleteColumn";
            menuItem.Click += new EventHandler(this.DeleteColumn_Click);
            contextMenuColumns.Items.Add(menuItem);
            // end delete column menu item

            // begin settings objects menu item
            menuItem = new ToolStripMenuItem();
            menuItem.Text = resourcesST.GetString("ObjectsMenu_Text");
            menuItem.Name = "Objects";
            menuItem.Click += new EventHandler(this.SettingsObjects_Click);
            contextMenuColumns.Items.Add(menuItem);
            // end settings objects menu item
        }

        /// <summary>
        /// Create the context menu if no object is selected or hovered
        /// </summary>
        private void CreateNoObjectSelectedContextMenu()
        {
            // This reduced menu has no object-specific entries and uses no separator lists, so its
            // separators are never hidden.
            contextMenuNoObjectSelected = new ContextMenuStrip();
            ToolStripMenuItem toolStripMenuItem;
            ToolStripSeparator separator;

            // begin show Settings dialog item
            toolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem.Text = resourcesCM.GetString("Settings");
            toolStripMenuItem.Image = resourcesTW.GetObject("Settings") as Image;
            toolStripMenuItem.Click += new EventHandler(Settings_Click);
            contextMenuNoObjectSelected.Items.Add(toolStripMenuItem);
            // end show Settings dialog item

            // begin add row menu
            toolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem.Text = resourcesCM.GetString("AddRow");
            toolStripMenuItem.ShortcutKeyDisplayString = resourcesCM.GetString("Insert");
            toolStripMenuItem.Name = "AddRow";
            toolStripMenuItem.Image = resourcesTW.GetObject("AddRow") as Image;
            toolStripMenuItem.Click += new EventHandler(this.AddRow_Click);
            contextMenuNoObjectSelected.Items.Add(toolStripMenuItem);
            // end add row menu

            // begin separator
            separator = new ToolStripSeparator();
            contextMenuNoObjectSelected.Items.Add(separator);

            // begin cut project plan menu
            toolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem.Text = resourcesCM.GetString("CutProjectPlan");
            toolStripMenuItem.ShortcutKeyDisplayString = resourcesCM.GetString("Cut");
            toolStripMenuItem.Name = "Cut";
            toolStripMenuItem.Image = resourcesTW.GetObject("Cut") as Image;
            toolStripMenuItem.Click += new EventHandler(this.Cut_Click);
            contextMenuNoObjectSelected.Items.Add(toolStripMenuItem);
            // end cut project plan menu

            // begin copy project plan menu
            toolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem.Text = resourcesCM.GetString("CopyProjectPlan");
            toolStripMenuItem.ShortcutKeyDisplayString = resourcesCM.GetString("Copy");
            toolStripMenuItem.Name = "Copy";
            toolStripMenuItem.Image = resourcesTW.GetObject("Copy") as Image;
            toolStripMenuItem.Click += new EventHandler(this.Copy_Click);
            contextMenuNoObjectSelected.Items.Add(toolStripMenuItem);
            // end copy project plan menu

            // begin separator
            separator = new ToolStripSeparator();
            contextMenuNoObjectSelected.Items.Add(separator);

            // begin export to xml menu
            toolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem.Text = resourcesCM.GetString("ExportToXml_Caption");
            toolStripMenuItem.Name = "Export";
            toolStripMenuItem.Image = resourcesTW.GetObject("ExportToXml_Image") as Image;
            toolStripMenuItem.Click += new EventHandler(this.ExportToXml_Click);
            contextMenuNoObjectSelected.Items.Add(toolStripMenuItem);
            // end export to xml menu

            // begin import from xml menu
            toolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem.Text = resourcesCM.GetString("ImportFromXml_Caption");
            toolStripMenuItem.Name = "Import";
            toolStripMenuItem.Image = resourcesTW.GetObject("ImportFromXml_Image") as Image;
            toolStripMenuItem.Click += new EventHandler(this.ImportFromXml_Click);
            contextMenuNoObjectSelected.Items.Add(toolStripMenuItem);
            // end import from xml menu

            // begin separator
            separator = new ToolStripSeparator();
            contextMenuNoObjectSelected.Items.Add(separator);

            // begin export to excel menu
            toolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem.Text = resourcesCM.GetString("ExportToExcel_Caption");
            toolStripMenuItem.Name = "ExportToExcel";
            toolStripMenuItem.Image = resourcesTW.GetObject("ExportToExcel_Image") as Image;
            toolStripMenuItem.Click += new EventHandler(this.ExportToExcel_Click);
            contextMenuNoObjectSelected.Items.Add(toolStripMenuItem);
            // end export to excel menu

            // begin import to excel menu.
            toolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem.Text = resourcesCM.GetString("ImportFromExcel_Caption");
            toolStripMenuItem.Name = "ImportFromExcel";
            toolStripMenuItem.Image = resourcesTW.GetObject("ImportFromExcel_Image") as Image;
            toolStripMenuItem.Click += new EventHandler(this.ImportFromExcel_Click);
            contextMenuNoObjectSelected.Items.Add(toolStripMenuItem);
            // end import from excel menu
        }
        /// <summary>
        /// Get the current object at position of mouse
        /// </summary>
        /// <param name="e">Mouse events args</param>
        /// <returns></returns>
        private TimelineObject GetCurrentObject(MouseEventArgs e)
        {
            // The hit test uses the screen position Cursor.Position rather than e.Location;
            // CalcHitInfo is passed screen coordinates.
            TimelineObject currentObjectTmp = Timeline.CalcHitInfo(Cursor.Position).Object;
            // The highlight is notified only when the object under the cursor changes, so plain
            // mouse moves inside one object send no repeated events.
            if ((object)currentObjectTmp != (object)currentObject)
            {
                if (currentObjectTmp != null)
                {
                    // When moving straight from one object to another, only the new object gets
                    // OnMouseEnter; the old one receives no OnMouseLeave on this path.
                    currentObjectTmp.Highlight.OnMouseEnter(e);
                }
                else if (currentObject != null)
                {
                    currentObject.Highlight.OnMouseLeave(e);
                }
            }
            currentObject = currentObjectTmp;
            // currentObjectExact keeps the raw hit before the position-based lookups below replace
            // currentObject.
            currentObjectExact = currentObject;

            // begin Timeline items are not exactly hitted by the mouse, so they are identified for position
            if (currentObject == null || !(currentObject is TimelineItem))
            {
                // An item found by position replaces the exact hit, for example a row under an
                // item's label area.
                TimelineObject timelineObject = GetNebenObjectForPos(Cursor.Position, NebenObject.Item);
                if (timelineObject != null)
                {
                    currentObject = timelineObject;
                }
            }
            // end Timeline items are not exactly hitted by the mouse, so they are identified for position
            
            // begin Timeline shades are not exactly hitted by the mouse, so they are identified for position
            if (currentObject == null || !(currentObject is TimelineDynamicObject))
            {
                // This runs even after an item was found; a non-null shade result replaces that
                // item unless it is itself a TimelineDynamicObject.
                TimelineObject timelineObject = GetNebenObjectForPos(Cursor.Position, NebenObject.Shade);
                if (timelineObject != null)
                {
                    currentObject = timelineObject;
                }
            }
            // end Timeline shades are not exactly hitted by the mouse, so they are identified for position

            // begin Timeline calendar is not exactly hitted by the mouse, so it is identified for position
            if (currentObject == null || !(currentObject is TimelineCalendar))
            {
                // Last lookup: a calendar found by position wins over any earlier result that is
                // not already a TimelineCalendar.
                TimelineObject timelineObject = GetNebenObjectForPos(Cursor.Position, NebenObject.Calendar);
                if (timelineObject != null)
                {
                    currentObject = timelineObject;
                }
            }
            // end Timeline calendar is not exactly hitted by the mouse, so it is identified for position
            return currentObject;
        }  
    }
}
