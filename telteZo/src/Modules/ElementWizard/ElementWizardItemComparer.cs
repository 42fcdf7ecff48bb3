/*
 * Matches XML elements by the pair of their file and slideNo attribute values, so hash-based
 * collections and LINQ set operations treat elements with equal pairs as one item.
 */
using System.Collections.Generic;
using System.Xml;

namespace telteZo.Modules.ElementWizard
{
  public class ElementWizardItemComparer : IEqualityComparer<XmlElement>
  {
    public bool Equals(XmlElement i1, XmlElement i2)
    {
      // An element missing either attribute matches no element, itself included.
      return i1.HasAttribute("file")
        && i2.HasAttribute("file")
        && i1.HasAttribute("slideNo")
        && i2.HasAttribute("slideNo")
        && i1.GetAttribute("file") == i2.GetAttribute("file")
        && i1.GetAttribute("slideNo") == i2.GetAttribute("slideNo");
    }

    public int GetHashCode(XmlElement xElement)
    {
      unchecked
      {
        // Equal elements share both presence flags and both values, so they always hash alike.
        int hash = 17;
        hash = hash * 23 + xElement.HasAttribute("file").GetHashCode();
        hash = hash * 23 + xElement.HasAttribute("slideNo").GetHashCode();
        hash = hash * 23 + xElement.GetAttribute("file").GetHashCode();
        hash = hash * 23 + xElement.GetAttribute("slideNo").GetHashCode();

        return hash;
      }
    }
  }
}
