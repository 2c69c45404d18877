namespace Privador.ResourceMgr
{
    /// <summary>
    /// The game's audio resources, played by index through GameMechanics.PlayAudio.
    /// </summary>
    public static class Audio
    {
        // The bowling machine's release sound, the clip ReleaseTheBall plays.
        public const int BowlingMachineRelease = 22;
    }
}
