/*
 * Supplies network-share access for a Team Elements location: each GetClient call builds a new
 * NetworkShareClient on the provider's resolved Location.
 */
using System.Xml;
using talraNex;
using talraNex.NetworkShare;

namespace telteZo.Modules.ElementWizard.TeamElements.Providers
{
    public class NetworkShareProvider : Provider
    {
        public NetworkShareProvider(XmlElement xProvider, TeamElementsLocation teamElementsLocation)
            : base(xProvider, teamElementsLocation)
        {}

        protected override Client GetClient()
        {
            return new NetworkShareClient(Location, 5000);
        }
    }
}
