/*
 * Keeps one agenda's settings and its ordered item list on an XML element, and derives item
 * levels, parents, numbers and time slots from that list. Most properties read and write
 * attributes of that element directly, falling back to defaults when an attribute is missing.
 * AgendaItems is a flat list whose order defines the hierarchy. The editing methods change that
 * list and then call UpdateLevelsAndParents, which clamps levels and rebuilds every ParentId from
 * list order. UpdateItemNumbers and UpdateTimeSlots turn the result into display strings. Those
 * methods and UpdateLevelsAndParents read Layout.Settings, so Layout must be assigned before any
 * of them runs.
 */
using telteZo.Helpers;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using System.Drawing.Text;
using System.Drawing.Drawing2D;

namespace telteZo.Modules.AgendaWizard
{
    using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
    /// <summary>
    /// Agenda model whose persistent state lives in the wrapped XmlElement. Geometry properties
    /// such as Top, Width and Scale exist only in memory.
    /// </summary>
    public class Agenda
    {
        /// <summary>
        /// Backing element for every attribute-based property; the constructor reads child "items"
        /// and "columns" elements from it.
        /// </summary>
        private XmlElement xAgenda;

        /// <summary>
        /// Stays null when the element has no "columns" child, so Columns and CheckedColumns then
        /// fail on access.
        /// </summary>
        private Columns columns;

        public Layout Layout { get; set; }

        public BindingList<AgendaItem> AgendaItems { get; set; }

        public DateTime EndTime { get; set; }

        /// <summary>
        /// Builds a new filtered list on each access, so changes to the returned list do not affect
        /// AgendaItems.
        /// </summary>
        public List<AgendaItem> VisibleAgendaItems => AgendaItems.Where((AgendaItem i) => i.ShowAgendaItem).ToList();

        public Columns Columns => columns;

        public List<Column> CheckedColumns => Columns.Values.Where((Column c) => c.Checked).ToList();

        /// <summary>
        /// Wraps each "item" child in an AgendaItem, in document order, and computes each item's
        /// Level from its Parent chain. It does not call UpdateLevelsAndParents, so stored levels
        /// are not clamped here.
        /// </summary>
        public Agenda(XmlElement xAgenda)
        {
            this.xAgenda = xAgenda;
            Scale = 1f;
            AgendaItems = new BindingList<AgendaItem>();
            // Allows a bound grid to append new rows to the list.
            AgendaItems.AllowNew = true;
            XmlElement xmlElement = (XmlElement)xAgenda.SelectSingleNode("items");
            if (xmlElement != null)
            {
                AgendaItem lastMainItem = null;
                foreach (XmlElement childNode in xmlElement.SelectNodes("item"))
                {
                    AgendaItem loadedItem = new AgendaItem();
                    loadedItem.XmlElement = childNode;
                    loadedItem.Agenda = this;
                    AgendaItems.Add(loadedItem);
                    // Items stored without an id use the older two-level scheme. They get a fresh
                    // GUID, and a level-2 item is attached to the most recent level-1 item seen
                    // before it; otherwise parentId is empty.
                    if (!childNode.HasAttribute("id"))
                    {
                        childNode.SetAttribute("id", Guid.NewGuid().ToString());
                        childNode.SetAttribute("parentId", (loadedItem.OldLevel == 2 && lastMainItem != null) ? lastMainItem.Id : "");
                    }
                    if (loadedItem.OldLevel == 1)
                    {
                        lastMainItem = loadedItem;
                    }
                    // Level is 1 plus the number of ancestors reached by walking Parent. For
                    // example, an item whose parent has a parent gets Level 3.
                    AgendaItem parent = loadedItem.Parent;
                    loadedItem.Level = 1;
                    while (parent != null)
                    {
                        parent = parent.Parent;
                        loadedItem.Level++;
                    }
                }
            }
            XmlElement xmlElement2 = (XmlElement)xAgenda.SelectSingleNode("columns");
            if (xmlElement2 != null)
            {
                columns = new Columns(xmlElement2);
            }
        }

        /// <summary>
        /// Raises levels without checking them; the following UpdateLevelsAndParents call pulls
        /// back any item that ends up more than one level below its predecessor or above
        /// AllowedLevels. For example, raising index 0 leaves it at 1.
        /// </summary>
        public void IncreaseLevel(int[] indices)
        {
            foreach (int index in indices)
            {
                AgendaItems[index].Level++;
            }
            UpdateLevelsAndParents();
        }

        /// <summary>
        /// Levels never drop below 1; the parents of the changed items are rebuilt afterwards.
        /// </summary>
        public void DecreaseLevel(int[] indices)
        {
            foreach (int index in indices)
            {
                if (AgendaItems[index].Level > 1)
                {
                    AgendaItems[index].Level--;
                }
            }
            UpdateLevelsAndParents();
        }

