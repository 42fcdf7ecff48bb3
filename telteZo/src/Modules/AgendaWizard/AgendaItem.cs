/*
 * Represents an agenda entry whose saved data lives as attributes on a detached "item" XML
 * element. Typed properties parse and write those attributes with fallback values, while layout
 * and render results are plain in-memory properties. The hierarchy is not held as object
 * references: Parent and SubItems search the owning Agenda's AgendaItems by matching the id and
 * parentId attributes, so Agenda must be set before any tree, visibility or selection query.
 * IsVisible, IsCollapsed and IsSelected combine that tree with layout settings and the sizing mode
 * to decide how each item shows for a given selected item. AgendaItemColumn pairs a Field with its
 * item and works out the displayed text from the item's properties on every read.
 */
using telteZo.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace telteZo.Modules.AgendaWizard
{
    public class AgendaItem
    {
        #region Variables

        /// <summary>
        /// Only used to create the element in the constructor; CreateElement does not append it, so
        /// the element stays detached from this document.
        /// </summary>
        private SafeXmlDocument xDoc;
        private System.Xml.XmlElement xItem;
        /// <summary>
        /// Filled in the constructor with one column per field, six in all.
        /// </summary>
        private Dictionary<Field, AgendaItemColumn> columns = new Dictionary<Field, AgendaItemColumn>();
        private int level;

        #endregion

        #region Properties

        public XmlElement XmlElement
        {
            get { return xItem; }
            set { xItem = value; }
        }

        public Agenda Agenda { get; set; }

        public string Id
        {
            get { return xItem.GetAttribute("id"); }
            set { xItem.SetAttribute("id", value); }
        }

        public string ParentId
        {
            get { return xItem.GetAttribute("parentId"); }
            set { xItem.SetAttribute("parentId", value); }
        }

        public int Level
        {
            get { return level; }
            set
            {
                // Also writes the persisted level attribute, clamped to at most 2; for example,
                // Level 3 stores level="2" while the in-memory Level keeps 3.
                level = value;
                OldLevel = Math.Min(level, 2);
            }
        }

        public List<AgendaItem> SubItems
        {
            // Builds a new list by a linear scan on every call; an empty parentId never matches,
            // so parentless items are nobody's sub-items.
            get { return Agenda.AgendaItems.Where(i => !string.IsNullOrEmpty(i.ParentId) && i.ParentId == Id).ToList(); }
        }

        public AgendaItem Parent
        {
            // Null when ParentId is empty or no item has that id; throws NullReferenceException if
            // Agenda is not set.
            get { return Agenda.AgendaItems.FirstOrDefault(i => !string.IsNullOrEmpty(i.Id) && i.Id == ParentId); }
        }

        public int StartItemNo
        {
            // Reads through ParseInt with 1 passed as the fallback value.
            get { return xItem.GetAttribute("startItemNo").ParseInt(1); }
            set { xItem.SetAttribute("startItemNo", value.ToString()); }
        }

        public List<int> ItemNos { get; set; }

        public int OldLevel
        {
            get { return xItem.GetAttribute("level").ParseInt(1); }
            set { xItem.SetAttribute("level", value.ToString()); }
        }

        public int OldItemNo
        {
            get { return xItem.GetAttribute("itemNo").ParseInt(0); }
            set { xItem.SetAttribute("itemNo", value.ToString()); }
        }

        public int OldSubItemNo
        {
            get { return xItem.GetAttribute("subItemNo").ParseInt(0); }
            set { xItem.SetAttribute("subItemNo", value.ToString()); }
        }

        public int Duration
        {
            get { return xItem.GetAttribute("duration").ParseInt(0); }
            set { xItem.SetAttribute("duration", value.ToString()); }
        }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public bool Collapsed { get; set; }

        public string SingleTimeSlot { get; set; }

        public string TotalTimeSlot { get; set; }

        public int TotalDuration { get; set; }

        public bool IsBreak
        {
            get { return xItem.GetAttribute("isBreak").ParseBool(false); }
            set { xItem.SetAttribute("isBreak", value ? "1" : "0"); }
        }

        public Dictionary<Field, AgendaItemColumn> Columns
        {
            get { return columns; }
        }

        public string Topic
        {
            get { return xItem.GetAttribute("topic"); }
            set { xItem.SetAttribute("topic", value); }
        }

        public string Responsible
        {
            get { return xItem.GetAttribute("responsible"); }
            set { xItem.SetAttribute("responsible", value); }
        }

        public string FreeColumn
        {
            get { return xItem.GetAttribute("freeColumn"); }
            set { xItem.SetAttribute("freeColumn", value); }
        }

        public string TimeSlot
        {
            // A collapsed item shows the slot covering its whole subtree instead of its own.
            get { return Collapsed ? TotalTimeSlot : SingleTimeSlot; }
        }

        public int PageNo { get; set; }

        public string ItemNoString { get; set; }

        public string PageNoString
        {
            get
            {
                // Without an owning agenda there is no format to use, so the text is empty.
                if (Agenda != null)
                    return PageNoToString(PageNo, Agenda.Layout.Settings.PageNoFormat);
                else
                    return "";
            }
        }

        /// <summary>
        /// Rules are checked in order, and the first that applies decides. ShowCurrentItemOnly 1
        /// shows only the selection, and 2 shows the selection's root ancestor plus that root's
        /// whole subtree. Otherwise level-1 items always show, and every item shows outside
        /// AutoCollapse mode.
        /// </summary>
        public bool IsVisible(AgendaItem selectedItem)
        {
            if (selectedItem != null && Agenda.Layout.Settings.ShowCurrentItemOnly == 1)
                return this == selectedItem;

            if (selectedItem != null && Agenda.Layout.Settings.ShowCurrentItemOnly == 2)
            {
                var topItem = selectedItem;
                while (topItem.Parent != null)
                    topItem = topItem.Parent;

                return this == topItem || IsDescendantOf(topItem);
            }

            if (Level == 1) return true;

            //AutoCollapse mode collapses the sub level of the current item
            if (Agenda.SizingModeId != SizingModeId.AutoCollapse) return true;

            // In AutoCollapse mode with nothing selected, only level-1 items show.
            if (selectedItem == null)
                return false;

            // Example: root A has children A1 and A2, and A2 has child A2a; with A2a selected, A1
            // shows because its sibling A2 is an ancestor of A2a.
            return this == selectedItem ||
                Parent == selectedItem ||
                selectedItem.IsDescendantOf(this) ||
                IsSiblingOf(selectedItem) ||
                Siblings.Any(i => selectedItem.IsDescendantOf(i));
        }

        public bool IsCollapsed(AgendaItem selectedItem)
        {
            // Collapsing happens only in AutoCollapse; there every item is collapsed except the
            // selected item and its ancestors.
            if (Agenda.SizingModeId != SizingModeId.AutoCollapse) return false;
            if (selectedItem == null) return true;
            return !selectedItem.IsDescendantOf(this) && this != selectedItem;
        }

        public List<AgendaItem> Siblings
        {
            get
            {
                // A parentless item has no siblings here, although IsSiblingOf treats any two
                // parentless items as siblings.
                if (Parent == null)
                    return new List<AgendaItem>();

                return Parent.SubItems.Where(i => i != this).ToList();
            }
        }

        public bool IsSiblingOf(AgendaItem item)
        {
            if (item == null)
                return false;

            // Compares parent references, so it is true for the item itself and for any two items
            // whose Parent is null.
            return item.Parent == Parent;
        }

        public bool IsDescendantOf(AgendaItem parentItem)
        {
            // Starts at Parent, so an item is never its own descendant; a null argument always
            // gives false, because the loop stops before comparing against null.
            var item = Parent;
            while (item != null)
            {
                if (item == parentItem)
                {
                    return true;
                }
                item = item.Parent;
            }

            return false;
        }

        public bool IsChildOf(AgendaItem parentItem)
        {
            // Direct parent only; passing null is true for every parentless item.
            return Parent == parentItem;
        }

        public bool IsSelected(AgendaItem selectedItem)
        {
            if (selectedItem == null)
                return false;

            if (this == selectedItem) return true;
            // With AlwaysSelectTopLevel, a level-1 item also counts as selected when the selection
            // lies anywhere below it.
            if (Agenda.Layout.Settings.AlwaysSelectTopLevel && Level == 1 && selectedItem.IsDescendantOf(this))
                return true;

            return false;
        }

        public static string PageNoToString(int pageNo, string pageNoFormat)
        {
            // An empty or null format falls back to the bare placeholder; for example, "Page
            // %pageNo%" with 5 gives "Page 5", and every occurrence is replaced.
            if (string.IsNullOrEmpty(pageNoFormat))
                pageNoFormat = "%pageNo%";

            return pageNoFormat.Replace("%pageNo%", pageNo.ToString());
        }

        #endregion

        #region Render

        /// <summary>
        /// The render values below stay in memory and are not written to the XML element; each
        /// Selected variant pairs with the plain value of the same name.
        /// </summary>
        public float Height { get; set; }

        public float HeightSelected { get; set; }

        public float TotalHeight { get; set; }

        public float SingleHeight { get; set; }
        public float SingleHeightSelected { get; set; }

        public float SeparatingAgendaHeight { get; set; }

        public float BottomSpacing { get; set; }
        public float BottomMinSpacing { get; set; }
        public float BottomMaxSpacing { get; set; }

        public float TopSpacing { get; set; }
        public float TopMinSpacing { get; set; }
        public float TopMaxSpacing { get; set; }

        public float BottomSpacingSelected { get; set; }
        public float BottomMinSpacingSelected { get; set; }
        public float BottomMaxSpacingSelected { get; set; }

        public float TopSpacingSelected { get; set; }
        public float TopMinSpacingSelected { get; set; }
        public float TopMaxSpacingSelected { get; set; }

        public bool GenerateAgendaSlide
        {
            // Defaults to true when the attribute is absent.
            get { return xItem.GetAttribute("generateAgendaSlide").ParseBool(true); }
            set
            {
                xItem.SetAttribute("generateAgendaSlide", value ? "1" : "0");
                // Keeps the rule that generating a slide implies showing the item; the two setters
                // cannot recurse, because each calls the other only with the value that does not
                // call back.
                if (value)
                    ShowAgendaItem = true;
            }
        }

        public bool ShowAgendaItem
        {
            // Defaults to true; hiding the item turns slide generation off in its setter.
            get { return xItem.GetAttribute("showAgendaItem").ParseBool(true); }
            set
            {
                xItem.SetAttribute("showAgendaItem", value ? "1" : "0");
                if (!value)
                    GenerateAgendaSlide = false;
            }
        }

        public string AgendaSlideId
        {
            get { return xItem.GetAttribute("agendaSlideId"); }
            set { xItem.SetAttribute("agendaSlideId", value); }
        }

        public string SectionId
        {
            get { return xItem.GetAttribute("sectionId"); }
            set { xItem.SetAttribute("sectionId", value); }
        }

        public bool PageBreak
        {
            get { return xItem.GetAttribute("pageBreak").ParseBool(false); }
            set { xItem.SetAttribute("pageBreak", value ? "1" : "0"); }
        }

        public bool Visible { get; set; }

        public int SlideId { get; set; }

        #endregion

        #region Constructor

        public AgendaItem()
        {
            // Each new item gets its own document and element, so nothing links it to other items
            // until Agenda and ParentId are set.
            xDoc = new SafeXmlDocument();
            xItem = xDoc.CreateElement("item");

            Duration = 30;
            // A fresh GUID keeps ids unique, which the id-based Parent and SubItems lookups rely
            // on.
            Id = Guid.NewGuid().ToString();
            ParentId = "";
            Level = 1;
            OldLevel = 1;
            GenerateAgendaSlide = true;
            ShowAgendaItem = true;
            IsBreak = false;

            // Dictionary.Add throws on a repeated key, so each field may be added only once.
            var column = new AgendaItemColumn(Field.ItemNo, this);
            columns.Add(Field.ItemNo, column);
            column = new AgendaItemColumn(Field.Topic, this);
            columns.Add(Field.Topic, column);
            column = new AgendaItemColumn(Field.Responsible, this);
            columns.Add(Field.Responsible, column);
            column = new AgendaItemColumn(Field.FreeColumn, this);
            columns.Add(Field.FreeColumn, column);
            column = new AgendaItemColumn(Field.TimeSlot, this);
            columns.Add(Field.TimeSlot, column);
            column = new AgendaItemColumn(Field.PageNo, this);
            columns.Add(Field.PageNo, column);
        }

        #endregion
    }

    public class AgendaItemColumn
    {
        #region Variables

        /// <summary>
        /// Decides which item property Value reads.
        /// </summary>
        private Field field;
        /// <summary>
        /// The owning item; Value reads its live properties instead of caching any text.
        /// </summary>
        private AgendaItem item;

        #endregion

        #region Properties

        public Field Field
        {
            get { return field; }
        }

        public float Width { get; set; }

        public float WidthSelected { get; set; }

        public string Value
        {
            get
            {
                switch (this.field)
                {
                    case Field.FreeColumn:
                        return item.FreeColumn;
                    case Field.ItemNo:
                        return item.ItemNoString;
                    case Field.PageNo:
                        // Page numbers show only when separating slides are created; unlike
                        // PageNoString, this path needs item.Agenda to be set.
                        if (!item.Agenda.CreateSeparatingSlides)
                            return "";
                        return item.PageNoString;
                    case Field.Responsible:
                        return item.Responsible;
                    case Field.TimeSlot:
                        return item.TimeSlot;
                    case Field.Topic:
                        return item.Topic;
                    default:
                        // Any field not handled above shows as empty text.
                        return string.Empty;
                }
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Does not register itself in the item's Columns; the item's constructor adds it.
        /// </summary>
        public AgendaItemColumn(Field field, AgendaItem item)
        {
            this.field = field;
            this.item = item;
        }

        #endregion
    }
}
