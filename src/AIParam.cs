/*
 * Serializable tuning values for one NPC: percentage rates for defend/counter, melee, skill and KI
 * actions, plus distance thresholds and an action delay. There is no logic here, so how each value
 * is used is up to its readers.
 */
using System;
using UnityEngine;

[Serializable]
public class AIParam 
{
    [Header("Defend / Counter Rate")]  
    [Range(0, 100)] public int defendRate = 0;
    [Range(0, 100)] public int dashCounterRate = 0;
    [Range(0, 100)] public int counterAtkRate = 0;
    [Range(0, 100)] public int counterStrongAtkRate = 0;
    [Range(0, 100)] public int counterCounterRate = 0;
    [Range(0, 100)] public int counterBlockRate = 0;
    [Range(0, 100)] public int blockCounterRate = 0;

    [Header("Melee Attack Rate")]
    [Range(0, 100)] public int meleeRate = 0;
    [Range(0, 100)] public int atkComboRate = 0;
    [Range(0, 100)] public int atkStrongRate = 0;
    [Range(0, 100)] public int counterRate = 0;
    [Range(0, 100)] public int stopAtkRate = 0;

    [Header("Skill Rate")]
    [Range(0, 100)] public int normalSkillRate = 0;
    [Range(0, 100)] public int superSkillRate = 0;

    [Header("KI Rate")]
    [Range(0, 100)] public int chargeRate = 0;
    [Range(0, 100)] public int transormRate = 0;

    [Header("Range Data")]
    public float meleeRange = 70;
    public float defendMoveRange = 100;
    public float strongAtkRange = 100;

    [Header("Delay Time Action")]
    public float actionDelay = 0.1f;
}