        /// <summary>
        /// Runs in two passes over list order. The first pass forces the first item to level 1,
        /// keeps every other item at most one deeper than the already-corrected item before it, and
        /// caps every item at AllowedLevels. The second pass makes each item's parent the nearest
        /// earlier item with a strictly lower level. For example, levels [1,3,2,1,2] become
        /// [1,2,2,1,2]: items 1 and 2 get item 0 as parent, item 3 becomes a root, and item 4 gets
        /// item 3.
        /// </summary>
        public void UpdateLevelsAndParents()
        {
            for (int i = 0; i < AgendaItems.Count; i++)
            {
                AgendaItem agendaItem = AgendaItems[i];
                if (i == 0)
                {
                    agendaItem.Level = 1;
                }
                else
                {
                    int previousLevel = AgendaItems[i - 1].Level;
                    if (agendaItem.Level > previousLevel + 1)
                    {
                        agendaItem.Level = previousLevel + 1;
                    }
                }
                // The cap runs after the predecessor rule, so AllowedLevels wins when the two
                // conflict.
                int allowedLevels = Layout.Settings.AllowedLevels;
                if (agendaItem.Level > allowedLevels)
                {
                    agendaItem.Level = allowedLevels;
                }
            }
            List<AgendaItem> earlierItems = new List<AgendaItem>();
            foreach (AgendaItem currentItem in AgendaItems)
            {
                // Searching backwards for the last lower level gives the closest enclosing item,
                // not the first one.
                AgendaItem parentItem = earlierItems.LastOrDefault((AgendaItem i) => i.Level < currentItem.Level);
                currentItem.ParentId = ((parentItem != null) ? parentItem.Id : "");
                earlierItems.Add(currentItem);
            }
        }

        /// <summary>
        /// Looks up the slides stored under SingleSlideId and BackupSlideId and stores their
        /// PowerPoint SlideID values, or 0 when a slide is not found. The COM references are
        /// released in finally even if a lookup throws.
        /// </summary>
        public void UpdateNativeSlideIds(Presentation ppt)
        {
            Slide slide = null;
            Slide slide2 = null;
            try
            {
                slide = AgendaWizardHelpers.FindSlideById(ppt, SingleSlideId);
                SingleSlideIdNative = ((slide != null) ? slide.SlideID : 0);
                slide2 = AgendaWizardHelpers.FindSlideById(ppt, BackupSlideId);
                BackupSlideIdNative = ((slide2 != null) ? slide2.SlideID : 0);
            }
            finally
            {
                if (slide2 != null)
                {
                    Marshal.ReleaseComObject(slide2);
                }
                if (slide != null)
                {
                    Marshal.ReleaseComObject(slide);
                }
            }
        }

        /// <summary>
        /// Removes the source items, shifts the levels of each moved subtree relative to the target
        /// item, then reinserts them before the target, after it, or after it one level deeper. For
        /// example, if the target has level 2 and the moved root has level 1 with a level-2 child,
        /// After gives them levels 2 and 3 and AsChildren gives 3 and 4.
        /// </summary>
        public void Move(int[] sourceIndices, int targetIndex, AgendaInsertMode mode)
        {
            // Read before any removal, while targetIndex still refers to the intended target item.
            int level = AgendaItems[targetIndex].Level;
            List<AgendaItem> movedItems = new List<AgendaItem>();
            // Removing from the highest index down keeps the remaining source indices valid. Each
            // removal above the target leaves targetIndex alone, and each removal below it moves
            // targetIndex down by one so it still points at the same item.
            int[] descendingIndices = sourceIndices.OrderByDescending((int i) => i).ToArray();
            foreach (int sourceIndex in descendingIndices)
            {
                movedItems.Add(AgendaItems[sourceIndex]);
                AgendaItems.RemoveAt(sourceIndex);
                if (sourceIndex < targetIndex)
                {
                    targetIndex--;
                }
            }
            // movedItems is in descending original order, and each one is inserted at the same
            // position, pushing the earlier insertions down. The block therefore ends up in its
            // original ascending order.
            foreach (AgendaItem sourceItem in movedItems)
            {
                // Only the roots of the moved block are shifted. Their moved descendants are
                // shifted by UpdateLevel's recursion, so skipping items whose parent also moved
                // avoids shifting them twice.
                if (movedItems.FirstOrDefault((AgendaItem i) => i.Id == sourceItem.ParentId) == null)
                {
                    int levelShift = sourceItem.Level - level;
                    // UpdateLevel subtracts the shift, so one less here places the root one level
                    // below the target.
                    if (mode == AgendaInsertMode.AsChildren)
                    {
                        levelShift--;
                    }
                    UpdateLevel(movedItems, sourceItem, levelShift);
                }
                switch (mode)
                {
                case AgendaInsertMode.Before:
                    AgendaItems.Insert(targetIndex, sourceItem);
                    break;
                case AgendaInsertMode.After:
                case AgendaInsertMode.AsChildren:
                    AgendaItems.Insert(targetIndex + 1, sourceItem);
                    break;
                }
            }
            UpdateLevelsAndParents();
        }

