using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Similar to KeyValuePair but mutable
/// </summary>
/// <typeparam name="T1">The type of the item1.</typeparam>
/// <typeparam name="T2">The type of the item2.</typeparam>
[System.Serializable]
public class Tuple<T1, T2>
{
    /// <summary>
    /// The constructor is internal, so only this assembly can create one, but both values stay
    /// settable through the public properties.
    /// </summary>
    internal Tuple(T1 first, T2 second)
    {
        this.First = first;
        this.Second = second;
    }
    public T1 First { get; set; }
    public T2 Second { get; set; }            
}
