/*
 * Declares an empty plain class with no members and no Unity behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TournamentMainView
{
}