        /// <summary>
        /// Applies the same level change to an item and, recursively, to its children among the
        /// moved items only; children that were not moved keep their level.
        /// </summary>
        private void UpdateLevel(List<AgendaItem> sourceItems, AgendaItem item, int deltaLevel)
        {
            item.Level -= deltaLevel;
            foreach (AgendaItem childItem in sourceItems.Where((AgendaItem i) => i.ParentId == item.Id))
            {
                UpdateLevel(sourceItems, childItem, deltaLevel);
            }
        }

        /// <summary>
        /// Descending order keeps the remaining indices valid during removal. Children of removed
        /// items are re-parented by the level and parent rebuild.
        /// </summary>
        public void Delete(int[] indices)
        {
            int[] descendingIndices = indices.OrderByDescending((int i) => i).ToArray();
            foreach (int index in descendingIndices)
            {
                AgendaItems.RemoveAt(index);
            }
            UpdateLevelsAndParents();
        }

        /// <summary>
        /// Uses one of two numbering schemes. With no ItemNoFormats, the older two-level scheme
        /// based on OldLevel applies, with %…% placeholders. Otherwise the hierarchical scheme
        /// walks ParentId trees and uses {n:option} patterns chosen by Level.
        /// </summary>
        public void UpdateItemNumbers()
        {
            string[] itemNoFormats = Layout.Settings.ItemNoFormats;
            if (itemNoFormats.Length == 0)
            {
                // Starts one below StartItemNo because main numbers are pre-incremented when
                // assigned.
                int itemNo = StartItemNo - 1;
                int subItemNo = 0;
                AgendaItem previousItem = null;
                bool foundFirstMainItem = false;
                foreach (AgendaItem currentItem in AgendaItems)
                {
                    if (currentItem.ShowAgendaItem)
                    {
                        // The first visible non-break item is forced to OldLevel 1, so the
                        // numbering never opens with a sub-item.
                        if (!currentItem.IsBreak && !foundFirstMainItem)
                        {
                            foundFirstMainItem = true;
                            if (currentItem.OldLevel == 2)
                            {
                                currentItem.OldLevel = 1;
                            }
                        }
                        // A main-level break directly followed by a visible level-2 item is
                        // demoted to level 2, so it sits among the sub-items.
                        if (previousItem != null && previousItem.IsBreak && previousItem.OldLevel == 1 && currentItem.OldLevel == 2 && !currentItem.IsBreak)
                        {
                            previousItem.OldLevel = 2;
                        }
                        if (previousItem != null && previousItem.IsBreak && previousItem.OldLevel == 1 && currentItem.OldLevel == 2 && !currentItem.IsBreak)
                        {
                            currentItem.IsBreak = true;
                        }
                        previousItem = currentItem;
                        // Empty settings fall back to plain Arabic formats, giving "1" for main
                        // items and "1.2" for sub-items.
                        string subItemNoFormat = Layout.Settings.OldSubItemNoFormat;
                        if (string.IsNullOrEmpty(subItemNoFormat))
                        {
                            subItemNoFormat = "%itemNoArabic%.%subItemNoArabic%";
                        }
                        string itemNoFormat = Layout.Settings.OldItemNoFormat;
                        if (string.IsNullOrEmpty(itemNoFormat))
                        {
                            itemNoFormat = "%itemNoArabic%";
                        }
                        switch (currentItem.OldLevel)
                        {
                        // Each non-break main item takes the next number and restarts
                        // sub-numbering; a break gets -1 and an empty string. With StartItemNo 1,
                        // the sequence main, sub, sub, main yields "1", "1.1", "1.2", "2".
                        case 1:
                            if (!currentItem.IsBreak)
                            {
                                subItemNo = 0;
                            }
                            // A main-level break does not reset subItemNo, so sub-items after it
                            // continue the count.
                            currentItem.OldItemNo = ((!currentItem.IsBreak) ? (++itemNo) : (-1));
                            currentItem.OldSubItemNo = 0;
                            currentItem.ItemNoString = (currentItem.IsBreak ? "" : FormatOldItemNo(itemNoFormat, currentItem.OldItemNo, currentItem.OldSubItemNo));
                            break;
                        // Sub-items reuse the current main number. A sub-level break keeps
                        // subItemNo unchanged and gets OldSubItemNo 0. Items whose OldLevel is
                        // neither 1 nor 2 are left unchanged.
                        case 2:
                            currentItem.OldItemNo = itemNo;
                            currentItem.OldSubItemNo = ((!currentItem.IsBreak) ? (++subItemNo) : 0);
                            currentItem.ItemNoString = (currentItem.IsBreak ? "" : FormatOldItemNo(subItemNoFormat, currentItem.OldItemNo, currentItem.OldSubItemNo));
                            break;
                        }
                    }
                    else
                    {
                        // Hidden items get zero numbers, but their ItemNoString is not cleared in
                        // this scheme.
                        currentItem.OldItemNo = 0;
                        currentItem.OldSubItemNo = 0;
                    }
                }
            }
            else
            {
                // Only roots, whose ParentId is empty, are numbered here; their subtrees are
                // numbered through recursion. Breaks and hidden roots do not use up a number.
                int itemNo = StartItemNo;
                List<int> list = new List<int>();
                foreach (AgendaItem item in AgendaItems.Where((AgendaItem i) => i.ParentId == ""))
                {
                    if (item.IsBreak || !item.ShowAgendaItem)
                    {
                        UpdateItemNumber(item);
                    }
                    else
                    {
                        UpdateItemNumber(item, list, itemNo, itemNoFormats);
                        itemNo++;
                    }
                }
            }
        }

