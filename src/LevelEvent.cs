/*
 * Holds string event names for level flow, setup completion, player movement, the tutorial and
 * popup closing.
 */
namespace TORVARIO
{
    public class LevelEvent
    {
        public static string LEVEL_PASS = "LEVEL_PASS";
        public static string LEVEL_BEGIN = "LEVEL_BEGIN";
        public static string LEVEL_BEGIN_CHILD = "LEVEL_BEGIN_CHILD";
        public static string LEVEL_END_CHILD = "LEVEL_END_CHILD";
        public static string LEVEL_PASS_gochild = "LEVEL_PASS_gochild";
        public static string INITCOMPLETE = "INITCOMPLETE";
        /// <summary>
        /// The field name differs from its value, so any code that matches on the raw string must
        /// use "FreezeCHANGE".
        /// </summary>
        public static string CanActionCHANGE = "FreezeCHANGE";
        public static string PLAYER_MOVECOMPLETE = "PLAYER_MOVECOMPLETE";
        public static string NTPCOMPLETE = "NTPCOMPLETE";
        public static string Pop_resources_Close = "Pop_resources_Close";
        public static string TutorialComplete = "TutorialComplete";
        public static string Pop_share_Close = "Pop_share_Close";
    }
}
