/*
 * Serializable frame range; each read of delay draws a new random integer from minFrame up to, but
 * excluding, maxFrame.
 */
using UnityEngine;
using Spine.Unity;
using System;
[Serializable]
public class DelayAction{
    public int minFrame;
    public int maxFrame;
    public int delay{get{return UnityEngine.Random.Range(minFrame,maxFrame);}}
}