        /// <summary>
        /// Gives the item the number chain of its ancestors plus its own number, formats it with
        /// the pattern for its level, and then numbers its visible, non-break children starting
        /// from the item's StartItemNo.
        /// </summary>
        private void UpdateItemNumber(AgendaItem item, List<int> itemNos, int itemNo, string[] itemNoFormats)
        {
            // Copies the parent's chain so that each item owns its list and sibling numbers are
            // not added to the parent's list.
            item.ItemNos = new List<int>(itemNos);
            item.ItemNos.Add(itemNo);
            if (item.IsBreak || !item.ShowAgendaItem)
            {
                item.ItemNoString = "";
            }
            else
            {
                int level = item.Level;
                // Levels deeper than the format array reuse the last format. For example, with
                // formats ["{1}.", "{1}.{2}"], a level-3 item is formatted with "{1}.{2}".
                string itemNoFormat = (level - 1 < itemNoFormats.Length) ? itemNoFormats[level - 1] : itemNoFormats.Last();
                item.ItemNoString = FormatItemNo(itemNoFormat, item.ItemNos);
            }
            int subItemNo = item.StartItemNo;
            foreach (AgendaItem subItem in item.SubItems)
            {
                if (subItem.IsBreak || !subItem.ShowAgendaItem)
                {
                    UpdateItemNumber(subItem);
                    continue;
                }
                UpdateItemNumber(subItem, item.ItemNos, subItemNo, itemNoFormats);
                subItemNo++;
            }
        }

        /// <summary>
        /// Clears the number string of a break or hidden item and of its whole subtree, so nothing
        /// below it is numbered.
        /// </summary>
        private void UpdateItemNumber(AgendaItem item)
        {
            item.ItemNoString = "";
            foreach (AgendaItem subItem in item.SubItems)
            {
                UpdateItemNumber(subItem);
            }
        }

        /// <summary>
        /// Replaces each {n} or {n:option} with the 1-based n-th entry of itemNos. An n of 0 or
        /// beyond the list gives an empty string. Digit runs that do not fit an int make int.Parse
        /// throw.
        /// </summary>
        public string FormatItemNo(string itemNoFormat, List<int> itemNos)
        {
            return Regex.Replace(itemNoFormat, "\\{(\\d+)(?::([^}]+))?\\}", (Match match) =>
            {
                int position = int.Parse(match.Groups[1].Value);
                string option = "";
                // This regex always has three groups, so option is empty when no ":option" part is
                // written, and the default branch then prints the plain number.
                if (match.Groups.Count == 3)
                {
                    option = match.Groups[2].Value;
                }
                // For example, with itemNos [2,3], "{1}.{2:alphaLC}" gives "2.c" and "{2:3}" gives
                // "003". A numeric option becomes the minimum digit count of the "D" format.
                if (position > 0 && position <= itemNos.Count)
                {
                    int itemNo = itemNos[position - 1];
                    switch (option)
                    {
                        case "roman":
                        case "romanUC":
                            return FormatHelpers.ToRoman(itemNo);
                        case "romanLC":
                            return FormatHelpers.ToRoman(itemNo).ToLowerInvariant();
                        case "alphaLC":
                            return ToAlpha(itemNo, false);
                        case "alphaUC":
                            return ToAlpha(itemNo, true);
                        default:
                            int result;
                            // Options that are neither a known style name nor a number fall
                            // through to the plain number.
                            if (int.TryParse(option, out result))
                            {
                                return itemNo.ToString("D" + result.ToString());
                            }
                            break;
                        }
                    return itemNo.ToString();
                }
                return "";
            });
        }

