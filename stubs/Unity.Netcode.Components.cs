// Stand-in for Netcode's components.
namespace Unity.Netcode.Components;

/// <summary>
/// Nothing is synced here; Netcode's versions replicate transform and animator state, and this
/// override picks the authoritative side.
/// </summary>
public class NetworkTransform : NetworkBehaviour { protected virtual bool OnIsServerAuthoritative() => true; }
public class NetworkAnimator : NetworkBehaviour { protected virtual bool OnIsServerAuthoritative() => true; }
