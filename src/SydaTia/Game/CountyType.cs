/*
 * Country codes numbered 0 to 3: Italy, Mexico, China, Russia.
 */
using UnityEngine;

namespace SydaTia.Game
{
    public enum CountyType : int
    {
        Italy,
        Mexico,
        China,
        Russia,
    }
}
