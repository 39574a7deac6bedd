/*
 * Two sexes stored as int values: Man 0, Woman 1.
 */
using UnityEngine;

namespace SydaTia.Game
{
    public enum SexType : int
    {
        Man,
        Woman
    }
}