        /// <summary>
        /// Substitutes every placeholder for both numbers by plain string replacement; a
        /// placeholder not in the list is left as written.
        /// </summary>
        public string FormatOldItemNo(string oldItemNoFormat, int oldItemNo, int oldSubItemNo)
        {
            oldItemNoFormat = oldItemNoFormat.Replace("%itemNoArabic%", oldItemNo.ToString());
            oldItemNoFormat = oldItemNoFormat.Replace("%itemNoRoman%", FormatHelpers.ToRoman(oldItemNo));
            oldItemNoFormat = oldItemNoFormat.Replace("%itemNoAlphaLC%", ToAlpha(oldItemNo, false));
            oldItemNoFormat = oldItemNoFormat.Replace("%itemNoAlphaUC%", ToAlpha(oldItemNo, true));
            oldItemNoFormat = oldItemNoFormat.Replace("%subItemNoArabic%", oldSubItemNo.ToString());
            oldItemNoFormat = oldItemNoFormat.Replace("%subItemNoRoman%", FormatHelpers.ToRoman(oldSubItemNo));
            oldItemNoFormat = oldItemNoFormat.Replace("%subItemNoAlphaLC%", ToAlpha(oldSubItemNo, false));
            oldItemNoFormat = oldItemNoFormat.Replace("%subItemNoAlphaUC%", ToAlpha(oldSubItemNo, true));
            return oldItemNoFormat;
        }

        /// <summary>
        /// Converts to letters in bijective base 26: 1 gives "a", 26 gives "z", 27 gives "aa" and
        /// 28 gives "ab". Zero or negative input gives an empty string.
        /// </summary>
        private string ToAlpha(int number, bool upperCase)
        {
            int remaining = number;
            string text = string.Empty;
            int firstLetterCode = upperCase ? 65 : 97;
            while (remaining > 0)
            {
                // Taking remaining − 1 makes the letters run 1 to 26 with no zero digit. For 27,
                // the digit is 0 ("a"), then (27 − 0) / 26 = 1 gives another "a", so the result is
                // "aa".
                int digit = (remaining - 1) % 26;
                text = Convert.ToChar(firstLetterCode + digit) + text;
                remaining = (remaining - digit) / 26;
            }
            return text;
        }

        /// <summary>
        /// Lays items out one after another in list order starting at StartTime, each advancing the
        /// clock by its own Duration only. TotalDuration adds the durations of all descendants. For
        /// example, from 09:00, a 0-minute parent with children of 30 and 15 minutes gets a single
        /// slot of 09:00–09:45, the children get 09:00–09:30 and 09:30–09:45, and EndTime becomes
        /// 09:45.
        /// </summary>
        public void UpdateTimeSlots()
        {
            DateTime dateTime = StartTime;
            DateTime dateTime2;
            foreach (AgendaItem item in AgendaItems)
            {
                item.StartTime = dateTime;
                item.EndTime = dateTime.AddMinutes(item.Duration);
                dateTime = item.EndTime.AddMinutes(0.0);
                item.TotalDuration = GetTotalDuration(item);
                AgendaItem agendaItem = item;
                dateTime2 = item.StartTime;
                int shownDuration;
                // An item with no duration of its own shows the total of its subtree, unless the
                // settings hide that total for the current kind of time format.
                if (item.Duration <= 0)
                {
                    // The Hours flag applies to the time formats ordered before Minutes in the
                    // enum; the Minutes flag applies only to the Minutes format. In both cases the
                    // shown duration of 0 produces an empty slot.
                    if (Layout.Settings.HideTotalDuration.HasFlag(HideTotalDuration.Hours) && TimeFormatId < Modules.AgendaWizard.TimeFormatId.Minutes)
                    {
                        shownDuration = 0;
                    }
                    else
                    {
                        if (Layout.Settings.HideTotalDuration.HasFlag(HideTotalDuration.Minutes) && TimeFormatId == Modules.AgendaWizard.TimeFormatId.Minutes)
                        {
                            shownDuration = 0;
                        }
                        else
                        {
                            shownDuration = item.TotalDuration;
                        }
                    }
                }
                else
                {
                    shownDuration = item.Duration;
                }
                agendaItem.SingleTimeSlot = FormatTimeSlot(dateTime2, shownDuration);
                dateTime2 = item.StartTime;
                item.TotalTimeSlot = FormatTimeSlot(dateTime2, item.TotalDuration);
            }
            // EndTime is the clock value after the last item, or StartTime when the list is empty.
            EndTime = dateTime;
        }

        /// <summary>
        /// Sums the item's own Duration and, recursively, those of its SubItems.
        /// </summary>
        private int GetTotalDuration(AgendaItem item)
        {
            int totalDuration = item.Duration;
            foreach (AgendaItem subItem in item.SubItems)
            {
                totalDuration += GetTotalDuration(subItem);
            }
            return totalDuration;
        }

