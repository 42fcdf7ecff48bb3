// Stand-in for Microsoft.Office.Interop.PowerPoint.ConnectorFormat.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class ConnectorFormat
    {
        private readonly Shape shape;

        internal ConnectorFormat(Shape shape)
        {
            if (shape.Connector != MsoTriState.msoTrue)
                throw new System.Runtime.InteropServices.COMException("Shape.ConnectorFormat : This member can only be accessed for a connector.");
            this.shape = shape;
        }

        public MsoConnectorType Type { get => shape.ConnectorType; set => shape.ConnectorType = value; }
    }
}
