namespace Privador.ResourceMgr
{
    /// <summary>
    /// The game's audio resources, played by index through GameMechanics.PlayAudio.
    /// </summary>
    public static class Audio
    {
    }
}
