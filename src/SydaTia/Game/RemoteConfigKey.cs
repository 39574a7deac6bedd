/*
 * Remote config keys with explicit, non-contiguous values: block is 4 and tutorial_change is 10.
 */
using UnityEngine;

namespace SydaTia.Game
{
    public enum RemoteConfigKey : int
    {
        block = 4,
        tutorial_change = 10,
    }
}
