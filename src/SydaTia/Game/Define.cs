/*
 * Shared constants: tutorial trigger block ids and the highest block upgrade level.
 */
namespace SydaTia.Game
{
    public static class Define
    {
        public const int TASK_TUTORIAL_TRIGGER_BLOCK_ID = 3;
        public const int TALENT_TUTORIAL_TRIGGER_BLOCK_ID = 2;
        public const int BLOCK_UPGRADE_LEVEL_MAX = 100;
    }
}
