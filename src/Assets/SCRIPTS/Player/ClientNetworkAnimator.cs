/*
 * A network animator that lets the owning client, not the server, drive the animation state.
 */
using Unity.Netcode.Components;

public class ClientNetworkAnimator : NetworkAnimator
{
    protected override bool OnIsServerAuthoritative()
    {
        return false;
    }
}
