// Stands in for DevExpress.XtraEditors.Repository.RepositoryItemTrackBar: the settings of a TrackBarControl.
using System.Collections.Generic;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemTrackBar : RepositoryItem
    {
        private int minimum, maximum = 10, largeChange = 5, smallChange = 1, tickFrequency = 1;

        public int Minimum { get { return minimum; } set { minimum = value; OnPropertiesChanged(); } }
        public int Maximum { get { return maximum; } set { maximum = value; OnPropertiesChanged(); } }
        public int LargeChange { get { return largeChange; } set { largeChange = value; OnPropertiesChanged(); } }
        public int SmallChange { get { return smallChange; } set { smallChange = value; OnPropertiesChanged(); } }
        public int TickFrequency { get { return tickFrequency; } set { tickFrequency = value; OnPropertiesChanged(); } }
        public bool ShowLabels { get; set; }
        public bool AutoSize { get; set; } = true;
        public List<TrackBarLabel> Labels { get; } = new List<TrackBarLabel>();
        public AppearanceObject LabelAppearance { get; } = new AppearanceObject();
        public int EditValueChangedDelay { get; set; }
        public EditValueChangedFiringMode EditValueChangedFiringMode { get; set; }

        /// <summary>
        /// Never raised here; DevExpress raises it when a mouse button is released over the editor.
        /// </summary>
        public event System.Windows.Forms.MouseEventHandler MouseUp;
    }
}