        /// <summary>
        /// Returns an empty string only for exactly zero minutes. Custom formats receive the start
        /// time as {0} and the end time as {1}, except the Minutes format, which receives the
        /// duration as {0}.
        /// </summary>
        private string FormatTimeSlot(DateTime start, int duration)
        {
            if (duration == 0)
            {
                return string.Empty;
            }
            DateTime dateTime = start.AddMinutes(duration);
            string text = "";
            string twelveHoursFormat = Layout.Settings.TwelveHoursFormat;
            string twelveHoursFormatAmPm = Layout.Settings.TwelveHoursFormatAmPm;
            string twentyfourHoursFormat = Layout.Settings.TwentyfourHoursFormat;
            CultureInfo cultureInfo = Layout.Settings.Culture;
            switch (TimeFormatId)
            {
            case Modules.AgendaWizard.TimeFormatId.TwentyfourHours:
                // With no custom format this gives, for example, "09:00 – 10:30" for a 90-minute
                // slot.
                if (!string.IsNullOrWhiteSpace(twentyfourHoursFormat))
                {
                    text = string.Format(cultureInfo, twentyfourHoursFormat, start, dateTime);
                }
                else
                {
                    text = start.ToString("HH:mm") + " – " + dateTime.ToString("HH:mm");
                }
                break;
            case Modules.AgendaWizard.TimeFormatId.TwelveHours:
                if (!string.IsNullOrWhiteSpace(twelveHoursFormat))
                {
                    text = string.Format(cultureInfo, twelveHoursFormat, start, dateTime);
                }
                else
                {
                    // The default 12-hour text always uses the invariant "AM"/"PM" and is restyled
                    // below; clearing cultureInfo stops the culture-based designator replacement
                    // at the end from touching it.
                    cultureInfo = null;
                    text = start.ToString("hh:mm tt", CultureInfo.InvariantCulture) + " – " + dateTime.ToString("hh:mm tt", CultureInfo.InvariantCulture);
                    // For example, 9:00 with 90 minutes and LowerCaseDots gives "09:00 a.m. –
                    // 10:30 a.m."; any other format id keeps "AM"/"PM".
                    switch (Layout.Settings.TwelveHourFormatId)
                    {
                    case TwelveHourFormatId.UpperCaseDots:
                        text = text.Replace("AM", "A.M.");
                        text = text.Replace("PM", "P.M.");
                        break;
                    case TwelveHourFormatId.LowerCase:
                        text = text.Replace("AM", "am");
                        text = text.Replace("PM", "pm");
                        break;
                    case TwelveHourFormatId.LowerCaseDots:
                        text = text.Replace("AM", "a.m.");
                        text = text.Replace("PM", "p.m.");
                        break;
                    }
                }
                break;
            // Without a custom format, a 45-minute slot gives "45 min.".
            case Modules.AgendaWizard.TimeFormatId.Minutes:
                if (!string.IsNullOrWhiteSpace(Layout.Settings.MinutesFormat))
                {
                    text = string.Format(cultureInfo, Layout.Settings.MinutesFormat, duration);
                }
                else
                {
                    text = duration.ToString() + " min.";
                }
                break;
            }
            // A setting such as "vorm./nachm." is split at '/' into replacements for the culture's
            // AM and PM designators. Anything other than exactly two parts is ignored. This step
            // also runs on the 24-hour and minutes text.
            if (cultureInfo != null && !string.IsNullOrWhiteSpace(twelveHoursFormatAmPm))
            {
                string[] designators = twelveHoursFormatAmPm.Split('/');
                if (designators.Length == 2)
                {
                    if (!string.IsNullOrEmpty(cultureInfo.DateTimeFormat.AMDesignator)) text = text.Replace(cultureInfo.DateTimeFormat.AMDesignator, designators[0]);
                    if (!string.IsNullOrEmpty(cultureInfo.DateTimeFormat.PMDesignator)) text = text.Replace(cultureInfo.DateTimeFormat.PMDesignator, designators[1]);
                }
            }
            return text;
        }

        /// <summary>
        /// The new item copies the reference's parent and level for Before and After. AsChildren
        /// puts it one level deeper and directly after the reference, ahead of the reference's
        /// existing children. Without a reference it is appended at the end. referenceItem must be
        /// in AgendaItems, because IndexOf returns -1 otherwise.
        /// </summary>
        public void AddItem(AgendaItem referenceItem = null, AgendaInsertMode mode = AgendaInsertMode.After)
        {
            AgendaItem agendaItem = new AgendaItem();
            agendaItem.Agenda = this;
            if (referenceItem != null)
            {
                int referenceIndex = AgendaItems.IndexOf(referenceItem);
                switch (mode)
                {
                case AgendaInsertMode.Before:
                    agendaItem.ParentId = referenceItem.ParentId;
                    agendaItem.Level = referenceItem.Level;
                    AgendaItems.Insert(referenceIndex, agendaItem);
                    break;
                case AgendaInsertMode.After:
                    agendaItem.ParentId = referenceItem.ParentId;
                    agendaItem.Level = referenceItem.Level;
                    AgendaItems.Insert(referenceIndex + 1, agendaItem);
                    break;
                case AgendaInsertMode.AsChildren:
                    agendaItem.ParentId = referenceItem.Id;
                    agendaItem.Level = referenceItem.Level + 1;
                    AgendaItems.Insert(referenceIndex + 1, agendaItem);
                    break;
                }
            }
            else
            {
                AgendaItems.Add(agendaItem);
            }
            // Recomputes every level and ParentId from list order, so the values set above act
            // only as a starting point.
            UpdateLevelsAndParents();
        }

