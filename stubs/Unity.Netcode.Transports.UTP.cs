// Stand-in for Unity Transport.
namespace Unity.Networking.Transport { }

namespace Unity.Netcode.Transports.UTP
{
    public class UnityTransport : UnityEngine.Component { public (string Address, ushort Port) ConnectionData; }
}
