namespace Assets.CubeRube
{
    public static class Settings
    {
        public const float MouseSensitivity = 1f;
        /// <summary>Quarter turns a second while playing.</summary>
        public const float AnimationSpeed = 2f;
        /// <summary>The shuffle turns faster than play.</summary>
        public const float ShuffleSpeed = 10f;
    }
}
