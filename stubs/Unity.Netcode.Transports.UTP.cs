// Stand-in for Unity Transport.
using UnityEngine;

namespace Unity.Netcode.Transports.UTP;

public class UnityTransport : Component
{
    public (string Address, ushort Port) ConnectionData;
}
