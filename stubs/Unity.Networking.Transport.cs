// Stand-in for Unity.Networking.Transport.
namespace Unity.Networking.Transport { }
