using UnityEngine;

/// <summary>
/// A UI node: its GameObject and the info it shows.
/// </summary>
public class Node
{
    public GameObject Go;
    public object info;

    public virtual void SetInfo(object obj)
    {
        info = obj;
    }
}
