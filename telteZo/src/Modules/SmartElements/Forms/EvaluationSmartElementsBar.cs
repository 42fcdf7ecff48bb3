namespace telteZo.Modules.SmartElements.Forms
{
    public partial class EvaluationSmartElementsBar
    {
        /// <summary>
        /// This constructor only builds the components and adds no other behaviour.
        /// </summary>
        public EvaluationSmartElementsBar()
        {
            InitializeComponent();
        }
    }
}
