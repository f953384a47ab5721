/*
 * Holds two Unity-serialized string lists, keys and values; reset swaps both for new empty lists.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class LocStrings {

  [SerializeField]
  public List<string> locStringsKey;

  [SerializeField]
  public List<string> locStringsValue;

  public LocStrings() {
    // Construction runs reset, so neither list starts null.
    reset();
  }

  public void reset() {
    locStringsKey = new List<string>();
    locStringsValue = new List<string>();
  }

}
