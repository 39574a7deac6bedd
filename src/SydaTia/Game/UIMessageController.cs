/*
 * Singleton component whose Init method has an empty body.
 */
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
    public class UIMessageController : TMonoSingleton<UIMessageController>
    {
        public void Init()
        {

        }
    }
}
