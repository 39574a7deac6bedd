// Plain stand-ins for the services that the Qarth framework fronts: audio and analytics log what
// they are asked; the ad network has an ad ready unless adsReady is turned off, and a shown ad is
// watched to the end; billing answers unpaid; the guide has no finished step; remote config serves
// the defaults in the game's RemoteConfig.txt.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Qarth
{
    public class AudioMgr : TMonoSingleton<AudioMgr>
    {
        public void PlaySound(string name)
        {
            Log.i("AudioMgr: play " + name);
        }

        public void PlaySoundShoot(string name)
        {
            Log.i("AudioMgr: play once " + name);
        }
    }

    public class DataAnalysisMgr : TMonoSingleton<DataAnalysisMgr>
    {
        public void CustomEvent(string eventName, string value = null)
        {
            Log.i("DataAnalysisMgr: " + eventName + (value == null ? string.Empty : " " + value));
        }
    }

    public class AdsMgrExtend : TSingleton<AdsMgrExtend>
    {
        /// <summary>
        /// The setting that the host's "ads on|off" and the tests change.
        /// </summary>
        public bool adsReady = true;

        public bool AdsIsReadyByName()
        {
            return adsReady;
        }
    }

    public class AdDisplayer
    {
        private System.Action<bool, bool, string> m_Callback;
        private string m_PlacementId;

        public static AdDisplayer Builder()
        {
            return new AdDisplayer();
        }

        public AdDisplayer SetForceShow(bool forceShow)
        {
            return this;
        }

        public AdDisplayer SetOnAdShowResultCallback(System.Action<bool, bool, string> callback)
        {
            m_Callback = callback;
            return this;
        }

        public AdDisplayer SetPlacementID(string placementId)
        {
            m_PlacementId = placementId;
            return this;
        }

        /// <summary>
        /// Shows the ad and calls back: shown and rewarded when one was ready, neither when not.
        /// </summary>
        public void Show(string tag)
        {
            bool ready = TSingleton<AdsMgrExtend>.S.AdsIsReadyByName();
            Log.i("Ad " + tag + (ready ? ": watched to the end" : ": none ready"));
            m_Callback?.Invoke(ready, ready, m_PlacementId);
        }
    }

    public class PurchaseMgr : TMonoSingleton<PurchaseMgr>
    {
        /// <summary>
        /// Billing stand-in: the purchase is never paid, and nothing is bought.
        /// </summary>
        public void DoPurchase(TDPurchase purchase)
        {
            Log.i("PurchaseMgr: " + purchase.id + " not paid");
        }
    }

    public class GuideMgr : TMonoSingleton<GuideMgr>
    {
        /// <summary>
        /// No guide step is recorded as finished: none is on a new game, and nothing here finishes one.
        /// </summary>
        public bool IsGuideFinish(int step)
        {
            return false;
        }
    }

    public class RemoteConfigMgr : TSingleton<RemoteConfigMgr>
    {
        private Dictionary<string, string> m_Values = DataTable.Read("RemoteConfig.txt").ToDictionary(row => row["key"], row => row["value"]);

        public string GetValue(string key)
        {
            return m_Values.TryGetValue(key, out string value) ? value : string.Empty;
        }

        /// <summary>
        /// Stand-in only: a value as a remote fetch would bring it.
        /// </summary>
        public void SetValue(string key, string value)
        {
            m_Values[key] = value;
        }
    }
}
