/*
 * Base MonoBehaviour whose virtual Fun prints "father" unless a subclass overrides it.
 */
using UnityEngine;

public class Father : MonoBehaviour
{
    public virtual void Fun()
    {
        print("father");
    }
}