        /// <summary>
        /// The element that every attribute property below reads and writes.
        /// </summary>
        public XmlElement XmlElement => xAgenda;

        /// <summary>
        /// Values are stored trimmed; reading returns an empty string when the attribute is
        /// missing.
        /// </summary>
        public string Name
        {
            get
            {
                return xAgenda.GetAttribute("name");
            }
            set
            {
                xAgenda.SetAttribute("name", value.Trim());
            }
        }

        public string Title
        {
            get
            {
                return xAgenda.GetAttribute("title");
            }
            set
            {
                // Stored titles have a spaced hyphen turned into a spaced en dash.
                xAgenda.SetAttribute("title", value.Replace(" - ", " – ").Trim());
            }
        }

        public string Subtitle
        {
            get
            {
                return xAgenda.GetAttribute("subtitle");
            }
            set
            {
                xAgenda.SetAttribute("subtitle", value.Trim());
            }
        }

        /// <summary>
        /// Fills the %agendaName%, %agendaTitle% and %agendaSubtitle% placeholders of the layout's
        /// backup slide texts with the current attribute values.
        /// </summary>
        public string BackupSlideTitle => Layout.Settings.BackupSlideTitle.Replace("%agendaName%", Name).Replace("%agendaTitle%", Title).Replace("%agendaSubtitle%", Subtitle);

        public string BackupSlideSubtitle => Layout.Settings.BackupSlideSubtitle.Replace("%agendaName%", Name).Replace("%agendaTitle%", Title).Replace("%agendaSubtitle%", Subtitle);

        public string LayoutId
        {
            get
            {
                return xAgenda.GetAttribute("layoutId");
            }
            set
            {
                xAgenda.SetAttribute("layoutId", value);
            }
        }

        /// <summary>
        /// Uses 1 as the fallback passed to FileHelpers.ParseInt when the attribute is missing.
        /// </summary>
        public SizingModeId SizingModeId
        {
            get
            {
                return (SizingModeId)FileHelpers.ParseInt(xAgenda.GetAttribute("sizingModeId"), 1);
            }
            set
            {
                xAgenda.SetAttribute("sizingModeId", ((int)value).ToString());
            }
        }

        /// <summary>
        /// Yields the type's default value when the id has no entry in
        /// AgendaWizardHelpers.SizingModes.
        /// </summary>
        public SizingMode SizingMode
        {
            get
            {
                SizingMode result;
                AgendaWizardHelpers.SizingModes.TryGetValue(SizingModeId, out result);
                return result;
            }
        }

        /// <summary>
        /// An empty or invalid culture name gives null, because the constructor's exception is
        /// caught.
        /// </summary>
        public CultureInfo Culture
        {
            get
            {
                try
                {
                    string attribute = xAgenda.GetAttribute("culture");
                    if (string.IsNullOrWhiteSpace(attribute))
                    {
                        return null;
                    }
                    return new CultureInfo(attribute);
                }
                catch
                {
                    return null;
                }
            }
            set
            {
                // A null value is stored as an empty attribute, which the getter reads back as
                // null.
                if (value == null)
                {
                    xAgenda.SetAttribute("culture", "");
                }
                else
                {
                    xAgenda.SetAttribute("culture", value.Name);
                }
            }
        }

        public TimeFormatId TimeFormatId
        {
            get
            {
                return (TimeFormatId)FileHelpers.ParseInt(xAgenda.GetAttribute("timeFormatId"), 1);
            }
            set
            {
                xAgenda.SetAttribute("timeFormatId", ((int)value).ToString());
            }
        }

        public TimeFormat TimeFormat
        {
            get
            {
                TimeFormat result;
                AgendaWizardHelpers.TimeFormats.TryGetValue(TimeFormatId, out result);
                return result;
            }
        }

        /// <summary>
        /// Written with the invariant culture so the stored decimal separator does not depend on
        /// the machine's locale; 14 is passed as the fallback.
        /// </summary>
        public float FontSize
        {
            get
            {
                return FileHelpers.ParseFloat(xAgenda.GetAttribute("fontSize"), 14f);
            }
            set
            {
                xAgenda.SetAttribute("fontSize", value.ToString(CultureInfo.InvariantCulture));
            }
        }

