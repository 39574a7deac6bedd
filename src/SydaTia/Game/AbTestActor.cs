using Qarth;

namespace SydaTia.Game
{
    public static class AbTestActor
    {
        /// <summary>
        /// The remote-config switch tutorial_change: "1" puts this player in the changed-tutorial
        /// test.
        /// </summary>
        public static bool IsTutorialChanged()
        {
            return TSingleton<RemoteConfigMgr>.S.GetValue(RemoteConfigKey.tutorial_change.ToString()) == "1";
        }
    }
}
