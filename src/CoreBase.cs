/*
 * Abstract component base with Init, StartPlay and NextLevel for subclasses.
 */
using UnityEngine;

public abstract class CoreBase : MonoBehaviour
{
    public abstract void Init();
    public abstract void StartPlay();
    public abstract void NextLevel();
}