        public bool FontSizeAuto
        {
            get
            {
                return FileHelpers.ParseBool(xAgenda.GetAttribute("fontSizeAuto"), false);
            }
            set
            {
                xAgenda.SetAttribute("fontSizeAuto", value ? "1" : "0");
            }
        }

        /// <summary>
        /// Stored as minutes after midnight, with 540 as the fallback for the 09:00 default. For
        /// example, 13:30 is stored as 810. Values must stay between 0 and 1439, or the DateTime
        /// constructor throws.
        /// </summary>
        public DateTime StartTime
        {
            get
            {
                int startMinutes = FileHelpers.ParseInt(xAgenda.GetAttribute("startTime"), 540);
                return new DateTime(1, 1, 1, startMinutes / 60, startMinutes % 60, 0);
            }
            set
            {
                // Only hour and minute are kept; the date and seconds of the assigned value are
                // dropped.
                int value2 = value.Hour * 60 + value.Minute;
                xAgenda.SetAttribute("startTime", value2.ToString());
            }
        }

        public int StartItemNo
        {
            get
            {
                return FileHelpers.ParseInt(xAgenda.GetAttribute("startItemNo"), 1);
            }
            set
            {
                xAgenda.SetAttribute("startItemNo", value.ToString());
            }
        }

        /// <summary>
        /// Booleans are stored as "1" or "0". Backup and separating slides default to on, the other
        /// flags to off.
        /// </summary>
        public bool CreateBackupSlide
        {
            get
            {
                return FileHelpers.ParseBool(xAgenda.GetAttribute("createBackupSlide"), true);
            }
            set
            {
                xAgenda.SetAttribute("createBackupSlide", value ? "1" : "0");
            }
        }

        public bool CreateSeparatingSlides
        {
            get
            {
                return FileHelpers.ParseBool(xAgenda.GetAttribute("createSeparatingSlides"), true);
            }
            set
            {
                xAgenda.SetAttribute("createSeparatingSlides", value ? "1" : "0");
            }
        }

        public bool HideSeparatingSlides
        {
            get
            {
                return FileHelpers.ParseBool(xAgenda.GetAttribute("hideSeparatingSlides"), false);
            }
            set
            {
                xAgenda.SetAttribute("hideSeparatingSlides", value ? "1" : "0");
            }
        }

        public bool CreateSingleAgendaSlide
        {
            get
            {
                return FileHelpers.ParseBool(xAgenda.GetAttribute("createSingleAgendaSlide"), false);
            }
            set
            {
                xAgenda.SetAttribute("createSingleAgendaSlide", value ? "1" : "0");
            }
        }

        public bool CreateSections
        {
            get
            {
                return FileHelpers.ParseBool(xAgenda.GetAttribute("createSections"), false);
            }
            set
            {
                xAgenda.SetAttribute("createSections", value ? "1" : "0");
            }
        }

        public bool CreateIndicators
        {
            get
            {
                return FileHelpers.ParseBool(xAgenda.GetAttribute("createIndicators"), false);
            }
            set
            {
                xAgenda.SetAttribute("createIndicators", value ? "1" : "0");
            }
        }

        public string SingleSlideId
        {
            get
            {
                return xAgenda.GetAttribute("singleSlideId");
            }
            set
            {
                xAgenda.SetAttribute("singleSlideId", value);
            }
        }

        public string BackupSlideId
        {
            get
            {
                return xAgenda.GetAttribute("backupSlideId");
            }
            set
            {
                xAgenda.SetAttribute("backupSlideId", value);
            }
        }

        public string BackupSectionId
        {
            get
            {
                return xAgenda.GetAttribute("backupSectionId");
            }
            set
            {
                xAgenda.SetAttribute("backupSectionId", value);
            }
        }

        /// <summary>
        /// Filled by UpdateNativeSlideIds; 0 means the slide was not found.
        /// </summary>
        public int SingleSlideIdNative { get; internal set; }

        public int BackupSlideIdNative { get; internal set; }

        public float Top { get; set; }

        public float Left { get; set; }

        /// <summary>
        /// Derived from Left, Top, Width and Height, so setting those moves these too.
        /// </summary>
        public float Right => Left + Width;

        public float Bottom => Top + Height;

        public float Width { get; set; }

        public float Height { get; set; }

        public float SingleAgendaHeight { get; set; }

        public float DistributeColumnsTotal { get; set; }

        public int VisibleItems { get; set; }

        public float Scale { get; set; }

        /// <summary>
        /// Ratio of this agenda's font size to that of the layout's own agenda. For example, 21
        /// against 14 gives 1.5.
        /// </summary>
        public float FontScale => FontSize / Layout.Agenda.FontSize;

        public float HeadingHeight { get; set; }

        public float HeadingBottomSpacing { get; set; }

        public float SlideWidth { get; set; }

        public float SlideHeight { get; set; }
    }
}
