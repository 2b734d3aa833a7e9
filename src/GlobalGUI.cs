/*
 * Singleton holding shared UI references (loaders, cheat mask, grayscale material, sprites) that
 * other scripts reach through SingletonMono<GlobalGUI>.I.
 */
using UnityEngine;

using AFramework;
using UnityEngine.UI;

public class GlobalGUI : SingletonMono<GlobalGUI>
{
    public LoadBattle loadBattle;
    public LoadMainMenu loadMainMenu;
    public LoadUIView loadUIView;
    public GameObject cheatMask;
    public Material GrayscaleMaterial;

    public Sprite PlayerTournamentBGSprite;
    public Sprite QuestionSprite;
}
