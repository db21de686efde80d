namespace yaga.code.engine.audio
{
    /// <summary>
    /// What the game is showing that the sound mix depends on. The dialogue UI, the cutscene player
    /// and Ivan's voiced thoughts set these flags; YagaAudioHelper reads IsThoughtOpen.
    /// </summary>
    public static class YagaAudioManager
    {
        public static bool IsDialogueOpen;
        public static bool IsThoughtOpen;
        public static bool IsCutscenePlaying;
    }
}
