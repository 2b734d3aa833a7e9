/*
 * Exposes an array of Spine fighter skeleton data assets through a shared singleton.
 */
using AFramework;
using Spine.Unity;
using UnityEngine;

public class SpineDataManager : SingletonMono<SpineDataManager>
{
    public SkeletonDataAsset[] FighterDataAssets;
}
